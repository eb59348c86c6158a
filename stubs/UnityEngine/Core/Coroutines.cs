// Stand-in for what a Unity coroutine may yield: YieldInstruction and its kinds, CustomYieldInstruction,
// AsyncOperation and the Coroutine handle. Engine resumes each one when its wait is over.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always true in this stub, so a yielded AsyncOperation never holds a coroutine. Unity's
        /// isDone stays false until the operation completes.
        /// </summary>
        public virtual bool isDone { get { return true; } }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting { get { return !predicate(); } }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }

        private float waitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f)
                    waitUntil = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < waitUntil)
                    return true;
                waitUntil = -1f;
                return false;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool finished;
        internal Coroutine parent;
        internal Coroutine waitingOn;
        internal bool nested;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool endOfFrame;
        internal int endOfFrameFrame;
        internal CustomYieldInstruction custom;
        internal AsyncOperation operation;

        internal Coroutine()
        {
        }
    }
}
