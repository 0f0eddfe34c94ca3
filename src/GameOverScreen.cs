/*
 * Runs the end-of-run screen. Open rounds the run distance, shows a record or failure title, saves
 * a new best and posts the score when online. It also stops the Everyplay recording, asks for ads
 * and hooks the buttons, which Close unhooks. A retry closes the panel and sets a flag, and
 * OnCloseComplete then reloads the game and switches to gameplay.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine.Advertisements;

public class GameOverScreen : UIPanel 
{

	#region Public Variables
	public tk2dUIItem btnRetry, btnBack, btnWatchReplay;
	public tk2dTextMesh txtDistance;
	public GameObject titleSystemFailure, titleRecord;
	#endregion
	
	private bool testAds = false;
	private bool retrying = false;
	private int retryCount = 0;
	void Awake()
	{
		if (Advertisement.isSupported) 
		{
			Advertisement.allowPrecache = true;
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID",testAds);
		} else {
			Debug.Log ("Platform not supported");
		}
	}
	public override void Open ()
	{
		
		float dist = Mathf.RoundToInt(PlayerController.Instance.pathMotor.DistanceInMetres);
		// The titles are chosen before the best distance is updated. Matching the old best exactly
		// counts as failure, not a record.
		titleSystemFailure.SetActive(dist <= GameStatistics.Distance);
		titleRecord.SetActive(dist > GameStatistics.Distance);
		
		if(dist > GameStatistics.Distance)
			GameStatistics.Distance = dist;
		
		if(ConnectivityTester.HasInternet)
		{
			LeaderBoardController.Instance.RegisterNewUser((success) => {
				LeaderBoardManager.Instance.PostScore(GameSettings.DUI , (int)dist , (success2) => { 
					if(success2)
						Debug.Log("Posted Score");
				});
			});
		}

		Everyplay.StopRecording();
		Everyplay.SetMetadata("distance",dist);

		NotificationCenter.Post(NotificationType.AdsShow);
		
		txtDistance.text = dist.ToString();
		txtDistance.Commit();
		// Handlers are added on each Open and removed in Close, so a reopened screen fires each
		// handler once.
		btnRetry.OnClick += HandleBtnRetryClick;
		btnBack.OnClick += HandleBtnBackClick;
		btnWatchReplay.OnClick += HandleBtnWatchReplayClick;
		
		base.Open ();
	}

	void HandleBtnWatchReplayClick ()
	{
		Debug.Log("Sharing with EveryPlay");
		Everyplay.ShowSharingModal();
	}

	void HandleBtnBackClick ()
	{
		
		SceneLoader.Instance.UnLoadGame();
		UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);
		
	}

	public override void Close ()
	{
		NotificationCenter.Post(NotificationType.AdsHide);
		base.Close ();
		btnRetry.OnClick -= HandleBtnRetryClick;
		btnBack.OnClick -= HandleBtnBackClick;
		btnWatchReplay.OnClick -= HandleBtnWatchReplayClick;
	}

	void HandleBtnRetryClick ()
	{
		Debug.Log("Can show ads " + Advertisement.isReady());
		// Counter example: retries one and two raise it to 1 and 2. On the third retry an ad plays
		// if one is ready and the count resets to 0; otherwise counting continues.
		if(retryCount >= 2 && Advertisement.isReady())
		{
			retryCount = 0;
			ShowOptions options = new ShowOptions ();
			options.pause = true;
			// The panel is closed only after the ad reports a result, so the reload waits for the
			// ad.
			options.resultCallback = result => {
				UIController.Instance.ClosePanel(HTSequenceId.GameOverScreen);
				retrying = true;

			};
			Advertisement.Show (null, options);
			
		}else
		{
			retryCount++;
			UIController.Instance.ClosePanel(HTSequenceId.GameOverScreen);
			retrying = true;
		}
	}

	protected override void OnCloseComplete ()
	{
		base.OnCloseComplete ();
		// The flag is set only by Retry, so closing through Back does not trigger a reload.
		if(retrying)
		{
			retrying = false;
			SceneLoader.Instance.ReloadGame(
				() =>
				{				
					UIController.Instance.ChangePanel(HTSequenceId.GamePlayScreen);				
				}
			);
		}
	}

}
