/// <summary>
/// Counters of the pin game: the Pin_Collision slots count the pins put in place, and the effect
/// pieces (PaoTouched, RocketTouched, GiftTouched, BubbbleTouche) count the effects popped.
/// </summary>
public class Write_Pin
{
    public static int finishCount = 0;
    public static int effectFinishCount = 0;
    public static bool isFinished = false;  // 已有一个钉子放好
}
