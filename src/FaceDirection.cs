using UnityEngine;

/// <summary>
/// Turns the player to inputState.direction with the sign of its x scale, and sizes it by
/// yScaleLarge: 1 is normal size, 0.5 shrunk.
/// </summary>
public class FaceDirection : AbstractBehavior {

	public float yScaleLarge = 1f;

	void Update () {
		transform.localScale = new Vector3 ((float)inputState.direction * yScaleLarge, yScaleLarge, 1);
	}
}
