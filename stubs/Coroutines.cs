// Stand-in for the Unity engine (UnityEngine): coroutines on the engine stand-in's simulated time.
// A yield of null waits a frame; WaitForSeconds, a Coroutine, an AsyncOperation or a tween's
// WaitForCompletion wait until they are done.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
        internal virtual void Begin() { }
        internal virtual bool Done { get { return true; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        private readonly float seconds;
        private double until;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
        internal override void Begin() { until = Engine.Now + seconds; }
        internal override bool Done { get { return Engine.Now >= until - 1e-6; } }
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        internal override bool Done { get { return isDone; } }
    }

    /// <summary>Stops when its behaviour is destroyed or made inactive, as in Unity.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private object current;
        private int resumeFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            Advance();
        }

        internal override bool Done { get { return done; } }

        internal void Step()
        {
            if (done) return;
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                done = true;
                return;
            }
            // A yielded IEnumerator only waits one frame here, whereas Unity runs it as a nested
            // coroutine and waits for it to finish.
            var instruction = current as YieldInstruction;
            if (instruction == null ? Engine.FrameCount < resumeFrame : !instruction.Done) return;
            Advance();
        }

        private void Advance()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Engine.LogException(e);
                return;
            }
            current = routine.Current;
            resumeFrame = Engine.FrameCount + 1;
            var instruction = current as YieldInstruction;
            if (instruction != null) instruction.Begin();
        }
    }
}
