using UnityEngine;

/// <summary>
/// Sends screens and events to the analytics service under GameData.googleAnalyticsTrackID.
/// </summary>
public class BelviriaAnalytics : MonoBehaviour {

	public static BelviriaAnalytics core;

	void Awake() {
		core = this;
		GoogleAnalytics.Start(GameData.googleAnalyticsTrackID);
	}

	public void SendView(string screen) {
		GoogleAnalytics.LogScreen(screen);
	}

	public void Log(string action, string category) {
		GoogleAnalytics.LogEvent(category, action);
	}
}
