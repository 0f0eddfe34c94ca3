using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base panel. Open turns the object on and plays its sequence forward; Close plays it backward and
/// then turns the object off.
/// </summary>
public class UIPanel : MonoBehaviour
{
	/// <summary>
	/// The ID of the UI Panel.
	/// </summary>
	public HTSequenceId panelId;
		
	/// <summary>
	/// Reference to the root UIController
	/// </summary>
	protected UIController uiController;

    public object data;
	
    public System.Action OnOpenCompleteAction;
	/// <summary>
	/// Awake method calls upon awakening up of the class
	/// </summary>
	protected virtual void Awake()
	{
		uiController = transform.root.GetComponentInChildren<UIController>();
	}
	
	/// <summary>
	/// Opens a panel in the game
	/// </summary>
	public virtual void Open()
	{		
		gameObject.SetActive(true);
		// OnOpenComplete runs first, then the callback ChangePanel passed in.
		HTSequence.Instance.Play(panelId,false,1,() =>
		{
			OnOpenComplete();
			if (OnOpenCompleteAction != null)
			{
				OnOpenCompleteAction();
			}
		});
	}

    protected virtual void OnOpenComplete()
    {
    }

    /// <summary>
	/// Close the current panel
	/// </summary>
	public virtual void Close()
	{
		HTSequence.Instance.Play(panelId,true,1, () =>
		{
			OnCloseComplete();
			// Turned off only after the close animation ends, so the panel stays visible while it
			// animates out.
			gameObject.SetActive(false);
		});		
	}

    protected virtual void OnCloseComplete()
    {
    }

    public void Dim(GameObject obj, float alpha)
	{
		tk2dBaseSprite [] sprites = obj.GetComponentsInChildren<tk2dBaseSprite>();
		tk2dTextMesh[] txts = obj.GetComponentsInChildren<tk2dTextMesh>();
		foreach (tk2dBaseSprite sprite in sprites) {
			sprite.color = new Color(sprite.color.r,sprite.color.g, sprite.color.b, alpha);
		}

		foreach (tk2dTextMesh txt in txts) {			
			txt.color = new Color(txt.color.r,txt.color.g, txt.color.b, alpha);
		}
	}

	protected void ClearMemory()
	{        
        // Runs on the controller because a coroutine stops when the object running it is turned
        // off, as a closing panel is.
        UIController.Instance.StartCoroutine(ClearMemoryCoroutine());
	}

    protected IEnumerator ClearMemoryCoroutine()
    {
        GC.Collect();
        yield return Resources.UnloadUnusedAssets();        
    }
}
