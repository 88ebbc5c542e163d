/*
 * The whole configuration as one serializable record, written by Save and read back by Load: the
 * three object lists, the states and elements, the gold word, the object type shown and whether a
 * cache was imported.
 */
using System;
using System.Collections.Generic;

namespace BriveRa
{
    [Serializable]
    public class SaveData
    {
        public List<RpgObject> Weapons;

        public List<RpgObject> Armors;

        public List<RpgObject> Items;

        public List<StateElement> States;

        public List<StateElement> Elements;

        public string GoldWord;

        public int TypeIndex;

        public bool CacheImported;

        public SaveData(List<RpgObject> weapons, List<RpgObject> armors, List<RpgObject> items,
            List<StateElement> states, List<StateElement> elements, string goldWord, int typeIndex,
            bool cacheImported)
        {
            Weapons = weapons;
            Armors = armors;
            Items = items;
            States = states;
            Elements = elements;
            GoldWord = goldWord;
            TypeIndex = typeIndex;
            CacheImported = cacheImported;
        }
    }
}
