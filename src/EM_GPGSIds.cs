/// <summary>
/// Holds the leaderboard identifier as a compile-time constant string.
/// </summary>
public static class EM_GPGSIds
{
    public const string leaderboard_merge_racing_car = "YOUR_LEADERBOARD_ID";
}
