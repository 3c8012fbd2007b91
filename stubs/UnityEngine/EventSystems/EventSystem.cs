// Stand-in for the Unity engine (UnityEngine.EventSystems): the scene's event system. There is no
// pointer input here, so no pointer is ever over a UI object.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        // The enabled event system. A scene in Unity holds one; when none has been created here, the
        // first read makes one on a new GameObject "EventSystem", as the scene would have had.
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    EventSystem made = new GameObject("EventSystem").AddComponent<EventSystem>();
                    if (s_Current == null)
                        s_Current = made;
                }
                return s_Current;
            }
            set { s_Current = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (s_Current == null)
                s_Current = this;
        }

        protected override void OnDisable()
        {
            if (s_Current == this)
                s_Current = null;
            base.OnDisable();
        }

        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }
}
