/*
 * Handles a coin pickup. It hides the coin, plays a sound and its particles, adds one to the
 * TotalCurrency stat (first setting it to 0 if undefined) and raises UpdateCurrency. Four seconds
 * later the coin is handed back to its creator through DeactivateCurrency, and Reset makes it
 * visible and collectable again.
 */
using UnityEngine;
using Alrenix.Framework.Events;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;

public class CurrencyScript : Pickup
{

	/// <summary>
	/// CoinTrailPowerup writes maxParticles on element 0, so trail coins need at least one entry.
	/// </summary>
	public ParticleSystem[] particles;

	public override void PickUp()
	{
		meshRenderer.enabled = false;
		sphereCollider.enabled = false;

		float maxDuration = 0;

		AudioController._.CurrencyPickup();

		StatValue statVal = Singleton<StatManager>.Instance.GetStatValue("TotalCurrency");
		if (statVal.type == StatValue.StatValueType.Undefined)
		{
			statVal.SetValue(0);
		}

		statVal.SetValue(statVal.GetValue<int>() + 1);
        SingletonClass<GameEventManager>.Instance.Notify("UpdateCurrency", new GameEventArgs(1));
        

        foreach (var par in particles)
		{
			par.Play();
			if (par.duration > maxDuration)
			{
				maxDuration = par.duration;
			}
		}

		// Always four seconds, whatever the particle durations; Invoke calls Disable by name.
		Invoke("Disable", 4f );
	}

	public override void Reset()
	{
		meshRenderer.enabled = true;
		sphereCollider.enabled = true;
	}

	override protected void Disable()
	{
		creator.DeactivateCurrency(this.gameObject);
	}
}
