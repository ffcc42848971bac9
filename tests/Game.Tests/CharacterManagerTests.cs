/*
 * Tests how the character manager loads saved unlocks, prices the next unlock, picks random
 * unlocks and answers character rewards. The constructor resets shared state, creates a progress
 * manager, six character items and a TotalCurrency stat with its stat manager. NewManager then
 * wraps those items in settings and creates the manager. Tests that read loaded flags or costs run
 * one frame first so the manager's start-up code has run. Saved flags use the key
 * "CharacterUnlocked" plus the character ID.
 */
using System.Collections.Generic;
using Alrenix.Framework.Events;
using Alrenix.Framework.Progress;
using Alrenix.Framework.Rewards;
using Alrenix.Framework.Saving;
using Alrenix.Framework.Stats;
using Alrenix.Module.Character;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Shares the "Game" collection so these tests do not run in parallel with the other
    /// engine-based tests.
    /// </summary>
    [Collection("Game")]
    public class CharacterManagerTests
    {
        // Characters 0-5: 0 is the default; categories 0 and 1 are in the unlocking machine, 2 is not; 5 needs a
        // statistic. The first two unlocks come from categories 1 then 0.
        List<CharacterItem> chars = new List<CharacterItem>();
        /// <summary>
        /// Set before the manager is created in the first test, so unlock availability is judged
        /// against 150.
        /// </summary>
        Stat currency;
        /// <summary>
        /// Passed to the manager as its UnlockEvent and subscribed to in the random-unlock test.
        /// </summary>
        string unlockEvent = TestSupport.Unique("Unlock");

        public CharacterManagerTests()
        {
            TestSupport.Fresh();
            TestSupport.Make<ProgressManager>();
            // Item i gets category categories[i]: category 1 holds characters 2, 3 and 5, and
            // category 2 holds only 4.
            int[] categories = { 0, 0, 1, 1, 2, 1 };
            for (int i = 0; i < categories.Length; i++)
            {
                CharacterItem item = ScriptableObject.CreateInstance<CharacterItem>();
                item.ID = i;
                item.CategoryInt = categories[i];
                item.UnlockRequirement = i == 5;
                chars.Add(item);
            }
            currency = StatTests.NewStat("TotalCurrency", StatType.Top, StatValue.StatValueType.Int);
            StatTests.NewStatManager("none", currency);
        }

        CharacterManager NewManager()
        {
            CharacterSettings settings = ScriptableObject.CreateInstance<CharacterSettings>();
            settings.Characters = chars;
            settings.DefaultCharacter = chars[0];
            settings.Categories = new[] { Category(true), Category(true), Category(false) };
            settings.InitialFixedUnlockOrderCount = 2;
            settings.InitialFixedUnlockOrderInt = new[] { 1, 0 };
            // Start price 100 rising by 50. With one non-default character unlocked the cost is
            // 100 + 50 × 1 = 150.
            settings.PriceItem = PriceTests.NewPriceItem("Characters", ("StartPrice", 100), ("IncreasePrice", 50));
            return TestSupport.Make<CharacterManager>(m => { m.CharacterSettings = settings; m.UnlockEvent = unlockEvent; });
        }

        static CharacterSettings.CharacterCategory Category(bool inMachine)
        {
            return new CharacterSettings.CharacterCategory { Characters = new List<CharacterItem>(), IncludeInUnlockingMachine = inMachine };
        }

        [Fact]
        public void SavedUnlocksLoadAndThePriceRisesWithEachNonDefaultUnlock()
        {
            // Saved before the manager exists, so it is loaded as already unlocked.
            SaveManager.Save(true, "CharacterUnlocked2");
            currency.value = 150;
            CharacterManager manager = NewManager();
            Engine.RunFrame();

            // The default character 0 and the saved character 2 are unlocked. The total of 5
            // leaves out the default. The cost counts only character 2, and the currency equals
            // that cost here.
            Assert.Equal(new[] { true, false, true, false, false, false }, manager.CharactersUnlocked);
            Assert.Equal(2, manager.GetUnlockedCount());
            Assert.Equal(5, manager.GetUnlockableTotal(false));
            Assert.Equal(150, manager.CharacterBuyCost);
            Assert.True(SaveManager.Load<bool>("CharacterModule__isCharacterUnlockAvailable"));
            Assert.False(SaveManager.Load<bool>("CharacterModule__allPurchasableCharactersUnlocked"));
        }

        [Fact]
        public void RandomUnlocksFollowTheFixedOrderThenAnyMachineCategory()
        {
            CharacterManager manager = NewManager();
            List<object> heard = new List<object>();
            GameEventManager.Instance.Subscribe(unlockEvent, (s, a) => heard.Add(a.GetArg(0)));

            // The first pick comes from category 1 (2 or 3, since 5 needs a statistic). The second
            // comes from category 0, where only 1 is still locked. The third takes whichever of 2
            // and 3 is left.
            CharacterItem first = manager.UnlockRandomCharacter(-1, false);
            CharacterItem second = manager.UnlockRandomCharacter(-1, false);
            CharacterItem third = manager.UnlockRandomCharacter(-1, false);

            Assert.Equal(1, first.CategoryInt);
            Assert.Same(chars[1], second);
            Assert.Equal(new HashSet<int> { 2, 3 }, new HashSet<int> { first.ID, third.ID });
            // The unlock event's first argument is the unlocked item, raised in unlock order.
            Assert.Equal(new object[] { first, second, third }, heard);
            Assert.True(SaveManager.Load<bool>("CharacterUnlocked" + third.ID));

            // Only 4 (outside the machine) and 5 (needs a statistic) remain, so no pick is made;
            // category 2 counts 0 eligible even with 4 locked.
            Assert.Null(manager.UnlockRandomCharacter(-1, false));
            Assert.False(manager.CharactersUnlocked[5]);
            Assert.False(manager.CharactersUnlocked[4]);
            Assert.Equal(0, manager.GetEligibleUnlocksForCategory(2));
        }

        [Fact]
        public void NothingLeftInTheMachineCategoriesEndsRandomUnlocks()
        {
            CharacterManager manager = NewManager();
            // This leaves character 4 in a category outside the machine and character 5, which
            // needs a statistic.
            foreach (int id in new[] { 1, 2, 3 })
                manager.UnlockSpecific(id);

            // Character 5 needs a statistic, so neither a random unlock nor a category reward can give it.
            Assert.False(manager.CanUnlockRandomCharacter());
            Assert.Equal(0, manager.GetEligibleUnlocksForCategory(1));
            manager.UnlockSpecific(5);
            Assert.False(manager.CanUnlockRandomCharacter());
        }

        [Fact]
        public void IdsFromOneIndexTheFlagsAndThePriceLeavesOutTheDefault()
        {
            // The ID manager hands out IDs from 1, so here they run 1-6 in list order.
            foreach (CharacterItem item in chars)
                item.ID++;
            // With IDs 1-6 the flag array has 7 entries, index 0 unused. The default (ID 1) and
            // the saved ID 3 are unlocked, and the cost again counts only the non-default unlock.
            SaveManager.Save(true, "CharacterUnlocked3");
            CharacterManager manager = NewManager();
            Engine.RunFrame();

            Assert.Equal(new[] { false, true, false, true, false, false, false }, manager.CharactersUnlocked);
            Assert.Equal(2, manager.GetUnlockedCount());
            Assert.Equal(150, manager.CharacterBuyCost);
            // No character has ID 99, so the unlocked count stays 2.
            manager.UnlockSpecific(99);
            Assert.Equal(2, manager.GetUnlockedCount());
        }

        [Fact]
        public void UnlockSpecificNotifiesCountsAndSavesAndIgnoresUnknownIds()
        {
            CharacterManager manager = NewManager();
            object[] heard = null;
            System.EventHandler<GameEventArgs> listener = (s, a) => heard = a.GetArgs();
            GameEventManager.Instance.Subscribe(CharacterEvent.onCharacterProgress, listener);

            manager.UnlockSpecific(99);
            Assert.Null(heard);
            manager.UnlockSpecific(4);
            GameEventManager.Instance.Unsubscribe(CharacterEvent.onCharacterProgress, listener);

            // The progress event carries 2 unlocked (default plus 4) and 6 characters in all.
            Assert.Equal(new object[] { 2, 6 }, heard);
            Assert.True(SaveManager.Load<bool>("CharacterUnlocked4"));
        }

        [Fact]
        public void CharacterRewardsUnlockTheFirstLockedListedOrAnyOfTheirCategory()
        {
            CharacterManager manager = NewManager();
            Reward reward = ScriptableObject.CreateInstance<Reward>();
            reward.isOrdered = true;
            reward.intListValue = new List<int> { 0, 3, 4 };
            CharacterRewardType byId = new CharacterRewardType();

            // The ordered list skips 0, already unlocked as the default, and unlocks 3. The second
            // grant takes 4, after which nothing in the list is locked.
            byId.GrantReward(reward);
            Assert.Equal(new[] { true, false, false, true, false, false }, manager.CharactersUnlocked);
            byId.GrantReward(reward);
            Assert.False(byId.IsRewardAvailable(reward));

            CharacterCategoryRewardType byCategory = new CharacterCategoryRewardType();
            reward.intValue = 0;
            Assert.True(byCategory.IsRewardAvailable(reward));
            // Category 0 still has character 1 locked, so the category reward unlocks it.
            byCategory.GrantReward(reward);
            Assert.True(manager.CharactersUnlocked[1]);
            reward.intValue = 2;
            // Relocking 4 shows that category 2 rewards stay unavailable even with a locked
            // member.
            manager.CharactersUnlocked[4] = false;
            Assert.False(byCategory.IsRewardAvailable(reward));
        }
    }
}
