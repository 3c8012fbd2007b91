/// <summary>
/// sceneNPC.type.
/// </summary>
public enum SceneNpcType
{
    /// <summary>
    /// Numbering starts at 1, so 0 matches no named NPC.
    /// </summary>
    收破烂 = 1,
    浩南哥 = 2,
    小马哥 = 3,
    包工头 = 4,
    渣渣灰 = 5,
    娘炮张 = 6,
    吴总监 = 7,
    白小姐 = 8,
}
