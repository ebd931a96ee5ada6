/// <summary>
/// How a Num6Light shows when the item passes it (Num6Light.showType holds the value).
/// </summary>
public enum Num6Type
{
    Scale = 0,      //放大出现
    Animation = 1   //播放动画
}
