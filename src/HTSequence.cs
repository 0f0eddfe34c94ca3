using Holoville.HOTween;
using System.Collections.Generic;
using System;
using UnityEngine;
using Holoville.HOTween.Core;

public class HTSequenceEventArgs : EventArgs
{
	public bool isReverse; // Is this playing forward or backward?
	public HTSequenceId animationName;
}

/// <summary>
/// Scene singleton that builds one reusable HOTween Sequence per HTSequenceId from all HTControl
/// components and plays it forward or back.
/// </summary>
public class HTSequence : MonoBehaviour
{
	#region Class Variables

	private static HTSequence instance;
	/// <summary>
	/// Sequences and control lists share keys; Remove and PopulateSequenceDictionary keep both in
	/// step.
	/// </summary>
	private Dictionary<HTSequenceId,Sequence> sequenceDictionary = new Dictionary<HTSequenceId, Sequence>(); // THIS DICTIONARY CONTAINS THE ANIMATIONS GROUPED BY THE SEQUENCE
	private Dictionary<HTSequenceId,List<HTControl>> _sequenceControlsDictionary = new Dictionary<HTSequenceId, List<HTControl>>(); // CONTAINS A REFERENCE OF LISTS OF HTCONTROLS GROUPED BY SEQUENCE ID

	#endregion Class Variables
	
	#region Events
	public delegate void HTSequenceCompleteHandler(HTSequenceEventArgs args);
	public event HTSequenceCompleteHandler Complete;
	public event HTSequenceCompleteHandler Start;
	#endregion Events
	
	#region Getters Setters
	public static HTSequence Instance
	{
		get
		{
			if(instance == null )
			{
				instance = GameObject.FindObjectOfType(typeof(HTSequence)) as HTSequence;
			}
			
			return instance;
		}
	}
	#endregion Getters Setters
	
	#region Unity Methods
	void Awake()
	{
		// The existing instance's whole GameObject is destroyed and the newer one is not
		// registered, so Instance becomes null until looked up again.
		if(instance !=this && instance != null )
		{
			Destroy(instance.gameObject);
			return;
		}else
		{
			instance = this;
		}
	}
	
	void SetActiveRecursively(GameObject go , bool active)
	{
		go.SetActive(active);
		foreach(Transform child in go.transform)
		{
			SetActiveRecursively(child.gameObject , active);
		}
	}
	
	void OnComplete(HTSequenceEventArgs e)
	{
		if(Complete != null)
			Complete(e);
	}

	void OnStart(HTSequenceEventArgs e)
	{
		if(Start != null)
			Start(e);
	}

	#endregion Unity Methods
	

	#region HTSequence Methods

	/// <summary>
	/// Searches on the scene looking for HTControl components to add into the HTSequence Dictionary. This is needed when a new HTControl is added to a sequence during the gameplay.
	/// </summary>
	public void PopulateSequenceDictionary()
	{
		// Only active objects are found, so controls on inactive objects are not added until this
		// runs again after they are enabled.
		List<HTControl> htControls = new List<HTControl>(FindObjectsOfType(typeof(HTControl)) as HTControl[]);
		foreach(var control in htControls)
		{
			if(!sequenceDictionary.ContainsKey(control.animationName))
			{
				// AutoKill off keeps the sequence alive after it ends so it can be replayed and
				// rewound. The update type comes from the first control found for that id.
				var sequence = new Sequence(new SequenceParms().AutoKill(false).UpdateType(control.updateType));
				Tweener anim = control.GetTween();
				
				var newControlList = new List<HTControl>();
				newControlList.Add(control);
				
				if(control.easeType == EaseType.AnimationCurve)
					anim.easeAnimationCurve = control.curve;
				
				// Insert at delay runs tweens of one id in parallel, offset by their own delay, so
				// the delay also set inside the tween is applied a second time.
				sequence.Insert(control.delay,anim);
				_sequenceControlsDictionary.Add(control.animationName, newControlList);
				sequenceDictionary.Add(control.animationName,sequence);
			}else
			{
				// The membership check lets this method be called repeatedly without inserting the
				// same tween twice.
				if(!_sequenceControlsDictionary[control.animationName].Contains(control))
				{
					Tweener anim = control.GetTween();
					if(control.easeType == EaseType.AnimationCurve)
						anim.easeAnimationCurve = control.curve;
					
					// if control does not exist at this sequence
					sequenceDictionary[control.animationName].Insert(control.delay, anim);
					_sequenceControlsDictionary[control.animationName].Add(control);
				}
			}
		}
	}
	
