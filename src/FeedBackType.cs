/// <summary>
/// Feedback kinds; saved as int in FeedbackData, shown by name in FeedbackItemUI.
/// </summary>
public enum FeedBackType
{
    排队结账 = 1,
    购物数量 = 2,
    商品种类 = 3,
    楼层主题 = 4,
    商品满意 = 5,
    设施加成 = 6,
    赌博 = 7,
    员工疲劳 = 8,
    新入职 = 9,
    升职 = 10,
    辞职 = 11,
    不能辞职 = 12,
    员工薪资 = 13,
    喜欢工作 = 14,
    讨厌工作 = 15,
}
