using System;
using System.Globalization;
using UnityEngine;

public static class Util
{
    public enum DecimalFormat
    {
        OptionalDecimals    // two decimals, shown only when the amount is not whole
    }

    // Notifications are only delivered between 9:00 and 22:00 local time.
    private const int FirstGoodHour = 9;
    private const int LastGoodHour = 22;

    /// <summary>
    /// Formats with thousands separators, e.g. 1234567.5 gives "1,234,567.5". abbreviate gives
    /// "1.2M" style amounts (K, M, B); showSign puts "+" before a positive amount.
    /// </summary>
    public static string CreditFormat(double amount, bool abbreviate, bool showSign, DecimalFormat decimalFormat)
    {
        string suffix = string.Empty;
        if (abbreviate)
        {
            double size = Math.Abs(amount);
            if (size >= 1e9) { amount /= 1e9; suffix = "B"; }
            else if (size >= 1e6) { amount /= 1e6; suffix = "M"; }
            else if (size >= 1e3) { amount /= 1e3; suffix = "K"; }
        }

        string text = amount.ToString("#,##0.##", CultureInfo.InvariantCulture) + suffix;
        return showSign && amount > 0 ? "+" + text : text;
    }

    public static Color GetColor(int r, int g, int b, int a)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    /// <summary>
    /// Moves a UTC time that falls before 9:00 or from 22:00 local time to 9:00 local time (the
    /// same morning, or the next one), returned in UTC. Other times are returned unchanged.
    /// </summary>
    public static DateTime EnsureGoodTiming(DateTime utc)
    {
        DateTime local = ConvertToLocal(utc);
        if (local.Hour < FirstGoodHour)
        {
            return local.Date.AddHours(FirstGoodHour).ToUniversalTime();
        }
        if (local.Hour >= LastGoodHour)
        {
            return local.Date.AddDays(1).AddHours(FirstGoodHour).ToUniversalTime();
        }
        return utc;
    }

    public static DateTime ConvertToLocal(DateTime utc)
    {
        if (utc.Kind == DateTimeKind.Local)
        {
            return utc;
        }
        return DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime();
    }
}
