using UnityEngine;

public class iAdsController : MonoBehaviour {
	#region Singleton
	static iAdsController instance;
	public static iAdsController Instance {
		get{
			if(instance == null) instance = FindObjectOfType<iAdsController>();
			return instance;
		}
	}

	void Awake () {
		// A later copy destroys itself, so the first one stays the instance across scene loads.
		if(instance != null && instance != this) {
			Debug.Log("******************** Destroying iAdsController");
			Destroy(gameObject);
		}else{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	#endregion
}
