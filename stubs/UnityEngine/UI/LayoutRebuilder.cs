// Stand-in for the Unity engine (UnityEngine.UI): rebuilds a layout at once. There is no renderer
// and no auto-layout here: rects keep the sizes and positions the code gives them, so a rebuild
// leaves them as they are.
namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
