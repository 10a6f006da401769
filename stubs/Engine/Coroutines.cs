// Stand-in for Unity's coroutine machinery: Coroutine and the yield instructions the frame loop understands.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unity's isDone is read-only and set by the engine when the operation completes; here it
        /// stays false unless a subclass sets it, so a coroutine that yields a plain AsyncOperation
        /// never resumes.
        /// </summary>
        public virtual bool isDone { get; protected set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done, atEndOfFrame;
        object wait;
        float resumeAt;
        int resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Ready
        {
            get
            {
                if (done || atEndOfFrame) return false;
                if (wait == null) return Time.frameCount >= resumeFrame;
                if (wait is WaitForSeconds) return Time.time >= resumeAt;
                if (wait is Coroutine) return ((Coroutine)wait).done;
                if (wait is CustomYieldInstruction) return !((CustomYieldInstruction)wait).keepWaiting;
                if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
                return Time.frameCount >= resumeFrame;
            }
        }

        // Runs the routine to its next yield and records what it waits for.
        internal void Step()
        {
            atEndOfFrame = false;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || owner.destroyed) { done = true; return; }
            wait = routine.Current;
            resumeFrame = Time.frameCount + 1;
            if (wait is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)wait).seconds;
            else if (wait is WaitForEndOfFrame) atEndOfFrame = true;
            else if (wait is IEnumerator && !(wait is CustomYieldInstruction)) wait = owner.StartCoroutine((IEnumerator)wait);
        }
    }
}
