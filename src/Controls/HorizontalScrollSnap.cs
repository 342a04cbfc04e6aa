/*
 * Snaps a horizontal ScrollRect to whole pages, one page per child of its content. Awake records
 * the content position for each page. Drags and button presses then pick a target page, and Update
 * moves the content there through a small state machine of None, Drag and Lerp. When a move
 * settles, it updates optional pagination toggles and the next and previous buttons, and raises
 * onScrollSnap with the page index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controls
{
    /// <summary>
    /// A UnityEvent that carries the page index, so it can be wired up in the inspector.
    /// </summary>
    [Serializable]
    public class ScrollSnapEvent : UnityEvent<int>
    {
    }

    [RequireComponent(typeof (ScrollRect))]
    [AddComponentMenu("UI/Extensions/Horizontal Scroll Snap")]
    public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        [Tooltip("The gameobject that contains toggles which suggest pagination. (optional)")]
        public GameObject Pagination;

        [Tooltip("Button to go to the next page. (optional)")]
        public GameObject NextButton;

        [Tooltip("Button to go to the previous page. (optional)")]
        public GameObject PrevButton;

        //Internal

        [HideInInspector]
        public ScrollSnapEvent onScrollSnap;
        /// <summary>
        /// The ScrollRect's content; its localPosition is what gets moved between pages.
        /// </summary>
        Transform _screensContainer;
        int _countScreens;
        /// <summary>
        /// Content localPosition for each page, indexed by child order and filled once in Awake.
        /// </summary>
        List<Vector3> _positions;
        ScrollRect _scrollRect;
        /// <summary>
        /// Destination taken from _positions when a non-fast NavigateTo starts a Lerp.
        /// </summary>
        Vector3 _lerpTarget;
        /// <summary>
        /// None means idle, and NavigateTo acts only in this state.
        /// </summary>
        public ScrollState CurrentState { get; private set; }
        public int CurrentScreen { get; private set; }

        private void ChangeState(ScrollState newState)
        {
            CurrentState = newState;
        }

        /// <summary>
        /// Lerp factor per second: at 7.5 and 60 fps, each frame covers about an eighth of the
        /// remaining distance.
        /// </summary>
        public float SwipeLerpSpeed = 7.5f;
        public bool UseFastSwipe;
        /// <summary>
        /// Horizontal pointer travel, in screen pixels, that a fast swipe needs in order to change
        /// page.
        /// </summary>
        public float FastSwipeThreshold = 200f;
        /// <summary>
        /// Seconds a drag may last and still count as a fast swipe.
        /// </summary>
        public float FastSwipeDelay = 0.1f;

        Vector3 _startPosition;
        /// <summary>
        /// Time since OnBeginDrag, advanced in Update while dragging and checked in OnEndDrag.
        /// </summary>
        float _dragTime;


        void Awake()
        {
            _scrollRect = gameObject.GetComponent<ScrollRect>();
            _screensContainer = _scrollRect.content;
            _countScreens = _screensContainer.childCount;
            _positions = new List<Vector3>(_screensContainer.childCount);
            if (_countScreens > 0)
            {
                for (int i = 0; i < _countScreens; i++)
                {
                    // Setting the normalized position moves the content, so each page's position
                    // is read back from it; with 3 pages the values are 0, 0.5 and 1. With a
                    // single page the divisor would be zero, so 0 is used instead.
                    _scrollRect.horizontalNormalizedPosition = _countScreens > 1 ? (float) i/(_countScreens - 1) : 0;
                    _positions.Add(_screensContainer.localPosition);
                }
            }

            // Returns the view to the first page after sampling.
            _scrollRect.horizontalNormalizedPosition = 0;
            CurrentScreen = 0;
            ChangeBulletsInfo(CurrentScreen);

            if (NextButton != null)
            {
                NextButton.GetComponent<Button>().onClick.AddListener(NextScreenCommand);
            }
            if (PrevButton != null)
            {
                PrevButton.GetComponent<Button>().onClick.AddListener(PrevScreenCommand);
            }
        }

        void Update()
        {
            switch (CurrentState)
            {
                case ScrollState.None:
                    break;
                case ScrollState.Drag:
                    _dragTime += Time.deltaTime;
                    break;
                case ScrollState.Lerp:
                    _screensContainer.localPosition = Vector3.Lerp(_screensContainer.localPosition, _lerpTarget, SwipeLerpSpeed * Time.deltaTime);
                    // Lerp by a fraction never quite reaches the target, so the move finishes with
                    // an exact snap once it is within one unit.
                    if (Vector3.Distance(_screensContainer.localPosition, _lerpTarget) < 1)
                    {
                        _screensContainer.localPosition = _lerpTarget;
                        ChangeState(ScrollState.None);
                        ChangeBulletsInfo(CurrentScreen);
                        // The event fires only after the animation settles, not when it starts.
                        if (onScrollSnap != null)
                            onScrollSnap.Invoke(CurrentScreen);
                    }
                    break;
            }
        }

        public void NavigateTo(int index, bool fast = false)
        {
            if (_countScreens <= 0)
                return;
            // Requests made during a Lerp or a drag are ignored, which is why OnEndDrag resets the
            // state before calling this.
            if (CurrentState != ScrollState.None)
                return;
            // Out-of-range indexes are clamped, so Next on the last page or Prev on the first
            // re-targets the current page.
            if(index < 0)
                index = 0;
            if(index > _countScreens -1)
                index = _countScreens - 1;
            CurrentScreen = index;
            if (!fast)
            {
                _lerpTarget = _positions[CurrentScreen];
                ChangeState(ScrollState.Lerp);
            }
            else
            {
                // Fast navigation jumps at once and raises onScrollSnap immediately, without a
                // Lerp.
                _screensContainer.localPosition = _positions[CurrentScreen];
                ChangeState(ScrollState.None);
                if (onScrollSnap != null)
                    onScrollSnap.Invoke(CurrentScreen);
            }
            ChangeBulletsInfo(CurrentScreen);
        }

        public void NextScreenCommand()
        {
            NavigateTo(CurrentScreen + 1);
        }

        public void PrevScreenCommand()
        {
            NavigateTo(CurrentScreen - 1);
        }

        private Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions)
        {
            // Returns the nearest of the given positions, or Vector3.zero if the list is empty.
            var closest = Vector3.zero;
            float distance = float.PositiveInfinity;
            foreach (Vector3 position in positions)
            {
                if ( Vector3.Distance(start, position) < distance)
                {
                    distance = Vector3.Distance(start, position);
                    closest = position;
                }
            }

            return closest;
        }

        private int FindCurrentScreen(Vector3 start, List<Vector3> positions)
        {
            // With fewer than two pages, the result is always page 0.
            if (positions.Count < 2)
                return 0;
            // The code expects page x positions to fall as the index grows, and looks for i with
            // positions[i].x >= start.x > positions[i+1].x. Given a stored position, it returns
            // that position's own index; the last page falls through to Count - 1.
            for (int i = 0; i < positions.Count -1; i++)
            {
                if(positions[i].x >= start.x)
                {
                    if(positions[i+1].x  < start.x)
                    {
                        return i;
                    }
                }
            }
            return positions.Count - 1;
        }

        void ChangeBulletsInfo(int currentScreen)
        {
            if(Pagination != null)
            {
                for (int i = 0; i < Pagination.transform.childCount; i++)
                {
                    // Toggles are matched to pages by child index: the one for the given page is
                    // switched on and all the others off.
                    Pagination.transform.GetChild(i).GetComponent<Toggle>().isOn = currentScreen == i;
                }
            }
            if(NextButton != null)
            {
                // Next is disabled on the last page and Prev on the first.
                NextButton.GetComponent<Button>().interactable = (CurrentScreen < _countScreens - 1);
            }
            if(PrevButton != null)
            {
                PrevButton.GetComponent<Button>().interactable = (CurrentScreen > 0);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Drags are ignored while horizontal scrolling is turned off on the ScrollRect.
            if (!_scrollRect.horizontal)
                return;
            ChangeState(ScrollState.Drag);
            _dragTime = 0;
            _startPosition = eventData.position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!_scrollRect.horizontal)
                return;
            int targetIndex = CurrentScreen;
            // A short drag that crosses FastSwipeThreshold moves one page, with leftward travel
            // going to the next page; otherwise the page nearest the content's current position is
            // chosen. Example: a drag from x 600 to x 350 within the delay gives 250 > 200, so the
            // target is the next page.
            if (UseFastSwipe && _dragTime <= FastSwipeDelay)
            {
                float dragVectorDirection = _startPosition.x - eventData.position.x;
                if (Math.Abs(dragVectorDirection) > FastSwipeThreshold)
                    targetIndex = CurrentScreen + (dragVectorDirection > 0 ? 1 : -1);
            }
            else
            {
                var closestPosition = FindClosestFrom(_screensContainer.localPosition, _positions);
                targetIndex = FindCurrentScreen(closestPosition, _positions);
            }

            // NavigateTo ignores calls unless the state is None, so the drag state is cleared
            // first.
            ChangeState(ScrollState.None);
            NavigateTo(targetIndex);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!_scrollRect.horizontal)
                return;
            // Starts drag tracking when a drag event arrives while the state is None.
            if (CurrentState == ScrollState.None)
                OnBeginDrag(eventData);
        }
    }
}
