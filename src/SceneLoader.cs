using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the "Game" scene additively behind the loading panel, and removes it again.
/// </summary>
public class SceneLoader : MonoBehaviour
{
  private static SceneLoader instance;

  public static SceneLoader Instance
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType<SceneLoader>();
      }
      return instance;
    }
  }

  private void Awake()
  {
    if (instance != null && instance != this)
    {
      Destroy (this);
      return;
    }
    instance = this;
  }

  /// <summary>
  /// Removes any running game, shows the loading panel and calls back once the new game scene is built.
  /// </summary>
  public void ReloadGame(System.Action onLoaded)
  {
    UnLoadGame();
    UIController.Instance.ChangePanel(HTSequenceId.LoadingScreen);
    StartCoroutine(LoadGameCoroutine(onLoaded));
  }

  private IEnumerator LoadGameCoroutine(System.Action onLoaded)
  {
    yield return Application.LoadLevelAdditiveAsync("Game");
    onLoaded();
  }

  /// <summary>
  /// The game scene, its pools included, sits under the GameManager's root; the player left it and goes with
  /// GameManager.OnDestroy.
  /// </summary>
  public void UnLoadGame()
  {
    if (GameManager.Instance == null)
    {
      return;
    }
    Destroy(GameManager.Instance.transform.root.gameObject);
  }
}
