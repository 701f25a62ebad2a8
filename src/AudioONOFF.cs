/*
 * Shows and toggles the game's sound setting. Start picks the button sprite from
 * GameData.playSound, and each click flips that shared flag, swaps the sprite and mutes or unmutes
 * the shared audio source.
 */
using UnityEngine;

public class AudioONOFF : BelviriaMonoBehaviour {

	public string audioOnName;
	public string audioOffName;
	public UIButton button;
	bool playSound=true;
	
	protected override void Start () {
		base.Start();
		playSound = GameData.playSound;
		button.normalSprite = playSound ? audioOnName : audioOffName;
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();

	}
	
	public void OnAudioClick() {
		playSound = ! playSound;
		// The flag is written back to static GameData, so other scenes see the new choice.
		GameData.playSound = playSound;
		if(playSound) {
			button.normalSprite = audioOnName;
			GameResources.core.UnMuteSound();
		} else {
			button.normalSprite = audioOffName;
			GameResources.core.MuteSound();
		}
	}
	
	
}
