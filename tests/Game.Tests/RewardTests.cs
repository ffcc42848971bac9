/*
 * Tests Reward value rules, type lookup and granting. NewReward builds a Reward and has its
 * rewardType resolve flags from the type string; those flags decide whether ranges apply and how
 * the value prints. Ranged values are drawn between min and max and, when roundTo is set, land on
 * its multiples, while fixed rewards return intValue. Granting notifies 'RewardTotal' plus the
 * type name, and the test subscribes around that call only.
 */
using System;
using System.Collections.Generic;
using Alrenix.Framework.Events;
using Alrenix.Framework.Inventory.Currency;
using Alrenix.Framework.Progress;
using Alrenix.Framework.Rewards;
using Alrenix.Module.Character;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class RewardTests
    {
        static Reward NewReward(string type, bool isFixed, int intValue = 0, int min = 0, int max = 0, int roundTo = 0)
        {
            // SetFlags runs after the type string is set, since the flags are looked up from that
            // name.
            Reward reward = ScriptableObject.CreateInstance<Reward>();
            reward.rewardType.RewardTypeString = type;
            reward.rewardType.SetFlags();
            reward.isFixed = isFixed;
            reward.intValue = intValue;
            reward.minValue = min;
            reward.maxValue = max;
            reward.roundTo = roundTo;
            return reward;
        }

        [Fact]
        public void RangedValuesStayOnRoundedStepsInsideTheRange()
        {
            // A fixed seed keeps the 200 draws repeatable.
            UnityEngine.Random.InitState(1);
            Reward rounded = NewReward("Currency", false, 0, 120, 300, 50);
            Reward plain = NewReward("Currency", false, 0, 10, 13);
            HashSet<int> roundedSeen = new HashSet<int>(), plainSeen = new HashSet<int>();

            for (int i = 0; i < 200; i++)
            {
                roundedSeen.Add(rounded.GetValue());
                plainSeen.Add(plain.GetValue());
            }

            // With roundTo 50, the range 120..300 yields only 150, 200 and 250, and the plain
            // range 10..13 yields 10 to 12. Neither upper bound, 300 or 13, is among the expected
            // values.
            Assert.Equal(new HashSet<int> { 150, 200, 250 }, roundedSeen);
            Assert.Equal(new HashSet<int> { 10, 11, 12 }, plainSeen);
            // A fixed reward ignores its range: 40, though min is 100.
            Assert.Equal(40, NewReward("Currency", true, 40, 100, 300, 50).GetValue());
        }

        [Fact]
        public void ValueStringFollowsTheTypeFlags()
        {
            Reward category = NewReward("CharacterCategory", true, 1);
            category.rewardType.enumString = new[] { "Common", "Rare" };

            // Both ends print as steps of 50: 175 shows as 150 and 310 as 300.
            Assert.Equal("150-300", NewReward("Currency", false, 0, 175, 310, 50).GetValueString());
            Assert.Equal("40", NewReward("Currency", true, 40, 100, 300, 50).GetValueString());
            // The Character type shows no value, so the string is empty.
            Assert.Equal("", NewReward("Character", false).GetValueString());
            // A category prints the enum entry at index intValue, 1.
            Assert.Equal("Rare", category.GetValueString());
            // Currency's flags are AllowRanges alone.
            Assert.Equal(RewardType.TypeFlags.AllowRanges, NewReward("Currency", true).rewardType.flag);
        }

        [Fact]
        public void TypesAreFoundByTheirReportedName()
        {
            // The first set is the reported names; the three type names must all be among them.
            Assert.Subset(new HashSet<string>(Reward.GetRewardTypeStrings()), new HashSet<string> { "Currency", "Character", "CharacterCategory" });
            Assert.Equal(typeof(CurrencyRewardType), RewardType.GetTypeFromName("Currency"));
            Assert.IsType<CharacterRewardType>(RewardType.GetRewardTypeFromName("Character"));
            // An unknown name gives a null type and Null flags rather than throwing, though
            // granting such a reward does throw.
            Assert.Null(RewardType.GetTypeFromName("Gems"));
            Assert.Equal(RewardType.TypeFlags.Null, RewardType.GetFlags("Gems"));
        }

        [Fact]
        public void GrantingNotifiesTheTotalWithTheRewardCodeAndAnUnknownTypeThrows()
        {
            // Stats subscribed by other tests may hear the grant, and they mark progress dirty.
            TestSupport.Fresh();
            TestSupport.Make<ProgressManager>();
            Reward reward = NewReward("Currency", false, 25, 100, 300);
            object[] heard = null;
            EventHandler<GameEventArgs> listener = (s, a) => heard = a.GetArgs();
            GameEventManager.Instance.Subscribe("RewardTotalCurrency", listener);

            reward.GrantReward();
            GameEventManager.Instance.Unsubscribe("RewardTotalCurrency", listener);

            // The first argument is 25, the intValue, not a draw from 100..300, followed by a
            // fixed code.
            Assert.Equal(new object[] { 25, 492876847 }, heard);
            // GrantReward records the reward as LastReward.
            Assert.Same(reward, Reward.LastReward);
            Assert.ThrowsAny<ArgumentException>(() => NewReward("Gems", true, 1).GrantReward());
        }
    }
}
