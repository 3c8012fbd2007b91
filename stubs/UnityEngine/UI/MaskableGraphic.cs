// Stand-in for the Unity engine (UnityEngine.UI): a graphic that a Mask or RectMask2D can clip.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
        private bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set { m_Maskable = value; }
        }
    }
}
