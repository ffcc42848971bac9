/*
 * Tests the two singleton bases. The component Singleton claims the first instance during Awake
 * and lets later copies remove themselves. The plain SingletonClass is created on the first access
 * to Instance and kept. SingletonProbe records whether Instance already pointed at it inside
 * AwakeSingleton.
 */
using Alrenix.Framework.Utility;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    public class SingletonProbe : Singleton<SingletonProbe>
    {
        public bool sawItselfInAwake;

        protected override void AwakeSingleton()
        {
            // This is true only if Instance was already set to this object when AwakeSingleton
            // ran.
            sawItselfInAwake = Instance == this;
        }
    }

    public class PlainProbe : SingletonClass<PlainProbe>
    {
    }

    [Collection("Game")]
    public class SingletonTests
    {
        [Fact]
        public void FirstInstanceRegistersInAwakeAndALaterCopyDestroysItself()
        {
            Engine.Reset();
            SingletonProbe first = new GameObject("First").AddComponent<SingletonProbe>();
            SingletonProbe copy = new GameObject("Copy").AddComponent<SingletonProbe>();
            Engine.RunFrame();

            Assert.True(first.sawItselfInAwake);
            Assert.False(copy.sawItselfInAwake);
            Assert.Same(first, SingletonProbe.Instance);
            // Unity's == null reads true for the destroyed copy component, yet its GameObject is
            // still found.
            Assert.True(copy == null);
            Assert.NotNull(GameObject.Find("Copy"));
        }

        [Fact]
        public void DestroyedInstanceReadsAsNullAndANewcomerTakesOver()
        {
            Engine.Reset();
            SingletonProbe first = new GameObject("First").AddComponent<SingletonProbe>();
            Object.Destroy(first.gameObject);
            Engine.RunFrame();

            // After the frame the destroyed instance reads as null, so a newcomer can register in
            // its own Awake.
            Assert.Null(SingletonProbe.Instance);
            Assert.False(SingletonProbe.InstanceExists());
            SingletonProbe next = new GameObject("Next").AddComponent<SingletonProbe>();
            Assert.True(next.sawItselfInAwake);
            Assert.Same(next, SingletonProbe.Instance);
        }

        [Fact]
        public void PlainSingletonIsMadeOnFirstUseAndKept()
        {
            // This needs no earlier test to have read PlainProbe.Instance, since the instance is
            // kept once made.
            Assert.False(PlainProbe.InstanceExists());
            PlainProbe instance = PlainProbe.Instance;

            Assert.True(PlainProbe.InstanceExists());
            Assert.Same(instance, PlainProbe.Instance);
        }
    }
}
