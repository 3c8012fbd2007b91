// Stand-in for the Unity engine (UnityEngine.UI): how a canvas scales to the screen. With
// ScaleWithScreenSize it sets the canvas's scaleFactor from Screen's size and the reference
// resolution, matching width, height or a blend of both (matchWidthOrHeight 0..1).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1,
            ConstantPhysicalSize = 2
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2
        }

        private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        private float m_ScaleFactor = 1f;
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        private ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        private float m_MatchWidthOrHeight;
        private float m_ReferencePixelsPerUnit = 100f;

        public ScaleMode uiScaleMode
        {
            get { return m_UiScaleMode; }
            set { m_UiScaleMode = value; }
        }

        // The scale in ConstantPixelSize mode.
        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = Mathf.Max(0.01f, value); }
        }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        public ScreenMatchMode screenMatchMode
        {
            get { return m_ScreenMatchMode; }
            set { m_ScreenMatchMode = value; }
        }

        // 0 matches the width, 1 the height.
        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = Mathf.Clamp01(value); }
        }

        public float referencePixelsPerUnit
        {
            get { return m_ReferencePixelsPerUnit; }
            set { m_ReferencePixelsPerUnit = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Handle();
        }

        // Unity rescales every frame, as the screen may change size.
        protected virtual void Update()
        {
            Handle();
        }

        protected virtual void Handle()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
                return;
            canvas.scaleFactor = m_UiScaleMode == ScaleMode.ScaleWithScreenSize ? ScreenSizeScale() : m_ScaleFactor;
            canvas.referencePixelsPerUnit = m_ReferencePixelsPerUnit;
        }

        private float ScreenSizeScale()
        {
            float sw = Screen.width;
            float sh = Screen.height;
            if (sw <= 0f || sh <= 0f || m_ReferenceResolution.x <= 0f || m_ReferenceResolution.y <= 0f)
                return 1f;
            float wr = sw / m_ReferenceResolution.x;
            float hr = sh / m_ReferenceResolution.y;
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.Expand:
                    return Mathf.Min(wr, hr);
                case ScreenMatchMode.Shrink:
                    return Mathf.Max(wr, hr);
                default:
                    // Blended in log space, so halfway between 2x and 0.5x is 1x.
                    float logW = (float)System.Math.Log(wr, 2.0);
                    float logH = (float)System.Math.Log(hr, 2.0);
                    return (float)System.Math.Pow(2.0, logW + (logH - logW) * m_MatchWidthOrHeight);
            }
        }
    }
}
