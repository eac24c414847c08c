using UnityEngine;

/// <summary>
/// Throws projectilePrefab the way the player faces. Fire is the bomb button's action; with no
/// item equipped the prefab is null and nothing is thrown.
/// </summary>
public class FireProjectile : MonoBehaviour {

	public GameObject projectilePrefab;
	public Vector2 firePosition = Vector2.zero;
	public Vector2 initialVelocity = new Vector2 (10f, 5f);

	public void Fire () {
		if (projectilePrefab == null) {
			return;
		}
		float facing = Mathf.Sign (transform.localScale.x);
		Vector3 pos = transform.position;
		pos.x += firePosition.x * facing;
		pos.y += firePosition.y;
		GameObject projectile = Instantiate (projectilePrefab, pos, Quaternion.identity);
		Rigidbody2D body = projectile.GetComponent<Rigidbody2D> ();
		if (body) {
			body.velocity = new Vector2 (initialVelocity.x * facing, initialVelocity.y);
		}
	}
}
