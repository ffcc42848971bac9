/*
 * Holds the name constant used when a powerup is purchased.
 */
using UnityEngine;
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;

namespace Alrenix.Module.Powerup
{
    public static class PowerupEvents
    {
        public const string OnPowerupPurchased = "Powerup";
    }
}
