/// <summary>
/// The numbers of the writing scenes (Write_1..Write_10); the value is the number.
/// </summary>
public enum NumberEnum
{
    Num1 = 1,
    Num2 = 2,
    Num3 = 3,
    Num4 = 4,
    Num5 = 5,
    Num6 = 6,
    Num7 = 7,
    Num8 = 8,
    Num9 = 9,
    Num10 = 10
}
