// Stand-in for the Unity engine (UnityEngine.EventSystems): the base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        // Unity's messages, reached through the stand-in's message dispatch; subclasses override them.
        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        // Active in the hierarchy and enabled.
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
