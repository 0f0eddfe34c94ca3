/*
 * Drives the in-game HUD panel. While a player exists, Update copies the player's rounded distance
 * and speed from its path motor into text meshes each frame. Notifications registered in Open and
 * removed in Close trigger the screen effects. Awake builds three reusable tweens on the white
 * overlay and life flash sprites, all with auto-kill off so the handlers can rewind and replay
 * them. A hit while lives remain flashes the overlay; a game end of type Destroyed plays a white
 * collapse that leads to the game over panel, and any other end type switches there after half a
 * second.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class GameScreen : UIPanel
{
	public tk2dTextMesh speedCounter;
	public tk2dTextMesh distanceCounter;
	public tk2dSprite whiteScreen;
	Tweener playerHitTween;
	Sequence playerDeadWhiteSequence;
	public BatteryController battery;
	public Color highFuelColor;
	public Color lowFuelColor;	
	public tk2dSprite[] lifeSprites;
	public tk2dUIItem btnPause;
	public Vector3 wScale;

	PathMotor pathMotor;

	public float minFuelCellScale = 1.6f;
	public float maxFuelCellScale = 3f;

	public static GameScreen instance;

	public tk2dSprite lifeScreen;
	Sequence lifeScreenAnimation;

	bool isPlayingPlayerHit = false;

	void Awake()
	{
		instance = this;

		// The overlay starts fully transparent so the hit tween fades it from alpha 0 up to 0.8.
		whiteScreen.color = new Color (1f, 1f, 1f, 0f);
		// Two yoyo loops fade in to 0.8 alpha and back out, 0.4 seconds in total. Auto-kill is off
		// so HandlePlayerHit can rewind and replay this same tween, and completion hides the
		// renderer again.
		playerHitTween = 
			HOTween.To(whiteScreen, 0.2f, 
			           new TweenParms().Prop("color",new Color(1f, 1f, 1f, 0.8f))
			           .Loops(2,LoopType.YoyoInverse).AutoKill(false)
			           .OnComplete(()=>
			            {
				            whiteScreen.renderer.enabled = false;
				        }));
		// Created paused so nothing flashes when the panel loads.
		playerHitTween.Pause();


		// The full-size scale is saved so it can be restored after the death sequence squashes the
		// overlay, and before each hit flash.
		wScale = whiteScreen.transform.localScale;
		// Death timeline: fade to opaque white by 0.2s, disable the main camera at 0.21s, squash
		// the height to 3% between 0.3s and 0.6s, start a shrink to zero at 0.6s, then at 0.9s
		// hide the overlay, restore its scale and open the game over panel.
		playerDeadWhiteSequence = new Sequence(new SequenceParms().AutoKill(false));
		playerDeadWhiteSequence.Insert(0f, HOTween.To(whiteScreen, 0.2f,
		                                              new TweenParms().Prop("color",new Color(1f, 1f, 1f, 1f))));
		playerDeadWhiteSequence.Insert(0.3f, HOTween.To(whiteScreen.transform, 0.3f,
		                                                new TweenParms().Prop("localScale", new Vector3(wScale.x, wScale.y*0.03f, 0))));

		playerDeadWhiteSequence.InsertCallback(0.21f, ()=>{
			if(Camera.main != null)
			{
				// Runs just after the overlay reaches full white at 0.2s, so the scene disappears
				// behind it.
				Camera.main.enabled = false;
			}
		});
		playerDeadWhiteSequence.InsertCallback(0.6f, ()=>{
			// This tween is started from a callback rather than inserted, so rewinding the
			// sequence does not undo it; the 0.9s callback restores the scale instead.
			HOTween.To(whiteScreen.transform, 
			           0.3f, new TweenParms()
			           .Prop("localScale",new Vector3(0,0,0))
			           .Delay(0.1f));
		});
		// The last inserted tween ends at 0.6s, so appending 0.35s makes the sequence 0.95s long.
		playerDeadWhiteSequence.AppendInterval(0.35f);
		playerDeadWhiteSequence.InsertCallback(0.9f,()=>{
			whiteScreen.renderer.enabled = false;
			whiteScreen.transform.localScale = wScale;
			UIController.Instance.ChangePanel(HTSequenceId.GameOverScreen);
		});
			
		// Life flash: the sprite grows from zero to its editor scale over 1s with ease in-out,
		// while its alpha fades from 0.7 to 0 during the second half. On completion the renderer
		// is hidden.
		Vector3 originalScale = lifeScreen.transform.localScale;
		lifeScreen.transform.localScale = Vector3.zero;
		lifeScreen.color = new Color(1, 1, 1, 0.7f);
		lifeScreenAnimation = new Sequence(new SequenceParms().AutoKill(false));
		lifeScreenAnimation.Insert(0.5f,HOTween.To(lifeScreen, 0.5f, new TweenParms().Prop("color",new Color(1, 1, 1, 0))));
		lifeScreenAnimation.Insert(0f, HOTween.To(lifeScreen.transform, 1f, 
		                                          new TweenParms().Prop("localScale", originalScale).Ease(EaseType.EaseInOutQuad)));
		lifeScreenAnimation.ApplyCallback(CallbackType.OnComplete, ()=>{
			lifeScreen.renderer.enabled = false;
		});
		lifeScreen.renderer.enabled = false;

	}

	public override void Open ()
	{
		// The life icons are refreshed before the panel animates in, so they are correct on first
		// display.
		UpdateLives();
		base.Open ();
		NotificationCenter.AddListener (HandlePlayerHit, NotificationType.PlayerHit);
		NotificationCenter.AddListener (HandleGameEnded, NotificationType.GameEnded);
		NotificationCenter.AddListener (HandleGameStart, NotificationType.GameStart);
		NotificationCenter.AddListener (HandleAcquiredLife, NotificationType.AcquiredLife);
        btnPause.OnClick += HandleClickBtnPause;
	    // The presence of this key, not its value, marks that the tutorial was shown. Time is
	    // frozen only once the tutorial panel's open animation completes.
	    if (!PlayerPrefs.HasKey("First Play"))
	    {
	        UIController.Instance.ChangePanel(HTSequenceId.TutorialScreen, null, () =>
	        {
                Time.timeScale = 0;
	        });

	        PlayerPrefs.SetString("First Play", string.Empty);
	    }
	}

    private void HandleClickBtnPause()
    {
        UIController.Instance.ChangePanel(HTSequenceId.PauseScreen);
    }

    private void HandleBtnUpClick()
	{
		NotificationCenter.Post (NotificationType.PlayerJump);
	}


	public override void Close ()
	{		
		base.Close ();
		NotificationCenter.RemoveListener (HandlePlayerHit, NotificationType.PlayerHit);
		NotificationCenter.RemoveListener (HandleGameEnded, NotificationType.GameEnded);
		NotificationCenter.RemoveListener (HandleGameStart, NotificationType.GameStart);
		NotificationCenter.RemoveListener (HandleAcquiredLife, NotificationType.AcquiredLife);
        btnPause.OnClick -= HandleClickBtnPause;
	}

	private void HandleAcquiredLife (Notification note)
	{
		UpdateLives();
		lifeScreen.renderer.enabled = true;
		// Rewinding before Play restarts the flash from zero scale, even if an earlier flash is
		// still running.
		lifeScreenAnimation.Rewind();
		lifeScreenAnimation.Play();
	}

	private void HandleGameStart (Notification note)
	{
		UpdateLives();
	}

	private void HandlePlayerHit (Notification note)
	{

		// The flash only plays while lives remain.
		if(PlayerController.Instance.Lives != 0)
		{

			UpdateLives();
			// Restores full size in case the death sequence left the overlay scaled down.
			whiteScreen.transform.localScale = wScale;			
			whiteScreen.renderer.enabled = true;
			playerHitTween.Rewind();
			playerHitTween.Play();
		}
	}

	/// <summary>
	/// Shows the first Lives icons and hides the rest. For example, with 2 lives and 3 sprites,
	/// indices 0 and 1 are active and index 2 is hidden.
	/// </summary>
	public void UpdateLives()
	{
		for (int i = 0; i < lifeSprites.Length; i++) {
			lifeSprites[i].gameObject.SetActive(i < PlayerController.Instance.Lives);
		}
	}

	private void HandleGameEnded (Notification note)
	{
		// The notification data has to be a boxed GameEndType (or its int value), or this cast throws.
		GameEndType type = (GameEndType)note.data;
		if (type == GameEndType.Destroyed) {

			// Any end type other than Destroyed skips the white sequence and shows game over after
			// 0.5 seconds of scaled time.
			whiteScreen.renderer.enabled = true;		
			playerDeadWhiteSequence.Rewind();
			playerDeadWhiteSequence.Play();
		} else {
			StartCoroutine(ShowGameOverScreenCoroutine());
		}

	}

	IEnumerator ShowGameOverScreenCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		UIController.Instance.ChangePanel(HTSequenceId.GameOverScreen);
	}
	void OnDestroy()
	{
		NotificationCenter.RemoveListener (HandlePlayerHit, NotificationType.PlayerHit);
	}

	public void UpdateBattery(float perc)
	{
		battery.Percentage  = perc;
	}
	
	void Update () {

		if (PlayerController.Instance != null) {
			pathMotor = PlayerController.Instance.pathMotor;
			// Values are rounded for display, so 12.6 m shows as 13.
			float roundedDistance = Mathf.Round(pathMotor.DistanceInMetres);
			distanceCounter.text = roundedDistance.ToString();
			speedCounter.text = Mathf.Round(pathMotor.cSpeed).ToString();
		}
	
	}
}
