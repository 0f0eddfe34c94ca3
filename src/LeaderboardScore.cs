/// <summary>
/// One row of the online leaderboard.
/// </summary>
public class LeaderboardScore
{
    public int rank;
    public string username;
    public int score;
}
