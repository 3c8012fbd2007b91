// Stand-in for the Unity engine (UnityEngine.UI): the base of everything the UI draws. There is no
// renderer here: a graphic keeps its colour, material and raycast flag, and nothing draws it.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        protected Material m_Material;
        private Color m_Color = Color.white;
        private bool m_RaycastTarget = true;

        [NonSerialized] private RectTransform m_RectTransform;

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color.Equals(value))
                    return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        // What was set, or null: there is no default UI material without a renderer.
        public virtual Material material
        {
            get { return m_Material; }
            set
            {
                if (m_Material == value)
                    return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        public virtual Texture mainTexture
        {
            get { return null; }
        }

        // Whether the graphic can be hit by the pointer.
        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null)
                    m_RectTransform = GetComponent<RectTransform>();
                return m_RectTransform;
            }
        }

        // The nearest Canvas above (or on) this object.
        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        // No renderer rebuilds graphics here, so marking a graphic dirty has nothing to schedule;
        // subclasses (NoDrawingRayCast) override these as in Unity.
        public void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
        }

        public virtual void SetVerticesDirty()
        {
        }

        public virtual void SetMaterialDirty()
        {
        }

        // Graphics without a natural size (Text, a plain Graphic) keep their size.
        public virtual void SetNativeSize()
        {
        }

        // Unity 4.6's mesh hook (a list of quads), kept for NoDrawingRayCast, which overrides it;
        // no mesh is built here.
        protected virtual void OnFillVBO(List<UIVertex> vbo)
        {
        }
    }
}
