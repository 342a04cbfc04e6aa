using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	/// <summary>
	/// Localized text component.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class LocalizedText : MonoBehaviour
	{
		/// <summary>
		/// Filled in Start; RequireComponent makes sure the Text exists.
		/// </summary>
		private Text textObject;
			
		/// <summary>
		/// Key indexing the localized text value.
		/// </summary>
		public string localizedKey = "INSERT_KEY_HERE";
						
		/// <summary>
		/// On start, find the text component on the game object and set the text to the localized value.
		/// If the language changes, update the text again.
		/// </summary>
		private void Start()
		{
			textObject = GetComponent<Text>();

            // Subscribes before the first update so later language changes also refresh this text.
            LanguageManager languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += OnChangeLanguage;
			// Called once directly so the text shows the current language without waiting for a
			// change.
			OnChangeLanguage(languageManager);
		}
			
		/// <summary>
		/// Deregister OnChangeLanguage event.
		/// </summary>
		private void OnDestroy()
		{
			// Checks HasInstance so destroying this during shutdown does not create a new manager
			// just to unsubscribe.
			if(LanguageManager.HasInstance)
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}
			
		/// <summary>
		/// Fetches the localized text value in the current language.
		/// </summary>
		/// <param name="languageManager">Language manager.</param>
		private void OnChangeLanguage(LanguageManager languageManager) 
		{
			// Reads the singleton rather than the argument; both are the same manager here.
			textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}
