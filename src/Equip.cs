/*
 * Tracks the equipped item index and mirrors it into the animator's "EquippedItem" parameter.
 * Update shows the bomb button for item 1 and hides it for item 0.
 */
using UnityEngine;

public class Equip : AbstractBehavior {
	
	public int _currentItem;

	public int currentItem
	{
		get
		{
			return _currentItem;
		}
		set
		{
			_currentItem = value;
			// Assigning through the property keeps the animator in sync. Writing _currentItem
			// directly skips this step.
			animator.SetInteger ("EquippedItem", _currentItem);
		}
	}

	Animator animator;
	public bool hitWithBomb;
	FireProjectile fireProjectile;

	public GameObject bombButton;

	protected override void Awake () {
		base.Awake ();
		animator = GetComponent <Animator> ();
		fireProjectile = GetComponent<FireProjectile>();
		bombButton.SetActive(false);
		hitWithBomb = false;
	}

	// Update is called once per frame
	void Update () {
		// A bomb hit drops the projectile prefab and resets the item to 0. Later in the same
		// frame, the item-0 branch clears hitWithBomb again.
		if (hitWithBomb == true)
		{
			fireProjectile.projectilePrefab = null;
			_currentItem = 0;
			animator.SetInteger ("EquippedItem", 0);
		}

		if (_currentItem == 1)
		{
			bombButton.SetActive(true);
		}

		else if (_currentItem == 0)
		{
			bombButton.SetActive(false);
			hitWithBomb = false;
		}
	}
}
