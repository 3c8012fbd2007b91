// Stand-in for the Unity engine (UnityEngine.UI): a graphic showing a texture directly.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        private Texture m_Texture;
        private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value)
                    return;
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        // The part of the texture shown, in 0..1 texture coordinates.
        public Rect uvRect
        {
            get { return m_UVRect; }
            set
            {
                if (m_UVRect.Equals(value))
                    return;
                m_UVRect = value;
                SetVerticesDirty();
            }
        }

        public override Texture mainTexture
        {
            get { return m_Texture; }
        }

        // Sizes the rect to the shown part of the texture.
        public override void SetNativeSize()
        {
            Texture tex = mainTexture;
            RectTransform rt = rectTransform;
            if (tex == null || rt == null)
                return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(tex.width * uvRect.width, tex.height * uvRect.height);
            SetAllDirty();
        }
    }
}
