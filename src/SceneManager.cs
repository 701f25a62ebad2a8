using UnityEngine;

/// <summary>
/// Loads scenes behind the scene cover and reveals them again. Lives on the persistent root; core
/// is set in Awake.
/// </summary>
public class SceneManager : BelviriaMonoBehaviour {

	public static SceneManager core;

	private string pendingScene;

	void Awake() {
		core = this;
	}

	/// <summary>
	/// Fades the cover in, then loads the level. The cover drops a fade asked for while it is still
	/// fading, so such a load starts when that fade ends.
	/// </summary>
	public void LoadScene(string sceneName) {
		pendingScene = sceneName;
		LoadPendingScene();
	}

	public void FadeOut() {
		BelviriaSceneCover.core.FadeOut();
	}

	protected override void Update() {
		base.Update();
		LoadPendingScene();
	}

	private void LoadPendingScene() {
		if(pendingScene == null || BelviriaSceneCover.core.IsFading)
			return;
		string sceneName = pendingScene;
		pendingScene = null;
		BelviriaSceneCover.core.FadeIn(0.1f, () => Application.LoadLevel(sceneName));
	}
}
