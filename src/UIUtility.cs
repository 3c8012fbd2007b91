using System;
using UnityEngine;

/// <summary>
/// UI 工具。GetComponentByChild 既可静态调用 UIUtility.GetComponentByChild&lt;T&gt;(t, path)，
/// 也可作扩展方法 t.GetComponentByChild&lt;T&gt;(path)。
/// </summary>
public static class UIUtility
{
    /// <summary>
    /// The T on the child at path ("a" or "a/b"; null or "" means t itself). A missing child gives
    /// null.
    /// </summary>
    public static T GetComponentByChild<T>(this Transform t, string path) where T : Component
    {
        if (t == null) return null;
        Transform child = string.IsNullOrEmpty(path) ? t : t.Find(path);
        if (child == null) return null;
        return child.GetComponent<T>();
    }
}
