/// <summary>
/// 雕刻方向, what the level data's carverDir is cast to.
/// </summary>
public enum CarverDirType
{
    Left,
    Right,
    Top,
    Bottom
}
