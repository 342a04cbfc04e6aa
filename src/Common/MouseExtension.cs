/*
 * Each frame, casts a 2D ray at the mouse position through the Camera on this GameObject. It sends
 * OnMouseEnter and OnMouseExit messages to the colliders under the pointer, tracking the last
 * hovered object in _hoveredGO.
 */
using UnityEngine;

namespace Assets.Scripts.Common
{
    public class MouseExtension : MonoBehaviour
    {
        private Camera _camera;
        private GameObject _hoveredGO;

        // Use this for initialization
        private void Start()
        {
            _camera = gameObject.GetComponent<Camera>();
        }

        // Update is called once per frame
        private void Update()
        {
            var worldPoint = _camera.ScreenToWorldPoint(Input.mousePosition);
            var hit = Physics2D.Raycast(worldPoint, Vector2.zero);
            if (hit.collider != null)
            {
                // Sent on every frame the pointer stays over a collider, not only on first
                // contact.
                hit.collider.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);

                if (_hoveredGO != null && _hoveredGO != hit.collider.gameObject)
                {
                    _hoveredGO.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
                }

                _hoveredGO = hit.collider.gameObject;
            }
            else if (_hoveredGO != null)
            {
                _hoveredGO.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
                _hoveredGO = null;
            }
        }
    }
}
