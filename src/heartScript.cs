using UnityEngine;

/// <summary>
/// Heart pickup: gives the player one heart and goes straight back to the creator's heart pool.
/// </summary>
public class heartScript : Pickup
{

	public override void PickUp()
	{
		meshRenderer.enabled = false;
		sphereCollider.enabled = false;

		AudioController._.HeartPickup();
		PlayerController._.AddHearths(1);

		Disable();
	}

	/// <summary>
	/// Shows and enables the heart again when it is taken from the pool.
	/// </summary>
	public override void Reset()
	{
		meshRenderer.enabled = true;
		sphereCollider.enabled = true;
	}

	override protected void Disable()
	{
		creator.DeactivateHeart(this.gameObject);
	}
}
