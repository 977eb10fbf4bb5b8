/// <summary>
/// Converts between int and bool flags: any non-zero int is true, true becomes 1 and false becomes
/// 0.
/// </summary>
public class Converter
{
    public static bool ConvertToBool(int value)
    {
        return !(value == 0);
    }

    public static int ConvertToInt(bool value)
    {
        if (value)
        {
            return 1;
        }

        return 0;
    }
}
