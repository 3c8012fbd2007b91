// Stand-in for the Unity engine (UnityEngine.UI): the base of the controls a player can use.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;
        private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // The graphic that shows the control's state. When none was set, the Image on the same
        // GameObject, as a control made in the editor has.
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null)
                    m_TargetGraphic = GetComponent<Image>();
                return m_TargetGraphic;
            }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        // interactable, and no CanvasGroup above it turns interaction off (up to a group that
        // ignores its parents).
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
                return false;
            foreach (CanvasGroup g in GetComponentsInParent<CanvasGroup>())
            {
                if (!g.enabled)
                    continue;
                if (!g.interactable)
                    return false;
                if (g.ignoreParentGroups)
                    break;
            }
            return true;
        }
    }
}
