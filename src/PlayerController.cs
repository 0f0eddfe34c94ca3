/*
 * Player vehicle singleton: it drives the path motor, turns the vehicle around the tunnel from
 * keys or screen presses, jumps between two positions with a tween sequence, and tracks fuel cells
 * and lives. Each fuelCellLiveThreshold cells collected awards a life, up to 3, and the fuel bar
 * shows progress toward the next award. Init must be called before UpdatePlayer, because it
 * fetches the motor, builds the jump sequence and subscribes to jump notifications.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {
  private const float ROTATIONAL_ACCELERATION = 7.0f;
  private const float ROTATIONAL_SPEED = 220f;
  public Transform vehicleOuterPivot;
  public Transform vehicleInnerPivot;
  public Transform jumpPivot;
  private Sequence sequence;
  private Tweener verticalMovementTween;
  public Camera playerCamera;
  public float nextLifeAward;
  [HideInInspector]
  public float fuelCellCounter;
  private bool hasRanOutOfFuel = false;
  private bool hasJumped=false;
  public bool hasStarted=false;
  private float rotSpeed;
  public int fuelCellLiveThreshold = 20;
  private float fuelCellConsumptionRate = 10;
  [HideInInspector]
  private bool isInputEnabled = true;
  [HideInInspector]
  public GameEndType currentGameEndType;
  private bool isJumping = false;
  public LayerMask uiLayerMask;
  [HideInInspector]
  public PathMotor pathMotor;
  private bool isPlayerDead = false;
  public AudioSource playerHitSFX;
  public AudioSource playerExtraLifeReward;
  public bool placeOnEdge;
  public float FuelCellCounter
  {
    get
    {
      return fuelCellCounter;
    }
    set
    {
      fuelCellCounter = value;
      UpdateFuelUI();
      // Reaching nextLifeAward always moves the target on by the threshold, even at 3 lives, so a
      // player with full lives still has to collect another 20 cells.
      if(fuelCellCounter >= nextLifeAward)
      {
        nextLifeAward = fuelCellCounter + fuelCellLiveThreshold;
        if(Lives<3)
        {
          Lives++;
          NotificationCenter.Post(NotificationType.AcquiredLife);
          playerExtraLifeReward.Play();
        }
      }
    }
  }

  private int lives = 1;

  public int Lives
  {
    get
    {
      return lives;
    }
    
    set
    {
      // Lives are clamped to 0..3. Reaching 0 ends the game only once, and any other change
      // restarts fuel progress from the current count.
      lives = Mathf.Clamp(value, 0, 3);

      if(lives == 0 && !isPlayerDead)
      {
        isPlayerDead = true;

        NotificationCenter.Post(NotificationType.GameEnded, GameEndType.Destroyed);

        currentGameEndType = GameEndType.Destroyed;
      }
      else
      {
        nextLifeAward = fuelCellCounter + fuelCellLiveThreshold;
        UpdateFuelUI();
      }
    }
  }

  private static PlayerController instance;
  
  public static PlayerController Instance
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType<PlayerController>();
      }
      return instance;
    }
  }
  
  #region Awake method
	private void Awake() 
  {
		if (instance != null && instance != this)
    {
			Destroy (this);
			return;
		}

		instance = this;
	}
  #endregion
  
  #region OnDestroy
  private void OnDestroy()
  {
		NotificationCenter.RemoveListener(new OnNotificationDelegate(HandlePlayerJump), NotificationType.PlayerJump);

  }
  #endregion
  
  public void ApplyPlayerDamage()
  {
    if(!isPlayerDead)
    {
      Lives--;
      pathMotor.Decelerate();
      playerHitSFX.Play();
    }
  }

  #region Notification Handlers
  private void HandlePlayerJump(Notification note)
  {
    // Each jump toggles between the two ends of the sequence, forward to jumpPivot and then back.
    // Steering input is ignored for 0.7 s meanwhile.
    if(isInputEnabled)
    {
      isJumping = true;
      StartCoroutine(EnablePlayerJumpingCoroutine());
      if(!hasJumped)
      {
        sequence.PlayForward();
      }
      else
      {
        sequence.PlayBackwards();
      }
      hasJumped = !hasJumped;
    }
  }
  
	private void HandlePlayerInput(Notification note)
  {
		float angleToAdd = (float)note.data;
  }
  #endregion

  public void Init()
  {
		pathMotor = GetComponent<PathMotor>();
		// AutoKill is off so the sequence survives completion and can be replayed in both
		// directions.
		sequence = new Sequence(new SequenceParms().AutoKill(false));
    
		sequence.Insert(0, 
                    HOTween.To(vehicleInnerPivot, 0.6f, 
                               new TweenParms().
                               Prop("localPosition", jumpPivot.localPosition, false).
                               Ease(EaseType.EaseInOutBack))
                    );
    
		// The rotation starts at 0.4 s and overlaps the 0.6 s move, and timeScale 2.5 shortens the
		// whole 1.4 s sequence to about 0.56 s.
		sequence.Insert(0.4f,HOTween.To(vehicleInnerPivot, 1f, 
                                new TweenParms().Prop("localRotation", 
                                                      jumpPivot.localRotation, 
                                                      false).Ease(EaseType.EaseInOutQuad)));
    
    sequence.timeScale = 2.5f;

    // Starting on the edge puts the vehicle at the jump end and marks it as jumped, so the first
    // jump plays backwards.
    if(placeOnEdge)
    {
      vehicleInnerPivot.localPosition = jumpPivot.localPosition;
      vehicleInnerPivot.localRotation = jumpPivot.localRotation;
      hasJumped = true;
    }
    Application.targetFrameRate = 60;

    NotificationCenter.AddListener(new OnNotificationDelegate(HandlePlayerJump), NotificationType.PlayerJump);

    // With a threshold of 20, starting at 100 cells sets the first award at 120 and shows an empty
    // fuel bar.
    fuelCellCounter = 100;

    transform.parent = null;

    pathMotor.Initialise();

    hasStarted = true;

    nextLifeAward = fuelCellCounter + fuelCellLiveThreshold;

    UpdateFuelUI();
  }

  public void UpdatePlayer()
  {
    if(hasStarted)
    {
      pathMotor.UpdateAcceleratedMovement();
      if(isInputEnabled)
      {
        UpdateControls();
      }
    }
  }

  private void UpdateControls()
  {
    float horizontalInput = 0;

		if(!isJumping)
    {
		  horizontalInput = Input.GetAxisRaw("Horizontal");
	
			var ray = UIController.Instance.camera.ScreenPointToRay(Input.mousePosition);
		
	    // A mouse press steers only when the UI camera ray hits nothing on uiLayerMask; the half
	    // of the screen pressed sets the direction and overrides the axis.
	    if(Input.GetMouseButton(0)  && !Physics.Raycast(ray, Mathf.Infinity, uiLayerMask))
	    {
	      horizontalInput = playerCamera.ScreenToViewportPoint(Input.mousePosition).x > 0.5f ? 1 : -1;
	    }
		}

    if(horizontalInput != 0)
    {
      rotSpeed = Mathf.Lerp(rotSpeed, horizontalInput, Time.deltaTime * ROTATIONAL_ACCELERATION);
    }
    else
    {
      rotSpeed = Mathf.Lerp(rotSpeed, 0, Time.deltaTime * ROTATIONAL_ACCELERATION);
    }
    // rotSpeed eases toward the input, and the sign flips after a jump, so the same input turns
    // the vehicle the other way.
    vehicleOuterPivot.Rotate(new Vector3(0,0,rotSpeed * Time.deltaTime * ROTATIONAL_SPEED * (hasJumped ? 1 : -1)),Space.Self);
    if(Input.GetKeyDown(KeyCode.Space))
    {
      NotificationCenter.Post(NotificationType.PlayerJump);
    }
  }

  void UpdateFuelUI()
  {
    // Fraction of the way to the next award: 10 of 20 cells collected gives 0.5.
    GameScreen.instance.battery.Percentage = 1-(nextLifeAward-FuelCellCounter)/fuelCellLiveThreshold;
  }

  IEnumerator EnablePlayerJumpingCoroutine()
  {
    yield return new WaitForSeconds(0.7f);
    isJumping = false;
  }
}
