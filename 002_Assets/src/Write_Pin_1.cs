/// <summary>
/// Counters of the second pin game; the same pin and effect pieces count here too.
/// </summary>
public class Write_Pin_1
{
    public static int finishCount = 0;
    public static int effectFinishCount = 0;
}
