/*
 * Keeps one iAd banner at the bottom of the screen across scene loads. The banner is shown on an
 * AdsShow notification and hidden on AdsHide.
 */
using UnityEngine;

public class iAdsController : MonoBehaviour {
	#region Singleton
	static iAdsController instance;
	public static iAdsController Instance {
		get{
			// If Instance is read before Awake has run, it is found by searching the scene.
			if(instance == null) instance = FindObjectOfType<iAdsController>();
			return instance;
		}
	}

	void Awake () {
		// A second copy, such as one in a newly loaded scene, destroys itself. This leaves the
		// first instance as the only owner of the banner and the listeners.
		if(instance != null && instance != this) {
			Debug.Log("******************** Destroying iAdsController");
			Destroy(gameObject);
		}else{
			instance = this;
			DontDestroyOnLoad(gameObject);
			banner = new ADBannerView(ADBannerView.Type.Banner, ADBannerView.Layout.Bottom);
			NotificationCenter.AddListener(HandleAdsShow, NotificationType.AdsShow);
			NotificationCenter.AddListener(HandleAdsHide, NotificationType.AdsHide);
		}
	}
	#endregion

	ADBannerView banner;

	void OnDestroy () {
		NotificationCenter.RemoveListener(HandleAdsShow, NotificationType.AdsShow);
		NotificationCenter.RemoveListener(HandleAdsHide, NotificationType.AdsHide);
	}

	void HandleAdsShow (Notification note) {
		banner.visible = true;
	}

	void HandleAdsHide (Notification note) {
		banner.visible = false;
	}
}
