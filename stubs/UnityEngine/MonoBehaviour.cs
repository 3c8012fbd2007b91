// Stand-in for the Unity engine: UnityEngine.MonoBehaviour (messages and coroutines).
//
// HOW MESSAGES ARE DISPATCHED (for subclasses such as UnityEngine.EventSystems.UIBehaviour):
// EngineLoop finds the message methods by reflection, by name, on the component's own class and its
// base classes down to (not including) MonoBehaviour, public or not, instance, no parameters
// (OnApplicationPause takes one bool). A virtual method is called through its most derived override.
// So UIBehaviour simply declares e.g. `protected virtual void Awake() {}`, `OnEnable`, `Start`,
// `OnDisable`, `OnDestroy`, and subclasses override them; nothing has to be registered.
//   Awake      : once, when the GameObject is first active in hierarchy (at AddComponent, at
//                Instantiate, or later at SetActive(true) / re-parenting under an active parent).
//   OnEnable   : right after Awake and whenever (active in hierarchy && enabled) becomes true.
//   OnDisable  : whenever that becomes false, and before OnDestroy.
//   Start      : at the start of the first frame in which the component is active and enabled
//                (before its first Update); an IEnumerator Start runs as a coroutine.
//   Update, LateUpdate : every frame while active and enabled (after Start).
//   OnDestroy  : when destroyed, if Awake was called.
//   OnApplicationPause(bool), OnApplicationQuit : EngineLoop.SendApplicationPause / Application.Quit.
// Only MonoBehaviour subclasses get messages; the engine's own components (Transform, Camera,
// Animator, AudioSource, SpriteRenderer...) get none. An exception in a message is logged
// (Debug.LogException, EngineLoop.Exceptions) and the loop goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine now up to its first yield, then each frame as its yields say. Returns
        /// null (and logs an error) when the GameObject is not active, as Unity does.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("StartCoroutine: routine is null");
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            EngineLoop.StopCoroutines(this, routine, null);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            EngineLoop.StopCoroutines(this, null, routine);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this, null, null);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
