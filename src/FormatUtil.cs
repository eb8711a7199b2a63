using System.Globalization;

/// <summary>
/// Number and time texts of the UI.
/// </summary>
public static class FormatUtil
{
    private static readonly string[] _units = { "K", "M", "B" };

    /// <summary>
    /// The full amount with grouped thousands: 250000 gives "250,000".
    /// </summary>
    public static string FormatMoneyDetail(int value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A countdown: "mm:ss" under an hour, "h:mm:ss" from an hour on; 600 gives "10:00", 5385
    /// gives "1:29:45". Negative times show as "00:00".
    /// </summary>
    public static string FormatTime(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        long hours = seconds / 3600;
        long minutes = seconds % 3600 / 60;
        long secs = seconds % 60;
        if (hours > 0)
        {
            return string.Format("{0}:{1:00}:{2:00}", hours, minutes, secs);
        }
        return string.Format("{0:00}:{1:00}", minutes, secs);
    }

    /// <summary>
    /// A short amount for the top bar: below 10,000 in full ("9,999"), then abbreviated and cut
    /// (not rounded) to one decimal: 12,345 gives "12.3K", 2,500,000 gives "2.5M".
    /// </summary>
    public static string FormatHighScore(int value)
    {
        if (value < 10000)
        {
            return FormatMoneyDetail(value);
        }
        double amount = value;
        int unit = -1;
        while (amount >= 1000 && unit < _units.Length - 1)
        {
            amount /= 1000;
            unit++;
        }
        return (System.Math.Floor(amount * 10) / 10).ToString("0.#", CultureInfo.InvariantCulture) + _units[unit];
    }
}
