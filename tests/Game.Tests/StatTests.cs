/*
 * Tests how Stat accumulates values, StatManager persistence, and StatValue's tagged arithmetic.
 * Stats are built by writing their private fields through reflection and fed through OnEvent with
 * a value and an optional RewardCode or ResetCode. OnEvent marks the progress manager dirty, so
 * the constructor clears state and then makes a ProgressManager. StatManager takes its stats from
 * a StatsData asset, passes 'Reward' plus name events to Total stats, saves when destroyed and
 * loads saved values when made. Event and stat names are made unique so stats from other tests
 * can't hear them.
 */
using System;
using Alrenix.Framework.Events;
using Alrenix.Framework.Progress;
using Alrenix.Framework.Stats;
using UnityEngine;
using UnityStandIn;
using Xunit;
using VT = Alrenix.Framework.Stats.StatValue.StatValueType;

namespace Game.Tests
{
    [Collection("Game")]
    public class StatTests
    {
        public StatTests()
        {
            // Stat.OnEvent marks the progress manager dirty, so one must exist.
            TestSupport.Fresh();
            TestSupport.Make<ProgressManager>();
        }

        /// <summary>
        /// statEvent gets a unique name so a test's events reach only its own stat. value is tagged
        /// with the same type because StatValue arithmetic needs matching tags.
        /// </summary>
        internal static Stat NewStat(string name, StatType type, VT valueType, StatResetPeriod period = StatResetPeriod.Never)
        {
            Stat stat = new Stat();
            TestSupport.Set(stat, "statName", name);
            TestSupport.Set(stat, "statEvent", TestSupport.Unique(name));
            TestSupport.Set(stat, "statType", type);
            TestSupport.Set(stat, "statResetPeriod", period);
            stat.variableType = valueType;
            stat.value.SetType(valueType);
            return stat;
        }

        /// <summary>
        /// The manager is made with its StatsData already set, so its stats are in place before it
        /// starts.
        /// </summary>
        internal static StatManager NewStatManager(string outOfCurrencyEvent, params Stat[] stats)
        {
            StatsData data = ScriptableObject.CreateInstance<StatsData>();
            TestSupport.Set(data, "stats", stats);
            data.OutOfCurrencyEvent = outOfCurrencyEvent;
            return TestSupport.Make<StatManager>(m => TestSupport.Set(m, "statsData", data));
        }

        /// <summary>
        /// Calls OnEvent directly with a null sender; the args are the value, then an optional
        /// code.
        /// </summary>
        static void Send(Stat stat, params object[] args)
        {
            stat.OnEvent(null, new GameEventArgs(args));
        }

        [Fact]
        public void CurrentAddsResetCodeZeroesAndRewardCodeIsSkipped()
        {
            Stat stat = NewStat("Coins", StatType.Current, VT.Int);
            int updates = 0;
            GameEventManager.Instance.Subscribe(stat.GetStatUpdateEvent(), (s, a) => updates++);

            Send(stat, 5);
            Send(stat, 3);
            // A Current stat adds each plain value: 5 + 3 = 8.
            Assert.Equal(8, stat.value.GetValue<int>());
            Send(stat, 4, Stat.RewardCode);
            // A RewardCode value is ignored by Current, and ResetCode zeroes the stat whatever
            // value it carries.
            Assert.Equal(8, stat.value.GetValue<int>());
            Send(stat, 9, Stat.ResetCode);
            Assert.Equal(0, stat.value.GetValue<int>());
            Send(stat, 2);
            Assert.Equal(2, stat.value.GetValue<int>());
            // Each of the five sends fires the update event, the skipped reward included.
            Assert.Equal(5, updates);
        }

        [Fact]
        public void TotalAppliesRewardAndResetCodedValues()
        {
            Stat stat = NewStat("Total", StatType.Total, VT.Int);

            Send(stat, 10);
            Send(stat, -4, Stat.RewardCode);
            Send(stat, 1, Stat.ResetCode);

            // A Total stat applies all three values, 10 - 4 + 1 = 7; the codes neither skip nor
            // zero here.
            Assert.Equal(7, stat.value.GetValue<int>());
        }

        [Fact]
        public void TopKeepsTheHighest()
        {
            Stat stat = NewStat("Best", StatType.Top, VT.Int);

            Send(stat, 12);
            Send(stat, 7);

            Assert.Equal(12, stat.value.GetValue<int>());
        }

        [Fact]
        public void AverageKeepsARunningMeanOfFloatSamples()
        {
            Stat stat = NewStat("Avg", StatType.Average, VT.Float);

            Send(stat, 2f);
            Send(stat, 4f);
            Send(stat, 9f);

            Assert.Equal(5f, stat.value.GetValue<float>(), 4);
            // The mean of 2, 4 and 9 is 15 / 3 = 5. GetStatAVG holds the sample count, 3, which
            // the reload test also shows with 2.
            Assert.Equal(3, stat.GetStatAVG().GetValue<int>());
        }

