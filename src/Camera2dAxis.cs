/// <summary>
/// How CameraUtility turns a screen point into a 2D world point: on the z = 0 plane (XY), or at
/// the camera's own distance from that plane (UseZAxis).
/// </summary>
public enum Camera2dAxis
{
    XY,
    UseZAxis,
}
