/*
 * Keeps a single object alive across scene loads and exposes it through core. When Escape is
 * released, which is the Android back key in Unity, it asks for confirmation before quitting.
 */
using UnityEngine;
using UnionAssets.FLE;

public class RootController : BelviriaMonoBehaviour {

	public static RootController core;
	
	void Awake ()
	{
		core = this;
		DontDestroyOnLoad (gameObject);
	}
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
		
	// Update is called once per frame
	protected override void Update () {
		base.Update();
		
		if (Input.GetKeyUp(KeyCode.Escape)) {
			ShowDialogBeforeExit();
		}
	}
	
	private void ShowDialogBeforeExit() {
		AndroidDialog dialog = AndroidDialog.Create("Konfirmasi", "Keluar dari Game?"); 
		dialog.addEventListener("complete", OnDialogClose);
	}
	
	/// <summary>
	/// Removes its listener so that each dialog reports only once. Only YES quits; NO just logs.
	/// </summary>
	private void OnDialogClose(CEvent e) {
		(e.dispatcher as AndroidDialog).removeEventListener("complete", OnDialogClose); 
		
		switch((AndroidDialogResult)(int)e.data) {
			case AndroidDialogResult.YES:
				Debug.Log("Yes button pressed");
				Application.Quit();
				break;
			case AndroidDialogResult.NO:
				Debug.Log("No button pressed");
			break;
		} 
	}
}
