using UnityEngine;

/// <summary>
/// An air jet. Its trigger collider marks the rings inside it; Shoot pushes those rings up by
/// windPower and sideways by up to xMaxPower.
/// </summary>
public class WindSource : MonoBehaviour {

	public float windPower = 5f;
	public float xMaxPower = 1f;

	public void Shoot() {
		GimbotController.core.WindShoot(this, windPower);
	}
}
