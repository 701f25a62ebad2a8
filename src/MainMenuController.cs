/*
 * Runs a two-page main menu. The first page holds play, share and credits; the second holds the
 * time-limit and free modes plus back. Start reveals the scene, starts the music and resets the
 * shared GameData.buttonEnabled flag. The handlers either switch pages and play tweens on the
 * buttons, or pick a mode and load a scene.
 */
using UnityEngine;

public class MainMenuController : BelviriaMonoBehaviour
{
	public GameObject firstMenuContainer;
	public GameObject secondMenuContainer;
	
	public BelviriaTweenScaleCurve playButton;
	public BelviriaTweenScaleCurve shareButton;
	public BelviriaTweenScaleCurve creditsButton;
	
	public BelviriaTweenScaleCurve backButton;
	public BelviriaTweenScaleCurve timeLimitButton;
	public BelviriaTweenScaleCurve freeButton;
	
	protected override void Start ()
	{
		base.Start();
		
		SceneManager.core.FadeOut ();
		
		GameResources.core.MainMenuBGM ();
		
		firstMenuContainer.SetActive (true);
		secondMenuContainer.SetActive (false);
		
		BelviriaAnalytics.core.SendView ("Screen_MainMenu");
		
		// Handlers that load a scene clear this flag on the first press, so later taps are ignored
		// until a menu Start sets it again.
		GameData.buttonEnabled = true;
	}

	protected override void Update ()
	{
		base.Update();
	}
	
	public void OnPlayButtonPressed ()
	{
		GameResources.core.PlayClick ();
		
		firstMenuContainer.SetActive (false);
		secondMenuContainer.SetActive (true);
		
		// Each button is played from Vector3.zero to Vector3.one. The three calls differ only in
		// the fourth argument: 0.1, 0.2 and 0.3.
		backButton.Play(0.2f, Vector3.zero, Vector3.one, 0.1f, true);
		timeLimitButton.Play(0.2f, Vector3.zero, Vector3.one, 0.2f, true);
		freeButton.Play(0.2f, Vector3.zero, Vector3.one, 0.3f, true);
	}
	
	public void OnLikeButtonPressed ()
	{
		GameResources.core.PlayClick ();
		BelviriaAnalytics.core.Log ("Event_ShareMainMenuScreenshot", "-");
		BelviriaSocialNetwork.core.ShareScreehshot ();
		
		
	}
	
	public void OnCreditsButtonPressed ()
	{
		// The click sound plays before the guard, so a press ignored by buttonEnabled still
		// clicks.
		GameResources.core.PlayClick ();
		
		if(!GameData.buttonEnabled)
			return;
		
		GameData.buttonEnabled = false;
		SceneManager.core.LoadScene ("Credits");
		
	}
	
	public void OnBackToFirstButtonPressed ()
	{
		GameResources.core.PlayClickBack ();
		firstMenuContainer.SetActive (true);
		secondMenuContainer.SetActive (false);
		
		playButton.Play(0.2f, Vector3.zero, Vector3.one, 0.1f, true);
		shareButton.Play(0.2f, Vector3.zero, Vector3.one, 0.2f, true);
		creditsButton.Play(0.2f, Vector3.zero, Vector3.one, 0.3f, true);
	}
	
	public void OnTimeLimitPlayButtonPressed ()
	{
		GameResources.core.PlayClick ();
		
		if(!GameData.buttonEnabled)
			return;
		
		GameData.buttonEnabled = false;
		// The mode is stored in static GameData before the GamePlay scene is loaded.
		GameData.gameMode = GameData.GAMEMODE_TIMELIMIT;
		SceneManager.core.LoadScene ("GamePlay");
		
		BelviriaAnalytics.core.Log ("Play_TimeLimitMode", "-");
	}
	
	public void OnFreePlayButtonPressed ()
	{
		GameResources.core.PlayClick ();
		
		if(!GameData.buttonEnabled)
			return;
		
		GameData.buttonEnabled = false;
		GameData.gameMode = GameData.GAMEMODE_FREE;
		SceneManager.core.LoadScene ("GamePlay");
		
		BelviriaAnalytics.core.Log ("Play_FreeMode", "-");
	}
}
