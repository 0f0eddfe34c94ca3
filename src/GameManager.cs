/*
 * Sets up a run and drives it through a three-state machine. Awake builds the road, then the
 * obstacles on it, then initialises the player, because each step reads what the previous one
 * built, and then starts the machine. Idle hands over to play at once, and play updates the player
 * and the tunnel each frame. The GameEnded notification switches to dead, where the player only
 * decelerates while the tunnel keeps updating.
 */
using UnityEngine;

public class GameManager : MonoBehaviour 
{
  private float startPos;

	private FastFSM fsm;
	
	private static GameManager instance;
	
	public static GameManager Instance
  {
		get
    {
			if (instance == null)
      {
				instance = FindObjectOfType<GameManager>();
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

    // Must run before CreateObstacles and Init, which read the spline and the node list that this
    // fills.
    RoadBuilder.Instance.GeneratePath();

    ObstacleBuilder.Instance.CreateObstacles();

    PlayerController.Instance.Init();

    BuildFSM();

    NotificationCenter.Post(NotificationType.GameStart);

		NotificationCenter.AddListener(new OnNotificationDelegate(HandleGameOver), NotificationType.GameEnded);
	}
  #endregion
  
  #region BuildFSM method
  private void BuildFSM()
  {
    fsm = new FastFSM(this.gameObject);

    FastFSMState idle = new FastFSMState("idle", IdleOnEnter, IdleOnExit, IdleOnUpdate);
    FastFSMState play = new FastFSMState("play", PlayOnEnter, PlayOnExit, PlayOnUpdate);
    FastFSMState dead = new FastFSMState("dead", DeadOnEnter, DeadOnExit, DeadOnUpdate);

    fsm.AddState(idle);
    fsm.AddState(play);
    fsm.AddState(dead);

    fsm.StartFSM();

		Everyplay.StartRecording ();
  }
  #endregion
  
  #region Notification Handlers
  private void HandleGameOver(Notification note)
  {
		fsm.ChangeState("dead");
  }
  #endregion
  
  #region OnDestroy
  /// <summary>
  /// Removes the player object along with this manager and detaches the game-over listener that
  /// Awake added.
  /// </summary>
  private void OnDestroy()
  {
    if (PlayerController.Instance != null)
    {
      Destroy(PlayerController.Instance.gameObject);
    }

		NotificationCenter.RemoveListener(new OnNotificationDelegate(HandleGameOver), NotificationType.GameEnded);
  }
  #endregion

  #region State Callbacks
  private void IdleOnEnter()
  {
    fsm.ChangeState("play");
  }

  private void IdleOnExit()
  {
    
  }

  private void IdleOnUpdate()
  {

  }

  private void PlayOnEnter()
  {

  }

  private void PlayOnExit()
  {
    
  }

  private void PlayOnUpdate()
  {
    PlayerController.Instance.UpdatePlayer();

    RoadSpawnController.Instance.UpdateTunnel();
  }

  private void DeadOnEnter()
  {

  }

  private void DeadOnExit()
  {

  }

  private void DeadOnUpdate()
  {
    PlayerController.Instance.pathMotor.DecelerateUpdate();

    RoadSpawnController.Instance.UpdateTunnel();
  }
  #endregion
}
