/*
 * Score panel that shows the stored best distance and a leaderboard. Each Open destroys the rows
 * from the previous visit. Then, only with internet, it asks the server for this user's score to
 * reconcile with the local value, and fetches the top 100 scores as rows in a scrollable area
 * before requesting the user's rank. Each answer arrives through a callback and fills in its part
 * when it comes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreScreen : UIPanel {

    public tk2dUIItem btnClose;
    public tk2dTextMesh txtDistance;
    public tk2dTextMesh txtRank;
    public GameObject loadingIcon;
    public tk2dUIScrollableArea scrollableArea;
    public LeaderboardItem leaderboardItemPrefab;
    /// <summary>
    /// Rows created by the last Open, kept so the next Open can destroy them before building new
    /// ones.
    /// </summary>
    List<LeaderboardItem> leaderboardItems = new List<LeaderboardItem>();
    public float leaderboardYSpacing = 67f;
    public override void Open()
    {
        btnClose.OnClick += HandleClickBtnClose;
        txtDistance.text = GameStatistics.Distance.ToString();
        // Placeholder until GetRank succeeds.
        txtRank.text = "--";

        base.Open();
        loadingIcon.SetActive(true);
	    foreach (LeaderboardItem leaderboardItem in leaderboardItems)
	    {
            Destroy(leaderboardItem.gameObject);
	    }
	    leaderboardItems.Clear();

        // Offline, the loading icon stays visible and the rank keeps its placeholder.
        if (!ConnectivityTester.HasInternet)
        {            
            return;
        }

        LeaderBoardManager.Instance.GetUserScore(GameSettings.DUI, delegate(bool success, int serverScore)
                                                                {
                                                                    if (success)
                                                                    {
                                                                        // Negative server scores are skipped entirely.
                                                                        if (serverScore >= 0)
                                                                        {
                                                                            // The larger value wins. A higher server score
                                                                            // replaces the local distance, a lower one is
                                                                            // replaced on the server by posting the local
                                                                            // distance cast to int, and equal values change
                                                                            // nothing.
                                                                            if (serverScore > GameStatistics.Distance)
				                                                            {
				                                                                GameStatistics.Distance = serverScore;
				                                                            }
				                                                            
				                                                            else if (serverScore < GameStatistics.Distance)
				                                                            {

				                                                                LeaderBoardManager.Instance.PostScore(GameSettings.DUI, (int)GameStatistics.Distance, delegate(bool succ)
				                                                                {
				                                                                    
				                                                                });
				                                                            }
				                                                            txtDistance.text = GameStatistics.Distance.ToString();
                                                                        }
                                                                        
                                                                    }
                                                                }); 

        LeaderBoardManager.Instance.GetLeaderboardScores(100, delegate(bool success, LeaderboardScore[] scores)
        {
            if (success)
            {	                
                // On failure the icon stays and no rows are built.
                loadingIcon.SetActive(false);
                // Rows step downward from 0 by the spacing. With 67 spacing, the third row sits at
                // y = -134, and 3 rows give a content length of 201.
                float yPos = 0;
	            foreach(LeaderboardScore sc in scores)
	            {
	                Debug.Log(sc.rank + "   " + sc.username  + "    " + sc.score);
	                
	                LeaderboardItem item =  Instantiate(leaderboardItemPrefab) as LeaderboardItem;
	                item.transform.parent = scrollableArea.contentContainer.transform;
	                item.transform.localPosition = new Vector3(0f, yPos,0f);
	                yPos -= leaderboardYSpacing;	                
	                item.UpdateUI(sc);
	                leaderboardItems.Add(item);
	            }
                scrollableArea.ContentLength = leaderboardItems.Count * leaderboardYSpacing;

                // The rank request waits for the list to succeed, so a failed list also leaves the
                // rank placeholder.
                LeaderBoardManager.Instance.GetRank(GameSettings.DUI, delegate(bool success2, int rank)
                {
                    if (success2)
                    {
                        txtRank.text = "#" + rank.ToString();
                    }
                });
            }
        });
    }

    private void HandleClickBtnClose()
    {
        UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);
    }

    public override void Close()
    {
        btnClose.OnClick -= HandleClickBtnClose;
        base.Close();
    }
}
