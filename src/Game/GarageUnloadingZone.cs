/*
 * An unloading zone whose per-store routine only waits for the end of one frame.
 */
using System.Collections;

namespace Assets.Scripts.Game {
    public class GarageUnloadingZone : BaseUnloadingZone {
        protected override IEnumerator UnloadingStore(Store store) {
            yield return new UnityEngine.WaitForEndOfFrame();
        }
    }
}
