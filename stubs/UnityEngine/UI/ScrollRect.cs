// Stand-in for the Unity engine (UnityEngine.UI): a scroll view over its content. Nothing is drawn
// or dragged here, so the view keeps its scroll position as normalized values (0..1; vertical 1 is
// the top) and invokes onValueChanged when it changes.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private RectTransform m_Content;
        private RectTransform m_Viewport;
        private bool m_Horizontal = true;
        private bool m_Vertical = true;
        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        private Vector2 m_Velocity;
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set { SetNormalized(value.x, value.y); }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_NormalizedPosition.x; }
            set { SetNormalized(value, m_NormalizedPosition.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { SetNormalized(m_NormalizedPosition.x, value); }
        }

        public void StopMovement()
        {
            m_Velocity = Vector2.zero;
        }

        /// <summary>
        /// In Unity's ScrollRect, setting a normalized position moves the content, the value is not
        /// clamped to 0..1, and onValueChanged is raised later in the frame. This stub moves no
        /// content, clamps both axes, and invokes the event at once.
        /// </summary>
        private void SetNormalized(float x, float y)
        {
            Vector2 p = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
            if (p.x == m_NormalizedPosition.x && p.y == m_NormalizedPosition.y)
                return;
            m_NormalizedPosition = p;
            m_OnValueChanged.Invoke(p);
        }
    }
}
