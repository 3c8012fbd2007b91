using System;
using UnityEngine;

/// <summary>
/// 2D 场景的相机工具（正交相机）
/// </summary>
public class CameraUtility
{
    /// <summary>
    /// Moves the camera over pos (plus offset) in x and y; the camera keeps its own z.
    /// </summary>
    public static void AdjustCameraPosition(Vector3 pos, Camera camera)
    {
        AdjustCameraPosition(pos, camera, Vector3.zero);
    }

    public static void AdjustCameraPosition(Vector2 pos, Camera camera)
    {
        AdjustCameraPosition(new Vector3(pos.x, pos.y, 0f), camera, Vector3.zero);
    }

    public static void AdjustCameraPosition(Vector3 pos, Camera camera, Vector3 offset)
    {
        Vector3 camPos = camera.transform.position;
        camPos.x = pos.x + offset.x;
        camPos.y = pos.y + offset.y;
        camera.transform.position = camPos;
    }

    public static Vector2 GetCameraPointToWorldPoint2D(Vector3 screenPos, Camera camera)
    {
        return GetCameraPointToWorldPoint2D(screenPos, camera, Camera2dAxis.XY);
    }

    /// <summary>
    /// The world point under a screen point (pixels, origin bottom left) for an orthographic
    /// camera: the screen centre is the camera's x, y and the screen height spans
    /// 2 * orthographicSize world units. With an orthographic camera the plane (z = 0 for XY,
    /// the camera's distance for UseZAxis) does not move the point in x and y.
    /// </summary>
    public static Vector2 GetCameraPointToWorldPoint2D(Vector3 screenPos, Camera camera, Camera2dAxis axis)
    {
        float width = Mathf.Max(1, Screen.width);
        float height = Mathf.Max(1, Screen.height);
        float size = camera.orthographicSize;
        Vector3 camPos = camera.transform.position;
        float x = camPos.x + (screenPos.x / width - 0.5f) * 2f * size * (width / height);
        float y = camPos.y + (screenPos.y / height - 0.5f) * 2f * size;
        return new Vector2(x, y);
    }
}
