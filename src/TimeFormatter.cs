public static class TimeFormatter
{ // Seconds as m:ss for the Build Battle timer
    public static string FormatSeconds(int seconds)
    {
        return (seconds / 60) + ":" + (seconds % 60).ToString("00");
    }
}
