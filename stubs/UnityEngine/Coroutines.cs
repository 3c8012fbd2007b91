// Stand-in for the Unity engine: coroutine yield instructions (Coroutine, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation, ResourceRequest).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine (what StartCoroutine returns); yield it to wait for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        // what the coroutine waits for
        internal int m_Kind;          // 0 next frame, 1 game time, 2 end of frame, 3 coroutine, 4 async op, 5 custom
        internal double m_Until;
        internal int m_AfterFrame;
        internal object m_WaitObj;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }
    }

    /// <summary>Waits the given seconds of game time (Time.time, scaled by Time.timeScale).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>Resumes at the end of the current frame, after every LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>A wait that lasts while keepWaiting is true (checked once per frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    /// <summary>Waits the given seconds of unscaled time (Time.realtimeSinceStartup; simulated).</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_End = -1;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (m_End < 0) m_End = EngineLoop.s_UnscaledTime + waitTime;
                if (EngineLoop.s_UnscaledTime + EngineLoop.TimeEpsilon >= m_End)
                {
                    m_End = -1;
                    return false;
                }
                return true;
            }
        }

        public override void Reset() { m_End = -1; }
    }

    /// <summary>An operation that completes on the next frame (loads here are instant).</summary>
    public class AsyncOperation : YieldInstruction
    {
        readonly int m_StartFrame;
        bool m_CompletedSent;
        Action<AsyncOperation> m_Completed;

        public AsyncOperation()
        {
            m_StartFrame = EngineLoop.s_FrameCount;
        }

        public bool isDone { get { return EngineLoop.s_FrameCount > m_StartFrame; } }

        public float progress { get { return isDone ? 1f : 0.9f; } }

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value(this);
                else { m_Completed += value; EngineLoop.s_PendingOps.Add(this); }
            }
            remove { m_Completed -= value; }
        }

        internal void SendCompleted()
        {
            if (m_CompletedSent || !isDone) return;
            m_CompletedSent = true;
            if (m_Completed != null) m_Completed(this);
        }
    }

    /// <summary>Resources.LoadAsync's result; asset is set when isDone.</summary>
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset { get { return m_Asset; } }
    }
}
