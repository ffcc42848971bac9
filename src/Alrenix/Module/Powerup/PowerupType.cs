/*
 * Lists the powerup kinds, Pickup and Spawn_Frequency.
 */
using UnityEngine;
using Alrenix.Framework.Inventory;
using Alrenix.Framework.Inventory.Price;

namespace Alrenix.Module.Powerup
{
    public enum PowerupType
    {
        Pickup,
        Spawn_Frequency
    }

}
