/*
 * Checks price lookups. A PriceItem maps ids to prices within one named collection. PriceManager
 * searches the items of the Price components made, either within one named collection or across
 * all of them. Missing ids and collections give 0 rather than an error.
 */
using Alrenix.Framework.Inventory.Price;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class PriceTests
    {
        /// <summary>
        /// Builds a PriceItem in memory, keeping duplicate ids in the order given. It is internal
        /// so other test classes can reuse it.
        /// </summary>
        internal static PriceItem NewPriceItem(string collection, params (string id, int price)[] prices)
        {
            PriceItem item = ScriptableObject.CreateInstance<PriceItem>();
            item.CollectionName = collection;
            item.PriceCollection = new PriceObject[prices.Length];
            for (int i = 0; i < prices.Length; i++)
                item.PriceCollection[i] = new PriceObject { id = prices[i].id, price = prices[i].price };
            return item;
        }

        [Fact]
        public void ItemGivesTheFirstMatchAndZeroForAnUnknownId()
        {
            PriceItem item = NewPriceItem("Shop", ("A", 10), ("A", 20), ("B", 5));

            // The first match wins, so the result is 10 rather than the later 20; an unknown id
            // gives 0.
            Assert.Equal(10, item.GetPrice("A"));
            Assert.Equal(0, item.GetPrice("C"));
        }

        [Fact]
        public void ManagerSearchesTheNamedCollectionOrAllInRegistrationOrder()
        {
            TestSupport.Fresh();
            string id = TestSupport.Unique("Item");
            string first = TestSupport.Unique("First");
            string second = TestSupport.Unique("Second");
            TestSupport.Make<Price>(p => p.priceItem = NewPriceItem(first, (id, 100)));
            TestSupport.Make<Price>(p => p.priceItem = NewPriceItem(second, (id, 250), ("Only", 3)));

            // Without a collection name the Price made first answers with 100. Naming the second
            // collection gives 250, and an unknown collection or id gives 0.
            Assert.Equal(100, PriceManager.GetPrice(id));
            Assert.Equal(250, PriceManager.GetPrice(id, second));
            Assert.Equal(0, PriceManager.GetPrice(id, "NoSuchCollection"));
            Assert.Equal(0, PriceManager.GetPrice(TestSupport.Unique("Missing")));
        }

        [Fact]
        public void APriceWithNoItemSetLeavesLookupsWorking()
        {
            TestSupport.Fresh();
            string id = TestSupport.Unique("Item");
            // A Price with no priceItem is registered first, and lookups still reach the next
            // one's 7.
            TestSupport.Make<Price>();
            TestSupport.Make<Price>(p => p.priceItem = NewPriceItem(TestSupport.Unique("Shop"), (id, 7)));

            Assert.Equal(7, PriceManager.GetPrice(id));
        }
    }
}
