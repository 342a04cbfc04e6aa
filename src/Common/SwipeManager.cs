/*
 * Detects swipes made while the pointer is over this UI element and reports their direction
 * through the OnSwipe UnityEvent. Pointer enter and exit toggle _isOver, and while it is set
 * Update calls DetectSwipe. DetectSwipe records the start position on touch or mouse press and
 * classifies the movement on release in OnEnded. It fires OnSwipe only when the stored direction
 * changed during that call, then resets it to None.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Serializable so the UnityEvent subclass can be wired in the inspector.
    /// </summary>
    [Serializable]
    public class SwipeEvent : UnityEngine.Events.UnityEvent<Swipe>
    {

    }

    public class SwipeManager : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public SwipeEvent OnSwipe;

        private Vector2 _firstPos;
        private Vector2 _secondPos;
        private Vector2 _currentSwipe;
        private Swipe _swipeDirection;
        private bool _isOver;

        /// <summary>
        /// Measured in screen pixels, as touch and mouse positions are.
        /// </summary>
        public float MinSwipeLength = 5f;

        void Update()
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {

            }

            if (_isOver)
            {
                DetectSwipe();
            }
        }

        public void OnPointerEnter(PointerEventData eventData) { _isOver = true; }
        public void OnPointerExit(PointerEventData eventData) { _isOver = false; }

        private void OnEnded(Vector2 position)
        {
            _secondPos = position;
            _currentSwipe = new Vector3(_secondPos.x - _firstPos.x, _secondPos.y - _firstPos.y);

            // Make sure it was a legit swipe, not a tap
            if (_currentSwipe.magnitude < MinSwipeLength)
            {
                _swipeDirection = Swipe.None;
                return;
            }

            // After normalizing, |x| < 0.5 means within 30 degrees of vertical and |y| < 0.5 means
            // within 30 degrees of horizontal. Diagonals between 30 and 60 degrees match no branch
            // and leave the direction unchanged. Example: (100,100) to (160,110) gives (60,10),
            // normalized about (0.99,0.16), so Right.
            _currentSwipe.Normalize();
            // Swipe Up
            if (_currentSwipe.y > 0 && _currentSwipe.x > -0.5f && _currentSwipe.x < 0.5f)
            {
                _swipeDirection = Swipe.Up;
            }
            // Swipe Down
            else if (_currentSwipe.y < 0 && _currentSwipe.x > -0.5f && _currentSwipe.x < 0.5f)
            {
                _swipeDirection = Swipe.Down;
            }
            // Swipe Left
            else if (_currentSwipe.x < 0 && _currentSwipe.y > -0.5f && _currentSwipe.y < 0.5f)
            {
                _swipeDirection = Swipe.Left;
            }
            // Swipe Right
            else if (_currentSwipe.x > 0 && _currentSwipe.y > -0.5f && _currentSwipe.y < 0.5f)
            {
                _swipeDirection = Swipe.Right;
            }
        }

        public void DetectSwipe()
        {
            // Snapshot taken before input handling. A tap sets None, which equals the reset value,
            // so it fires nothing.
            var currentSwipe = _swipeDirection;

            // The first touch takes precedence over the mouse whenever any touch exists.
            if (Input.touches.Length > 0)
            {
                Touch t = Input.GetTouch(0);

                if (t.phase == TouchPhase.Began)
                {
                    _firstPos = new Vector2(t.position.x, t.position.y);
                }

                if (t.phase == TouchPhase.Ended)
                {
                    OnEnded(t.position);
                }
            }
            // If using, Touch v Mouse:
            else if (Input.GetMouseButtonDown(0))
            {
                _firstPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                OnEnded(Input.mousePosition);
            }

            if (currentSwipe != _swipeDirection && OnSwipe != null)
            {
                OnSwipe.Invoke(_swipeDirection);
                _swipeDirection = Swipe.None;
            }
        }
    }
}
