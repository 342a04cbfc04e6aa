// Stand-in for UnityEngine's YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame and AsyncOperation: plain, for running the game's scripts without Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        internal YieldInstruction Wait;
        internal int Frame;
        internal double Until;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal System.Action Activate;
        private bool _allowSceneActivation = true;

        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : 0.9f; } }
        public bool allowSceneActivation
        {
            get { return _allowSceneActivation; }
            set
            {
                _allowSceneActivation = value;
                if (value) TryActivate();
            }
        }

        internal void TryActivate()
        {
            if (!_allowSceneActivation || isDone || Activate == null) return;
            var activate = Activate;
            Activate = null;
            Player.PendingLoads.Remove(this);
            activate();
            isDone = true;
        }
    }
}
