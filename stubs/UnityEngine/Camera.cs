// Stand-in for the Unity engine: UnityEngine.Camera (orthographic, fills the Screen) and RectTransformUtility.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera over the whole screen: orthographicSize is half the view height in world
    /// units; screen (0,0) is the bottom left. Camera.main is the first enabled camera on an active
    /// object tagged "MainCamera" (the scene's creator must make one, as a Unity scene holds one).
    /// </summary>
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        public Camera()
        {
            s_All.Add(this);
        }

        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => c.m_Destroyed);
                foreach (Camera c in s_All)
                    if (c.m_GameObject != null && c.m_Enabled && c.m_GameObject.activeInHierarchy && c.m_GameObject.m_Tag == "MainCamera")
                        return c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                s_All.RemoveAll(c => c.m_Destroyed);
                return s_All.FindAll(c => c.m_GameObject != null && c.m_Enabled && c.m_GameObject.activeInHierarchy).ToArray();
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; } = Color.black;
        public int cullingMask { get; set; } = -1;

        /// <summary>
        /// The size is always the whole Screen here; Unity scales pixelWidth and pixelHeight by the
        /// camera's viewport rect.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return Screen.height == 0 ? 1f : Screen.width / (float)Screen.height; } }

        float UnitsPerPixel { get { return Screen.height == 0 ? 0f : orthographicSize * 2f / Screen.height; } }

        /// <summary>
        /// The projection is always orthographic and axis-aligned, ignoring the camera's rotation,
        /// the orthographic flag and fieldOfView, unlike Unity. For example, with a 1920x1080
        /// Screen and orthographicSize 5, one pixel is 10/1080 world units. A point 1 unit right of
        /// the camera then lands at screen x 960 + 108 = 1068.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            if (k == 0f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, position.z - c.z);
            return new Vector3((position.x - c.x) / k + Screen.width * 0.5f, (position.y - c.y) / k + Screen.height * 0.5f, position.z - c.z);
        }

        /// <summary>z of the point is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(c.x + (position.x - Screen.width * 0.5f) * k, c.y + (position.y - Screen.height * 0.5f) * k, c.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Through cam; with no camera the world point is already in screen pixels.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            Vector3 s = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(s.x, s.y);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local);
            return rect.rect.Contains(local);
        }
    }
}
