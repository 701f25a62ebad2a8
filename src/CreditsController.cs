/*
 * Runs the credits screen. Start re-enables input, fades the scene in and logs the view, and each
 * link handler plays a click, opens an external page and logs an analytics event under the
 * "Credits" category.
 */
using UnityEngine;

public class CreditsController : BelviriaMonoBehaviour {

	protected override void Start () {
		base.Start();
		// Clears the input lock that the previous scene set before it loaded this one.
		GameData.buttonEnabled = true;
		SceneManager.core.FadeOut();
		BelviriaAnalytics.core.SendView("Screen_Credits");
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
	}

	public void BackToMainMenu() {
		// The back sound plays even when the press is then ignored by the lock below.
		GameResources.core.PlayClickBack();
		if(!GameData.buttonEnabled)
			return;
		// Locking before LoadScene turns a second tap during the transition into a no-op. The next
		// scene's Start unlocks again.
		GameData.buttonEnabled = false;
		SceneManager.core.LoadScene("MainMenu");
	}

	public void Agate() {
		GameResources.core.PlayClick();
		// Opening the page leaves the app and does not touch the button lock, so repeated taps
		// each open the page again.
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
		BelviriaAnalytics.core.Log("Event_CreditsAgateJogja", "Credits");
	}

	public void Pellarix() {
		GameResources.core.PlayClick();
		Application.OpenURL("http://www.studio.example/");
		BelviriaAnalytics.core.Log("Event_CreditsPellarix", "Credits");
	}

	public void _8Sounds() {
		GameResources.core.PlayClick();
		Application.OpenURL("http://audiojungle.net/user/sample_composer?ref=sample_composer");
		BelviriaAnalytics.core.Log("Event_Credits8ounds", "Credits");
	}

	public void Doodle() {
		GameResources.core.PlayClick();
		Application.OpenURL("http://freepik.com");
		BelviriaAnalytics.core.Log("Event_CreditsFreepik", "Credits");
	}

}
