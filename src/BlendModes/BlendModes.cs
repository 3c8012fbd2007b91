/*
 * Declares two enums whose members take implicit values counting up from zero.
 */
namespace BlendModes
{
    public enum RenderMode {
        Grab,
        UnifiedGrab,
        Framebuffer
    }

    public enum ObjectType {
        /// <summary>
        /// Zero, so an unset ObjectType reads as Unknown.
        /// </summary>
        Unknown,
        UIDefault,
        UIDefaultFont,
        SpriteDefault,
        MeshDefault,
        ParticleDefault
    }
}
