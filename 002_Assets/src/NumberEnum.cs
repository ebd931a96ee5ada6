/// <summary>
/// The numbers of the writing scenes (Write_N); the value is the number.
/// </summary>
public enum NumberEnum
{
    Num5 = 5
}
