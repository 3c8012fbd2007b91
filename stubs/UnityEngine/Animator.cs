// Stand-in for the Unity engine: UnityEngine.Animator (no animation runs; the calls are kept as state).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        readonly HashSet<string> m_Triggers = new HashSet<string>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public bool applyRootMotion { get; set; }

        /// <summary>The state last asked for with Play (stand-in only).</summary>
        public string currentStateName { get; private set; }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentStateName = stateName;
        }

        public void Play(int stateNameHash) { currentStateName = stateNameHash.ToString(); }

        public void SetTrigger(string name) { m_Triggers.Add(name); }
        public void ResetTrigger(string name) { m_Triggers.Remove(name); }
        public bool IsTriggerSet(string name) { return m_Triggers.Contains(name); }

        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }

        public bool GetBool(string name)
        {
            object v;
            return m_Parameters.TryGetValue(name, out v) && v is bool && (bool)v;
        }

        public int GetInteger(string name)
        {
            object v;
            return m_Parameters.TryGetValue(name, out v) && v is int ? (int)v : 0;
        }

        public float GetFloat(string name)
        {
            object v;
            return m_Parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f;
        }

        /// <summary>
        /// Rebind and Update do nothing here, unlike Unity, where Rebind rebinds the animated
        /// properties and Update advances the animator.
        /// </summary>
        public void Rebind() { }

        public void Update(float deltaTime) { }

        /// <summary>
        /// In this stub the hash is string.GetHashCode, which .NET can change from run to run, so
        /// values need not match Unity's fixed hashes. A null name gives 0.
        /// </summary>
        public static int StringToHash(string name)
        {
            return name == null ? 0 : name.GetHashCode();
        }
    }
}
