// Stand-in for UnityEngine.UI's ScrollRect: plain (the content's pages side by side, one view wide each), for running the game's scripts without Unity.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;

        private float Travel
        {
            get
            {
                var view = transform is RectTransform rt && rt.sizeDelta.x > 0 ? rt.sizeDelta.x : Screen.width;
                return content == null ? 0 : (content.childCount - 1) * view;
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return Travel > 0 ? -content.localPosition.x / Travel : 0; }
            set
            {
                if (content == null) return;
                var p = content.localPosition;
                content.localPosition = new Vector3(-Mathf.Clamp01(value) * Travel, p.y, p.z);
            }
        }
    }
}
