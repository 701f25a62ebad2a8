/*
 * Resizes this object so its width equals XMaxSize percent of the screen width, once in Awake and
 * again on every physics step unless calulateStartOnly is set.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour {

	public bool scaleDownOnly;
	public bool calulateStartOnly;

	public float XMaxSize = 10f;

	void Awake() {
		Calculate();
	}



	void FixedUpdate() {
		if(!calulateStartOnly) {
			Calculate();

		}
	}


	public void Calculate() {
		Rect bounds  =  PreviewScreenUtil.getObjectBounds(gameObject);

		// With a 1080-pixel screen and XMaxSize 10, MaxSize is 108. A width of 54 then gives a
		// scale factor of 2.
		float MaxSize = Screen.width / 100f * XMaxSize;

		// With scaleDownOnly set, objects already narrower than the target are left alone and only
		// wider ones shrink.
		if(bounds.width < MaxSize && scaleDownOnly) {
			return;
		}

		float scaleFactor =  MaxSize / bounds.width;

		// Multiplies the current scale on every axis, so the object keeps its proportions.
		transform.localScale = transform.localScale * scaleFactor ;

	}

}
