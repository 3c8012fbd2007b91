/// <summary>
/// 通用列表确认按钮的样式 (CommonMultiListContainer.SetButtonStyle)。
/// green 为默认的确认样式, orange 用于解雇、卸任等操作。
/// </summary>
public enum CommonListBittonStyle
{
    green,
    orange,
}
