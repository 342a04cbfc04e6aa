/*
 * Invokes Click when the left mouse button goes down while the pointer is over this UI object. The
 * EventSystem's pointer enter and exit events keep the hover flag up to date.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Assets.Scripts.Common
{
	public class ClickExtension : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler
	{
		public UnityEvent Click;

		private bool _isOver;

		private void Update()
		{
			// GetMouseButtonDown is true only on the frame of the press, so holding the button
			// fires Click once.
			if (_isOver && Input.GetMouseButtonDown(0) && Click != null)
			{
				Click.Invoke();
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			_isOver = true;
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			_isOver = false;
		}
	}
}
