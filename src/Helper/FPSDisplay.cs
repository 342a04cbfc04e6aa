/*
 * Shows the frame time and rate in the top-right corner. Update smooths the frame delta, and OnGUI
 * draws it in a label sized from the screen height.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public class FPSDisplay : MonoBehaviour
    {
        private float _deltaTime;
        private GUIStyle _style;
        private Rect _rect;

        private void Start()
        {
            var w = Screen.width;
            var h = Screen.height;
            _rect = new Rect(w - 100, 0, 100, h * 2f / 50);
        }

	    // Update is called once per frame
	    void Update () {
            // Moves the average 10% toward the latest delta, so an average of 0.020 and a 0.030
            // frame give 0.021.
            _deltaTime += (Time.deltaTime - _deltaTime) * 0.1f;
	    }

        void OnGUI() {
            if (_style == null)
            {
                var h = Screen.height;

                _style = new GUIStyle
                {
                    alignment = TextAnchor.LowerRight,
                    fontSize = h*2/50,
                    normal = { textColor = Color.red }
                };
            }

            // While paused the average is cleared, so msec shows 0 and the float division for fps
            // gives infinity rather than an exception.
            if (Time.timeScale == 0) _deltaTime = 0;


            var msec = _deltaTime*1000.0f;
            var fps = 1.0f/_deltaTime;

            var text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
            GUI.Label(_rect, text, _style);
        }
    }
}
