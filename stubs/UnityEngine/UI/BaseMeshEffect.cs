// Stand-in for the Unity engine (UnityEngine.UI): a component that edits the mesh of the Graphic on
// its GameObject.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        [NonSerialized] private Graphic m_Graphic;

        // The Graphic on the same GameObject, looked up once.
        protected Graphic graphic
        {
            get
            {
                if (m_Graphic == null)
                    m_Graphic = GetComponent<Graphic>();
                return m_Graphic;
            }
        }

        // Turning the effect on or off changes the mesh, so the graphic must be rebuilt.
        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null)
                graphic.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            if (graphic != null)
                graphic.SetVerticesDirty();
            base.OnDisable();
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