        [Fact]
        public void AverageTopAveragesTenSamplesAndANewOneReplacesTheFirstItBeats()
        {
            Stat stat = NewStat("AvgTop", StatType.AverageTop, VT.Float);
            for (int i = 1; i <= 10; i++)
                Send(stat, (float)i);
            // Ten samples of 1 to 10 average 5.5 and fill the list.
            Assert.Equal(5.5f, stat.value.GetValue<float>(), 4);

            Send(stat, 5f);

            Assert.Equal(10, stat.GetStatValues().Count);
            Assert.Equal(5f, stat.GetStatValues()[0].GetValue<float>());
            // The new 5 beats the first entry, 1, and takes its slot: (55 - 1 + 5) / 10 = 5.9,
            // still with ten entries.
            Assert.Equal(5.9f, stat.value.GetValue<float>(), 4);
        }

        [Fact]
        public void DailyStatExpiresOnAnotherDayOfTheYearOnly()
        {
            Stat stat = NewStat("Daily", StatType.AverageTop, VT.Float, StatResetPeriod.Daily);
            Send(stat, 3f);

            Assert.False(stat.IsExpired());
            // Sending a value stamps the stat with today's date.
            Assert.Equal(DateTime.Now.Date, stat.GetStatDate().Date);

            DateTime now = DateTime.Now;
            // The same day of the year four years back does not count as expired.
            stat.SetStatDate(new DateTime(now.Year - 4, 1, 1).AddDays(now.DayOfYear - 1));
            Assert.False(stat.IsExpired());

            stat.SetStatDate(now.AddDays(-1));
            // Yesterday's date expires the stat, and the expiry check itself clears it: the list
            // empties, the value is 0, and a second check reports false.
            Assert.True(stat.IsExpired());
            Assert.Empty(stat.GetStatValues());
            Assert.Equal(0, stat.value.GetValue<int>());
            Assert.False(stat.IsExpired());
        }

        [Fact]
        public void ManagerSpendsOnlyWhatTheStatHoldsAndForwardsRewards()
        {
            string outOfCurrency = TestSupport.Unique("OutOfCurrency");
            string name = TestSupport.Unique("Coins"), bestName = TestSupport.Unique("Best");
            Stat coins = NewStat(name, StatType.Total, VT.Int);
            Stat best = NewStat(bestName, StatType.Top, VT.Int);
            NewStatManager(outOfCurrency, coins, best);
            int outOfCurrencyCount = 0;
            GameEventManager.Instance.Subscribe(outOfCurrency, (s, a) => outOfCurrencyCount++);

            // A reward event raises the Total stat coins to 100, while the Top stat best stays 0.
            GameEventManager.Instance.Notify("Reward" + name, new GameEventArgs(100));
            GameEventManager.Instance.Notify("Reward" + bestName, new GameEventArgs(100));
            Assert.True(coins.TrySpendCurrency(30));
            // Spending 30 leaves 70. Asking for 71 fails, leaves 70 and fires the out-of-currency
            // event once.
            Assert.False(coins.TrySpendCurrency(71));

            Assert.Equal(70, StatManager.Instance.GetStatValue(name).GetValue<int>());
            Assert.Equal(1, outOfCurrencyCount);
            Assert.Equal(0, best.value.GetValue<int>());
        }

        [Fact]
        public void ReloadedStatsHandleEachEventOnceAndACurrentStatPaysWhatItSpends()
        {
            Stat wallet = NewStat(TestSupport.Unique("Wallet"), StatType.Current, VT.Int);
            StatManager manager = NewStatManager("none", wallet);
            // Loading again must not subscribe the stat twice: one event of 50 gives 50, not 100.
            manager.LoadAllStats();

            GameEventManager.Instance.Notify(wallet.GetStatEvent(), new GameEventArgs(50));
            Assert.Equal(50, wallet.value.GetValue<int>());
            // Spending from a Current stat lowers it by the amount: 50 - 30 = 20.
            Assert.True(wallet.TrySpendCurrency(30));
            Assert.Equal(20, wallet.value.GetValue<int>());
        }

