/// <summary>
/// The formatting of StringFormatFunctions, for text components that keep a formatter of their own.
/// </summary>
public class StringFormatter
{
    /// <summary>
    /// The capacity is a hint only: StringFormatFunctions' builder does the work.
    /// </summary>
    public StringFormatter(int capacity)
    {
    }

    public string GetValueString(float x, int fract = 2, int forceFract = 0)
    {
        return StringFormatFunctions.getValueString(x, fract, forceFract);
    }

    public string GetTimeStringForce0Values(double _ms, int sectorsToShow = 2, bool milliseconds = true, bool seconds = true, bool minutes = true, bool hours = true, bool days = true, bool removeEmptySectors = true)
    {
        return StringFormatFunctions.getTimeStringForce0Values(_ms, sectorsToShow, milliseconds, seconds, minutes, hours, days, removeEmptySectors);
    }
}
