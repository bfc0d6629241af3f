/// <summary>
/// Small helpers shared by the views.
/// </summary>
public class CSharpUtils
{
    /// <summary>
    /// Formats a duration with the localised TimeS, TimeMS, TimeHMS or TimeDHMS text, chosen by
    /// the largest unit present: 59 gives TimeS, 60 TimeMS, 3600 TimeHMS, 86400 TimeDHMS.
    /// </summary>
    public static string SecondToHMS(int seconds)
    {
        int d = seconds / 86400;
        int h = seconds % 86400 / 3600;
        int m = seconds % 3600 / 60;
        int s = seconds % 60;
        if (d > 0)
        {
            return string.Format(ConfigFileMgr.GetContentByKey("TimeDHMS"), d, h, m, s);
        }
        if (h > 0)
        {
            return string.Format(ConfigFileMgr.GetContentByKey("TimeHMS"), h, m, s);
        }
        if (m > 0)
        {
            return string.Format(ConfigFileMgr.GetContentByKey("TimeMS"), m, s);
        }
        return string.Format(ConfigFileMgr.GetContentByKey("TimeS"), s);
    }
}
