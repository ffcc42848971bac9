/*
 * A ScriptableObject asset that holds only a serialized list of Reward assets.
 */
using Alrenix.Framework.Events;
using System.Collections.Generic;
using UnityEngine;

namespace Alrenix.Framework.Rewards
{
    public class RewardManager : ScriptableObject
    {
        public List<Reward> Rewards;
    }
}
