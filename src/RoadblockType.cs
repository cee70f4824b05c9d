/// <summary>
/// 障碍物类型, the level data's blockType.
/// </summary>
public enum RoadblockType
{
    LeftToRight,        //左右移动
    TopToBottom,        //上下移动
    FixedPointCircle,   //定点旋转
    MultiPointMove,     //多点移动
    FixedPointSwing     //定点摆动
}
