/*
 * Formats numbers and durations as short display strings. getValueString writes a number with "."
 * before the last three integer digits and "," before a trimmed decimal part. The time methods
 * write two-digit unit groups such as 01h05m or 05.43s. Every method clears and refills the one
 * static builder, and HMSMsTimeString builds on the text that HMSTimeString leaves there, so calls
 * must not interleave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;


public static class StringFormatFunctions
{

    /// <summary>
    /// Duration last parsed by a time method, shared across calls.
    /// </summary>
    private static TimeSpan t;

    /// <summary>
    /// Created on first use and then emptied with Length = 0 at the start of each call, so it is
    /// not reallocated.
    /// </summary>
    private static StringBuilder builder;

    /// <summary>
    /// Shifts x left by fract decimal digits, floors it to y, then drops trailing zero digits while
    /// keeping at least forceFract of them. Example: x = 1234.5 and fract 2 give y = 123450; one
    /// zero drops, which leaves y = 12345 and fractFinal 1, integer part 1234, and the result
    /// "1.234,5".
    /// </summary>
    public static string getValueString(float x, int fract = 2, int forceFract = 0)
    {
        if (builder == null)
        {
            builder = new StringBuilder();
        }
        else
        {
            builder.Length = 0;
        }

        for (int i = 0; i < fract; i++)
        {
            x = x * 10.0f;
        }

        int y = Mathf.FloorToInt(x);
        int fractFinal = fract;

        // With forceFract 1, x = 2 and fract 2, y = 200 drops only one zero to 20, so the result
        // is "2,0" rather than "2".
        for (int i = 0; i < fract - forceFract; i++)
        {
            if (y % 10 == 0)
            {
                y = y / 10;
                fractFinal = fractFinal - 1;
            }
            else
                break;
        }

        int v = y;
        if (fractFinal > 0)
            v = v / Mathf.FloorToInt(Mathf.Pow(10, fractFinal));

        // From 1000 the last three integer digits follow a "." and are zero-padded, so 1005 gives
        // "1.005". Only one group is split off.
        if (v >= 1000)
        {
            builder.Append(v / 1000);
            builder.Append(".");
            v = v % 1000;

            if (v / 100 == 0)
            {
                builder.Append("0");
                v = v % 100;

                if (v / 10 == 0)
                {
                    builder.Append("0");
                    builder.Append(v % 10);
                }
                else
                {
                    builder.Append(v);
                }
            }
            else
            {
                builder.Append(v);
            }
        }
        else
        {
            builder.Append(v);
        }

        if (fractFinal > 0)
        {
            builder.Append(",");
            // The low fractFinal digits of y are the decimals, and PadLeft puts back their leading
            // zeros: x = 3.0625 with fract 2 gives y = 306 and "3,06".
            var fraction = (y % Mathf.FloorToInt(Mathf.Pow(10, fractFinal))).ToString();
            builder.Append(fraction.PadLeft(fractFinal, '0'));
        }

        return builder.ToString();
    }

    /// <summary>
    /// Writes _ms as up to sectorsToShow two-digit units, from days down to hundredths of a second,
    /// starting at the largest nonzero enabled unit. Example: 90061000 ms (1d 1h 1m 1s) with two
    /// units gives "01d01h".
    /// </summary>
    public static string getTimeStringForce0Values(double _ms, int sectorsToShow = 2, bool milliseconds = true, bool seconds = true, bool minutes = true, bool hours = true, bool days = true, bool removeEmptySectors = true)
    {
        if (builder == null)
        {
            builder = new StringBuilder();
        }
        else
        {
            builder.Length = 0;
        }

        var sectors = new bool[] { days, hours, minutes, seconds, milliseconds };

        // These three checks turn on a disabled unit that lies between enabled ones, judged from
        // the parameters, so hours and milliseconds alone also switch on minutes and seconds.
        if (!seconds && milliseconds)
        {
            if (minutes || hours || days)
                sectors[3] = true;
        }

        if (!minutes)
        {
            if (hours || days)
            {
                if (seconds || milliseconds)
                    sectors[2] = true;
            }
        }

        if (!hours)
        {
            if (days)
            {
                if (minutes || seconds || milliseconds)
                    sectors[1] = true;
            }
        }

        t = TimeSpan.FromMilliseconds(_ms);

        // A unit stays on only if it is enabled, the count is not used up, and its total is
        // nonzero or a larger unit is already shown. Leading zero units are skipped; the total
        // counts, as a unit below a disabled one carries it.
        if ((sectors[0] &= (int)t.TotalDays > 0 && sectorsToShow > 0))
            sectorsToShow--;

        if ((sectors[1] &= ((int)t.TotalHours > 0 || sectors[0]) && sectorsToShow > 0))
            sectorsToShow--;

        if ((sectors[2] &= ((int)t.TotalMinutes > 0 || sectors[1]) && sectorsToShow > 0))
            sectorsToShow--;

        if ((sectors[3] &= ((int)t.TotalSeconds > 0 || sectors[2]) && sectorsToShow > 0))
            sectorsToShow--;

        if ((sectors[4] &= ((int)t.TotalMilliseconds > 0 || sectors[3]) && sectorsToShow > 0))
            sectorsToShow--;

        // When units are still left to show and removeEmptySectors is false, unshown units are
        // switched on from milliseconds up to hours, even units the caller disabled; days are
        // never added. Example: 5000 ms with three units selects seconds and milliseconds, then
        // adds minutes, giving "00m05.00s".
        if (sectorsToShow > 0 && !removeEmptySectors)
        {
            for (int i = 4; i > 0; i--)
            {
                if (sectors[i])
                    continue;

                sectors[i] = true;
                sectorsToShow--;

                if (sectorsToShow == 0)
                {
                    break;
                }
            }
        }

        if (sectors[0])
        {
            builder.Append(t.Days < 10 ? "0" : string.Empty);
            builder.Append(t.Days);
            builder.Append("d");
        }

        if (sectors[1])
        {
            // When days are not shown, the hours group holds the whole total, so 26 hours shows as
            // 26h rather than 02h.
            var hoursValue = sectors[0] ? t.Hours : (int)t.TotalHours;
            builder.Append(hoursValue < 10 ? "0" : string.Empty);
            builder.Append(hoursValue);
            builder.Append("h");
        }

        if (sectors[2])
        {
            var minutesValue = sectors[1] ? t.Minutes : (int)t.TotalMinutes;
            builder.Append(minutesValue < 10 ? "0" : string.Empty);
            builder.Append(minutesValue);
            builder.Append("m");
        }

        if (sectors[3])
        {
            var secondsValue = sectors[2] ? t.Seconds : (int)t.TotalSeconds;
            builder.Append(secondsValue < 10 ? "0" : string.Empty);
            builder.Append(secondsValue);
            builder.Append(!sectors[4] ? "s" : ".");
        }

        if (sectors[4])
        {
            var ms = sectors[3] ? t.Milliseconds : (int)t.TotalMilliseconds;
            // Milliseconds are shown as hundredths; without a seconds group they follow "0.", so
            // 450 ms alone gives "0.45s".
            ms = ms / 10;
            if (!sectors[3])
                builder.Append("0.");
            builder.Append(ms < 10 ? "0" : string.Empty);
            builder.Append(ms);
            builder.Append("s");
        }

        return builder.ToString();
    }

    /// <summary>
    /// Writes hours and minutes only when their part is nonzero and always writes seconds, each as
    /// two digits: 3605000 ms gives "01h05s". Whole days in the value are not written.
    /// </summary>
    public static string HMSTimeString(float ms)
    {
        if (builder == null)
        {
            builder = new StringBuilder();
        }
        else
        {
            builder.Length = 0;
        }


        t = TimeSpan.FromMilliseconds(ms);

        if (t.Hours > 0)
        {
            builder.Append(t.Hours < 10 ? "0" : string.Empty);
            builder.Append(t.Hours);
            builder.Append("h");
        }

        if (t.Minutes > 0)
        {
            builder.Append(t.Minutes < 10 ? "0" : string.Empty);
            builder.Append(t.Minutes);
            builder.Append("m");
        }

        builder.Append(t.Seconds < 10 ? "0" : string.Empty);
        builder.Append(t.Seconds);
        builder.Append("s");

        return builder.ToString();
    }

    /// <summary>
    /// Takes the output HMSTimeString leaves in the shared builder, removes its final "s" and adds
    /// hundredths: 65430 ms gives "01m05.43s".
    /// </summary>
    public static string HMSMsTimeString(float ms)
    {
        t = TimeSpan.FromMilliseconds(ms);

        HMSTimeString(ms);
        builder.Remove(builder.Length - 1, 1);

        builder.Append(".");
        builder.Append(t.Milliseconds / 10 < 10 ? "0" : string.Empty);
        builder.Append(t.Milliseconds / 10);
        builder.Append("s");

        return builder.ToString();
    }
}
