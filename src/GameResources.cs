/*
 * Holds the game's audio clips and plays them through the AudioSource on its own object. It also
 * holds the ring prefab. Awake publishes the instance in the static core field for other scripts
 * to call.
 */
using UnityEngine;

public class GameResources : BelviriaMonoBehaviour {

	public Ring ringGO;
	public AudioClip gameBGM;
	public AudioClip buttonSfxClick;
	public AudioClip buttonSfxBack;
	public AudioClip wooshSfx;
	public AudioClip scoreSfx;
	public AudioClip fanfareSfx;
	public AudioClip timesUpSfx;
	
	public static GameResources core;

	private RootController controller;
	
	void Awake() {
		// Set in Awake so that other scripts can use core from their own Start.
		core = this;
	}
	
	protected override void Start () {
		base.Start();
		controller = RootController.core;
	}
	
	public void PlayBGM(AudioClip clip) {
		// Restarts playback only when the clip changes, so calling it again with the current clip
		// keeps the music going uninterrupted.
		if(audio.clip != clip) {
			audio.clip = clip;
			audio.Play();
		}
		
	}
	
	public void MuteSound() {
		// Muting sets volume instead of stopping playback, so the music keeps its position. Every
		// one-shot effect below also plays through this same source, so they are silenced too.
		if(audio!=null)
			audio.volume = 0;
	}
	
	public void UnMuteSound() {
		if(audio!=null)
			audio.volume = 1;
	}
	
	public void MainMenuBGM() {
		if(audio.clip != gameBGM) {
			audio.clip = gameBGM;
			audio.Play();
		}
	}
	
	public void PlaySwoosh() {
		// PlayOneShot layers each effect over the running music without replacing audio.clip.
		audio.PlayOneShot(wooshSfx);
	}

	public void PlayClick() {
		audio.PlayOneShot(buttonSfxClick);
	}

	public void PlayClickBack() {
		audio.PlayOneShot(buttonSfxBack);
	}

	public void PlayScore() {
		audio.PlayOneShot(scoreSfx);
	}

	public void PlayTimesUp() {
		audio.PlayOneShot(timesUpSfx);
	}

	public void PlayFanfare() {
		audio.PlayOneShot(fanfareSfx);
	}
}
