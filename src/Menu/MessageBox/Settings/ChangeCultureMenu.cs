/*
 * Lets the player pick the interface language from ten buttons, one per culture code. Show
 * activates the panel, resets every button to the unselected look and then marks the one whose
 * code matches the culture LanguageManager has loaded. SetCulture switches the language, records
 * the choice in Configuration and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using Assets.Scripts.Common;
using Assets.Scripts.GlobalSettings;

namespace Assets.Scripts.Menu.MessageBox.Settings
{
	public class ChangeCultureMenu : MonoBehaviour
	{
		public Button Culture_en;
		public Button Culture_zh;
		public Button Culture_es;
		public Button Culture_de;
		public Button Culture_ja;
		public Button Culture_fr;
		public Button Culture_pt;
		public Button Culture_ru;
		public Button Culture_ko;
		public Button Culture_it;

		public bool IsShow
		{
			get {return this.gameObject.activeSelf;}
		}

		/// <summary>
		/// Swaps the button's Image sprite and its highlighted and pressed sprites between the two
		/// sprites in its SpriteContainer, keeping the existing disabled sprite. Passing false
		/// shows EnabledSprite at rest and passing true shows DisabledSprite, so the pressed look
		/// is always the opposite of the resting one. The text is set to GreenColor in both cases.
		/// </summary>
		private void SetButtonValue(Button button, bool interactable)
        {              
			SpriteContainer spriteContainer = button.GetComponent<SpriteContainer>();
			Text buttonText = button.GetComponentInChildren<Text>();
			Color textColor = buttonText.color;
			
			if(!interactable)
			{
				button.GetComponent<Image>().sprite = spriteContainer.EnabledSprite;
				button.spriteState = new SpriteState()
				{ 
					disabledSprite = button.spriteState.disabledSprite,
					highlightedSprite = spriteContainer.EnabledSprite,
					pressedSprite = spriteContainer.DisabledSprite
				};
				
				buttonText.color = Style.GreenColor;
			}
			else
			{
				button.GetComponent<Image>().sprite = spriteContainer.DisabledSprite;
				button.spriteState = new SpriteState()
				{ 
					disabledSprite = button.spriteState.disabledSprite,
					highlightedSprite = spriteContainer.DisabledSprite,
					pressedSprite = spriteContainer.EnabledSprite
				};
				
				buttonText.color = Style.GreenColor;
			}
		}

		public void Show()
		{
			this.gameObject.SetActive(true);
			// Every button is reset first so that only the current culture is left marked after
			// the switch below.
			SetButtonValue(Culture_en, false);
			SetButtonValue(Culture_zh, false);
			SetButtonValue(Culture_es, false);
			SetButtonValue(Culture_de, false);
			SetButtonValue(Culture_ja, false);
			SetButtonValue(Culture_fr, false);
			SetButtonValue(Culture_pt, false);
			SetButtonValue(Culture_ru, false);
			SetButtonValue(Culture_ko, false);
			SetButtonValue(Culture_it, false);
			
			LanguageManager languageManager = LanguageManager.Instance;
			// Codes must match exactly, and Chinese uses "zh-CHS". Any other code leaves all ten
			// buttons unmarked.
			switch(languageManager.CurrentlyLoadedCulture.languageCode)
			{
			    case "en":SetButtonValue(Culture_en, true);break;
			    case "zh-CHS":SetButtonValue(Culture_zh, true);break;
			    case "es":SetButtonValue(Culture_es, true);break;
			    case "de":SetButtonValue(Culture_de, true);break;
			    case "ja":SetButtonValue(Culture_ja, true);break;
			    case "fr":SetButtonValue(Culture_fr, true);break;
			    case "pt":SetButtonValue(Culture_pt, true);break;
			    case "ru":SetButtonValue(Culture_ru, true);break;
			    case "ko":SetButtonValue(Culture_ko, true);break;
			    case "it":SetButtonValue(Culture_it, true);break;
			}
		}

		public void Hide()
		{
			this.gameObject.SetActive(false);
		}

		public void SetCulture(string key)
		{
			LanguageManager languageManager = LanguageManager.Instance;
            // An unsupported key changes nothing, and the panel stays open.
            if (languageManager.IsCultureSupported(key))
			{
				languageManager.ChangeLanguage(key);
				Configuration.SelectedLanguage = key;

				// The panel closes only after the language has been changed.
				Hide();
			}
		}
	}
}
