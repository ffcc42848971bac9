/*
 * A Unity component for one powerup: SetData stores its data, id and tier, GetValue reads the
 * value for that tier, Activate sends the pickup event and plays a sound, and Disable clears the
 * manager's active flag, sends the expiry event and destroys the object.
 */
using UnityEngine;
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;

namespace Alrenix.Module.Powerup
{
    public class Powerup : MonoBehaviour
    {
        protected PowerupData powerupData;
        protected int powerupId;
        protected int tier;

        /// <summary>
        /// Call this before GetValue, Activate or Disable, since they all read powerupData.
        /// </summary>
        public void SetData(PowerupData powerupData, int powerupId, int tier)
        {
            this.powerupData = powerupData;
            this.powerupId = powerupId;
            this.tier = tier;
        }

        public virtual float GetValue()
        {
            Debug.Log("Tier:"+tier+ " tiers:" + powerupData.tiers.Length);
            // Tier is 1-based: tier 1 reads tiers[0], tier 3 reads tiers[2]; a tier of 0 or one
            // above tiers.Length throws.
            return powerupData.tiers[tier - 1].value;
        }

        public virtual void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        public virtual void Activate()
        {
            GameEventManager.Instance.Notify(powerupData.pickupEvent, new GameEventArgs(this, -1));
            AudioController._.PowerupPickup();
        }

        public virtual void Disable() 
        {
            Debug.Log("Powerup no longer active, Disable!");
            Singleton<PowerupManager>.Instance.powerupActive = false;
            GameEventManager.Instance.Notify(powerupData.expireEvent, new GameEventArgs(this, -1));
            Destroy(gameObject);
        }
    }
}
