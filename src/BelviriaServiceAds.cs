using UnityEngine;

/// <summary>
/// Interstitial ads through Chartboost, started with the app id and signature in GameData.
/// </summary>
public class BelviriaServiceAds : MonoBehaviour {

	public static BelviriaServiceAds core;

	void Awake() {
		core = this;
		Chartboost.Init(GameData.chartBoost, GameData.chartBoostSignature);
	}

	public void CacheIntersitial() {
		Chartboost.CacheInterstitial();
	}

	public void ShowIntersitial() {
		Chartboost.ShowInterstitial();
	}
}