	void OnDestroy()
	{
		// Kill All Sequences
		// NEED TO KILL THE SEQUENCES BECAUSE OF APPLYREFERENCE TO ANOTHER HTSEQUENCE INSTANCES. WITHOUT KILLING, YOU CANNOT RECREATE A NEW HTSEQUENCE.
		foreach(var sequence in sequenceDictionary.Values)
		{
			// Sequences were created with AutoKill off, so they persist until killed here.
			sequence.Kill();
		}
	}
	
	public void CompleteSequence(HTSequenceId sequenceName)
	{
		if(sequenceDictionary.ContainsKey(sequenceName))
			sequenceDictionary[sequenceName].Complete();
	}
	/// <summary>
	/// Play the specified sequence name, forward.
	/// </summary>
	/// <param name='sequenceName'>
	/// Sequence name.
	/// </param>
	public void Play(HTSequenceId sequenceName)
	{
		Play(sequenceName, false,1, null);
	}
	
	/// <summary>
	/// Play the specified sequence name, forward or backward.
	/// </summary>
	/// <param name='sequenceName'>
	/// Sequence name.
	/// </param>
	public void Play(HTSequenceId sequenceName, bool reverse)
	{
		Play(sequenceName, reverse, 1, null);		
	}
	
	/// <summary>
	/// Play the specified sequence name, forward or backward, and timeScale enter.
	/// </summary>
	/// <returns>
	/// The play.
	/// </returns>
	/// <param name='sequenceName'>
	/// Sequence name.
	/// </param>
	/// <param name='reverse'>
	/// Reverse.
	/// </param>
	/// <param name='timeScale'>
	/// Time scale.
	/// </param>
	public void Play(HTSequenceId sequenceName, bool reverse, float timeScale)
	{
		Play(sequenceName, reverse, timeScale, null);		
	}
	
	
	/// <summary>
	/// Play the specified sequence name, forward or backward, timeScale enter and an onComplete callback
	/// </summary>
	/// <returns>
	/// The play.
	/// </returns>
	/// <param name='sequenceName'>
	/// Sequence name.
	/// </param>
	/// <param name='reverse'>
	/// Reverse.
	/// </param>
	/// <param name='timeScale'>
	/// Time scale.
	/// </param>
	/// <param name='onComplete'>
	/// On complete.
	/// </param>
	public void Play(HTSequenceId sequenceName, bool reverse, float timeScale, TweenDelegate.TweenCallback onComplete)
	{
		// Unknown ids only log, so a sequence must be populated before its first Play.
		if(!sequenceDictionary.ContainsKey(sequenceName))
		{
			Debug.LogError("You are trying to play a sequence that does not exist : " + sequenceName);
			return;
		}

		List<HTControl> controls = _sequenceControlsDictionary[sequenceName];
		foreach(var control in controls)
		{
			control.UpdateEaseType(reverse);
		}

		Sequence seq = sequenceDictionary[sequenceName];
			
		// Scales playback speed: 2 plays a 0.5 s sequence in 0.25 s.
		seq.timeScale = timeScale;
		

		if(!reverse)
		{
			// ApplyCallback replaces the earlier callback, so only the latest onComplete for this
			// id fires.
			seq.ApplyCallback(CallbackType.OnComplete,
			          () =>
			          {
							OnComplete(new HTSequenceEventArgs()
				                   { animationName = sequenceName, isReverse = reverse});
						if(onComplete != null)
							onComplete();
						
					}
			);
			
			seq.PlayForward();
			
			// Start fires after PlayForward is called, not when the first tween actually moves.
			OnStart(new HTSequenceEventArgs() { animationName = sequenceName, isReverse = reverse});

		}else
		{
			
			// Backwards play finishes at the start, so OnRewinded rather than OnComplete marks its
			// end.
			seq.ApplyCallback(CallbackType.OnRewinded,
			          () =>
			          {
							OnComplete(new HTSequenceEventArgs()
				                   { animationName = sequenceName, isReverse = reverse});
						if(onComplete != null)
							onComplete();
					}
			);

			seq.PlayBackwards();
			OnStart(new HTSequenceEventArgs() { animationName = sequenceName,  isReverse = reverse});
		}
	}
	
	
	public void Remove(HTSequenceId sequenceId)
	{
		if(sequenceDictionary.ContainsKey(sequenceId))
		{
			// Kill before removing, otherwise the sequence keeps its tweens alive with no way to
			// reach it.
			sequenceDictionary[sequenceId].Kill();
			sequenceDictionary.Remove(sequenceId);
			_sequenceControlsDictionary[sequenceId].Clear();
			_sequenceControlsDictionary.Remove(sequenceId);
		}
	}
	
	#endregion
}
