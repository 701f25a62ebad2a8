/*
 * Drives a status bar made of a title and a shadow TextMesh, reachable from anywhere through a
 * static property.
 */
using UnityEngine;

public class SA_StatusBar : MonoBehaviour {

	public TextMesh title;
	public TextMesh shadow;

	public void SetText(string text) {
		// Both meshes get the same string so the shadow stays aligned with the title.
		title.text = text;
		shadow.text = text;
	}


	public static string text {
		get {
			// Each access searches the scene for the first SA_StatusBar. With none present, get
			// returns an empty string and set does nothing.
			SA_StatusBar Bar = (SA_StatusBar) GameObject.FindObjectOfType(typeof(SA_StatusBar));
			if(Bar == null) {
				return string.Empty;
			}
			
			return  Bar.title.text;
		}
		
		set {
			
			SA_StatusBar Bar = (SA_StatusBar) GameObject.FindObjectOfType(typeof(SA_StatusBar));
			if(Bar == null) {
				return;
			}
			
			
			Bar.SetText(value);
		}
	}



}
