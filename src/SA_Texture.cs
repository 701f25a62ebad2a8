/*
 * Gives this renderer a material copy of its own and exposes that copy's main texture.
 */
using UnityEngine;

public class SA_Texture : MonoBehaviour {

	void Awake() {
	
		// Later texture changes go to this copy rather than the material it was copied from.
		GetComponent<Renderer>().material = new Material(GetComponent<Renderer>().material);
	}


	public Texture texture {
		
		set {
			GetComponent<Renderer>().material.mainTexture = value;
		}
		
		get {
			return GetComponent<Renderer>().material.mainTexture;
		
		}
		
	}

}
