// Stand-in for the Unity engine (UnityEngine.Events): the listener list shared by every UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        // Listeners in the order they were added; the same one may be added more than once.
        private readonly List<Delegate> m_Calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call == null)
                throw new ArgumentNullException("call");
            m_Calls.Add(call);
        }

        // Removes every entry for this target and method.
        protected void RemoveCall(Delegate call)
        {
            if (call == null)
                return;
            m_Calls.RemoveAll(d => d.Equals(call));
        }

        // A copy taken when an Invoke starts: listeners added or removed by a listener take effect
        // from the next Invoke on.
        protected Delegate[] GetCalls()
        {
            return m_Calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }
    }
}
