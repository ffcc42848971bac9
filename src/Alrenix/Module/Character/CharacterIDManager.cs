using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Alrenix.Module.Character
{
    [CreateAssetMenu(fileName = "CharacterIDManager", menuName = "Alrenix Template/Character ID Manager")]
    public class CharacterIDManager : ScriptableObject
    {
        [System.Serializable]
        public struct CharacterIDPair
        {
            public int ID;
            public CharacterItem Character;
        }
        [Header("Auto-generated - do not edit")]
        public List<CharacterIDPair> Characters;

        private static CharacterIDManager _instance;
        public static CharacterIDManager Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = Resources.FindObjectsOfTypeAll<CharacterIDManager>().FirstOrDefault();
                }

                return _instance;
            }
        }

        public bool CharacterExistsInList(CharacterItem character)
        {
            for(int i = 0; i < Characters.Count; i++)
            {
                if (Characters[i].Character == character)
                    return true;
            }
            return false;
        }
        public int GetFreshID()
        {
            int freshID = 1;// Start at 1, 0 do not use since 0 is used generally when total unambiguousity is not important and when none of character ID exist

            for (int i = 0; i < Characters.Count; ++i)
            {
                if (Characters[i].ID == freshID)
                {
                    freshID += 1;
                    i = -1;
                }
            }
            return freshID;
        }
        public int CheckIDConflict(int id, CharacterItem character)
        {
            int conflictCount = 0;
            int ret = id;
            
            for(int i = 0; i < Characters.Count; i++)
            {
                if (Characters[i].Character == character)
                {
                    if(Characters[i].ID != ret)
                    {
                        Characters.RemoveAt(i);
                        --i;
                        continue;
                    }
                }
            }

            for (int i = 0; i < Characters.Count; i++)
            {
                if (Characters[i].ID == id)
                {
                    ++conflictCount;
                    if (Characters[i].Character != character)
                    {
                        ret = GetFreshID();
                    }
                }
            }

            return ret;
        }
        public int AddCharacter(int id, CharacterItem character)
        {
            CharacterIDPair cid;
            cid.ID = id;
            cid.Character = character;
            Characters.Add(cid);
            return id;
        }
    }
}
