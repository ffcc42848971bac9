/*
 * Base class for reward kinds, found by reflection: every subclass of RewardType in the same
 * assembly is created through Activator.CreateInstance and identified by the string its
 * GetRewardType property returns. A RewardType stored inside a Reward keeps only that string, a
 * spare int, cached flags and enum labels. Static helpers map the string back to a subclass type,
 * its flags or a new instance whose GrantReward does the actual work. Subclasses therefore need a
 * public parameterless constructor, and a duplicate name resolves to whichever subclass the
 * assembly lists first.
 */
using Alrenix.Framework.Events;
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace Alrenix.Framework.Rewards
{
    [Serializable]
    public class RewardType
    {
        [SerializeField]
        private string rewardType;

        public int RewardTypeInt { get { return rewardInt; } set { rewardInt = value; } }
        [SerializeField]
        private int rewardInt;

        public string RewardTypeString { get { return rewardType; } set { rewardType = value; } }

        [SerializeField]
        public TypeFlags flag;

        [SerializeField]
        public string[] enumString;

        /// <summary>
        /// Subclasses override this with their lookup name; the lookups scan only subclasses, so
        /// the base value never matches.
        /// </summary>
        public virtual string GetRewardType { get { return "N/A"; } }

        public virtual TypeFlags Flags { get { return TypeFlags.Null; } }
        public virtual void GrantReward(Reward reward)
        {

        }

        public virtual string[] EnumString { get { return null; } }

        public virtual void SpecialEditor(Reward input)
        {

        }

        public virtual bool IsRewardAvailable(Reward reward)
        {
            return true;
        }


        /// <summary>
        /// Builds a throwaway instance to read its overridden Flags; an unknown name yields
        /// TypeFlags.Null.
        /// </summary>
        public static TypeFlags GetFlags(string typeString)
        {
            var type = GetTypeFromName(typeString);

            if (type != null)
            {
                PropertyInfo prop = type.GetProperty("Flags");
                var instance = Activator.CreateInstance(type);
                return (TypeFlags)prop.GetValue(instance, null);
            }
            else
                return TypeFlags.Null;
        }

        public void SetFlags()
        {
            // Only fills flags that are still Null, so a stored value is never recomputed; enum
            // labels are copied only when ShowAsEnum is set.
            if (flag == TypeFlags.Null)
            {
                var type = GetTypeFromName(RewardTypeString);

                if (type != null)
                {
                    var instance = Activator.CreateInstance(type) as RewardType;
                    flag = instance.Flags;
                    if ((flag & TypeFlags.ShowAsEnum) != 0)
                        enumString = instance.EnumString;
                }
            }
        }

        static string[] rewardTypesCache;

        /// <summary>
        /// The first call scans the assembly and caches the names; later calls return that same
        /// array, in GetTypes order.
        /// </summary>
        public static string[] GetRewardTypes()
        {
            if (rewardTypesCache == null)
            {
                var types = typeof(RewardType).Assembly.GetTypes().Where((type) => type.IsSubclassOf(typeof(RewardType)));

                int count = types.Count();
                string[] typeNames = new string[count];
                int i = 0;
                foreach (var type in types)
                {
                    PropertyInfo prop = type.GetProperty("GetRewardType");
                    var instance = Activator.CreateInstance(type);
                    typeNames[i++] = prop.GetValue(instance, null).ToString();
                }

                rewardTypesCache = typeNames;

                return typeNames;
            }
            else
                return rewardTypesCache;
        }


        /// <summary>
        /// Scans and instantiates every subclass on each call with no cache, and returns the first
        /// whose name matches, or null.
        /// </summary>
        public static Type GetTypeFromName(string name)
        {
            var types = typeof(RewardType).Assembly.GetTypes().Where((type) => type.IsSubclassOf(typeof(RewardType)));

            foreach (var type in types)
            {
                PropertyInfo prop = type.GetProperty("GetRewardType");
                var instance = Activator.CreateInstance(type);
                string typeName = prop.GetValue(instance, null).ToString();

                if (typeName == name)
                    return type;
            }

            return null;
        }

        public static RewardType GetRewardTypeFromName(string name)
        {
            Type type = GetTypeFromName(name);
            return (RewardType)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Each value is a distinct bit so values combine; for example, AllowRanges | ShowAsTime is
        /// 34.
        /// </summary>
        [Flags]
        public enum TypeFlags
        {
            Null = 0,
            UsesSpecialEditor = 1,
            AllowRanges = 2,
            AllowRandom = 4,
            IsBoolean = 8,
            ShowAsEnum = 16,
            ShowAsTime = 32,
            ShowNothing = 64,
        }
    }
}
