/*
 * One leaderboard row that writes a score's rank, username and score into its text meshes.
 * ScoreScreen creates and fills one row per entry.
 */
using UnityEngine;

public class LeaderboardItem : MonoBehaviour
{
    public tk2dTextMesh txtRank;
    public tk2dTextMesh txtPlayer;
    public tk2dTextMesh txtScore;

    public void UpdateUI(LeaderboardScore leaderboardScore)
    {
        txtRank.text = leaderboardScore.rank.ToString();
        txtPlayer.text = leaderboardScore.username;
        txtScore.text = leaderboardScore.score.ToString();
    }
}
