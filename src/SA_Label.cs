/*
 * Exposes the text of the TextMesh components under this object as a single property.
 */
using UnityEngine;

public class SA_Label : MonoBehaviour {
	
	public string text
	{
		get{
			// Reading takes the first TextMesh found in the children. When there is none, the
			// result is an empty string.
			if (gameObject==null) return string.Empty;
			TextMesh Text =  gameObject.GetComponentInChildren<TextMesh>();
			
			if(Text != null) {
				return  Text.text;
			} else {
				return string.Empty;
			}
		}
		
		set {
			if (gameObject==null) return;
			// Writing sets the same text on every TextMesh in the children.
			TextMesh[] Labels =  gameObject.GetComponentsInChildren<TextMesh>();
			foreach(TextMesh Label in Labels) {
				if(Label != null) {
					Label.text = value;
				}
			}
		}
	}
}
