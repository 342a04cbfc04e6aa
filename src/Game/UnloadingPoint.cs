/*
 * Acts on objects entering this trigger: the first unblocked, live store on that object goes to
 * FinishedStore handlers and is then blocked, so later entries by it are ignored.
 */
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game
{
	public class UnloadingPoint : MonoBehaviour
	{
		public StoresController StoresController;

		public event FinishedStore FinishedStore;

		private void OnTriggerEnter2D(Collider2D other)
		{
			Store store = StoresController.Stores.FirstOrDefault(s => s.IsBlocked == false && s.IsLife && s.gameObject == other.gameObject);
			if (store != null)
			{
				FinishedStore handle = FinishedStore;
				if (handle != null)
				{
					handle(store);
				}
				store.IsBlocked = true;
			}
		}
	}
}