        [Fact]
        public void ManagerSavesOnDestroyAndLoadsTypedValues()
        {
            string name = TestSupport.Unique("Coins");
            Stat coins = NewStat(name, StatType.Total, VT.Int);
            Stat top = NewStat("AvgTop", StatType.AverageTop, VT.Float);
            Stat avg = NewStat("Avg", StatType.Average, VT.Float, StatResetPeriod.Daily);
            NewStatManager("none", coins, top, avg);
            Send(coins, 42);
            Send(top, 2f);
            Send(top, 4f);
            Send(avg, 1.5f);
            Send(avg, 2.5f);

            // The reset destroys the first manager, which saves its stats. The second manager then
            // loads them by stat name.
            Engine.Reset();
            TestSupport.Make<ProgressManager>();
            Stat coins2 = NewStat(name, StatType.Total, VT.Int);
            Stat top2 = NewStat("AvgTop", StatType.AverageTop, VT.Float);
            Stat avg2 = NewStat("Avg", StatType.Average, VT.Float, StatResetPeriod.Daily);
            Stat fresh = NewStat("Fresh", StatType.Average, VT.Float);
            NewStatManager("none", coins2, top2, avg2, fresh);

            Assert.Equal(42, coins2.value.GetValue<int>());
            // The AverageTop stat reloads both samples and their mean, (2 + 4) / 2 = 3. The daily
            // Average reloads mean 2, count 2 and today's date.
            Assert.Equal(3f, top2.value.GetValue<float>());
            Assert.Equal(new[] { 2f, 4f }, top2.GetStatValues().ConvertAll(v => v.GetValue<float>()));
            Assert.Equal(2f, avg2.value.GetValue<float>());
            Assert.Equal(2, avg2.GetStatAVG().GetValue<int>());
            Assert.Equal(DateTime.Now.Date, avg2.GetStatDate().Date);
            // A stat with nothing saved keeps its declared Float tag.
            Assert.Equal(VT.Float, fresh.value.type);

            StatManager.DeleteStat(coins2);
            StatManager.DeleteStat(top2);
            // Saved keys are the stat name plus 'Value' or 'Values'. After DeleteStat the int
            // loads as 0 and the array as null.
            Assert.Equal(0, StatValue.Load<int>(name + "Value").GetValue<int>());
            Assert.Null(StatValue.LoadArray<object>("AvgTopValues"));
        }
    }

    [Collection("Game")]
    public class StatValueTests
    {
        [Fact]
        public void ArithmeticNeedsMatchingTagsAndPlusTreatsUndefinedAsNothing()
        {
            StatValue undefined = new StatValue(null);

            // Int with int works, and 7 / 2 is integer division, giving 3. Mixing int and float
            // tags gives Undefined rather than converting.
            Assert.Equal(7, (new StatValue(3) + 4).GetValue<int>());
            Assert.Equal(3, (new StatValue(7) / 2).GetValue<int>());
            Assert.Equal(VT.Undefined, (new StatValue(3) + 1f).type);
            Assert.Equal(VT.Undefined, (new StatValue(3) - 1f).type);
            // Undefined on the left of + counts as nothing, so the result is 4, but 4 - undefined
            // is Undefined.
            Assert.Equal(4, (undefined + 4).GetValue<int>());
            Assert.Equal(VT.Undefined, (new StatValue(4) - undefined).type);
            // Integer division by zero throws rather than yielding Undefined.
            Assert.Throws<DivideByZeroException>(() => new StatValue(1) / 0);
        }

        [Fact]
        public void ComparisonsNeedMatchingTagsAndUndefinedIsIntZero()
        {
            StatValue undefined = new StatValue(null);

            Assert.True(new StatValue(3) > 2);
            Assert.True(new StatValue(1.5f) < 2f);
            // Comparisons across int and float tags are false either way, and 2 == 2f is false.
            // Undefined compares as the int 0.
            Assert.False(new StatValue(3) > 2f);
            Assert.False(new StatValue(3) < 4f);
            Assert.False(new StatValue(2) == new StatValue(2f));
            Assert.True(undefined == 0);
            Assert.True(undefined > -1);
        }

        [Fact]
        public void OtherIntegerTypesAreKeptAsIntsThatAddCompareAndPrint()
        {
            StatValue fromLong = new StatValue(5L);
            StatValue fromShort = new StatValue(0);
            fromShort.SetValue((short)2);

            // The long and the short are held with the Int tag, so they add to ints, compare with
            // them and print as integers.
            Assert.Equal(8, (fromLong + 3).GetValue<int>());
            Assert.True(fromShort < 3);
            Assert.Equal("5", fromLong.ToString(null));
        }

        [Fact]
        public void TagsConversionsAndReset()
        {
            StatValue value = new StatValue(3.9f);

            // GetValue<int> on 3.9f gives 3, truncating rather than rounding, while an int reads
            // back as a float unchanged.
            Assert.Equal(3, value.GetValue<int>());
            Assert.Equal(5f, new StatValue(5).GetValue<float>());
            Assert.Equal("3.90", value.ToString("N2"));
            // An undefined value prints as 'Null'.
            Assert.Equal("Null", new StatValue(null).ToString(null));

            value.ResetValue();
            Assert.Equal(VT.Undefined, value.type);
            Assert.Equal(0, value.GetValue<int>());
            // A string value cannot be read as an int.
            Assert.Throws<InvalidCastException>(() => new StatValue("a").GetValue<int>());
        }
    }
}
