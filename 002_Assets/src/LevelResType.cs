/// <summary>
/// 关卡资源类型
/// </summary>
public enum LevelResType
{
    Game,   //小游戏
    Video   //视频
}
