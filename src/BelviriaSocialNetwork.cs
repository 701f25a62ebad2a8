using UnityEngine;
using System.Collections;

/// <summary>
/// Shares a screenshot of the game with a link to its store page.
/// </summary>
public class BelviriaSocialNetwork : MonoBehaviour {

	public static BelviriaSocialNetwork core;

	void Awake() {
		core = this;
	}

	public void ShareScreehshot() {
		StartCoroutine(ShareScreenshotAfterFrame());
	}

	/// <summary>
	/// The screen is read only once the frame has been drawn.
	/// </summary>
	private IEnumerator ShareScreenshotAfterFrame() {
		yield return new WaitForEndOfFrame();

		Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenshot.Apply();

		AndroidSocialGate.StartShareIntent("Share", "Ayo main! https://play.google.com/store/apps/details?id=" + GameData.GAME_ID, screenshot);
	}
}
