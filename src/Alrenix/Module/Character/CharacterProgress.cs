/*
 * Progress entry that reports unlocked characters over the total, with the default character
 * counted on both sides. OnStart reads from CharacterSettings whether the entry is enabled and
 * what its sort priority is. The entry name is also available statically through GetProgressName.
 */
using Alrenix.Framework.Progress;
using Alrenix.Framework.Utility;

namespace Alrenix.Module.Character
{
    public class CharacterProgress : ProgressItem
    {
        public override string GetName
        {
            get
            {
                return GetProgressName();
            }
        }

        public static string GetProgressName()
        {
            return "Character";
        }

        protected override void OnStart()
        {
            Enabled = Singleton<CharacterManager>.Instance.CharacterSettings.IncludeInProgress;
            SortPriority = Singleton<CharacterManager>.Instance.CharacterSettings.ProgressSortPriority;
        }
        
        protected override ProgressFraction GetProgress()
        {
            int unlocked = Singleton<CharacterManager>.Instance.GetUnlockedCount();
            int total = Singleton<CharacterManager>.Instance.GetUnlockableTotal();

            // With 3 of 10 characters unlocked, this gives the fraction 3/10.
            return new ProgressFraction(unlocked, total);
        }
    }
}
