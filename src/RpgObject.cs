/*
 * Defines serializable records for game objects. RpgObject holds a name and id, requirement and
 * extraction lists, three prices, an enchant flag, stats, and state and element lists. Stats holds
 * eight integer stats. StateElement pairs a name and id with a value. The constructors set every
 * list and the Stats to new, empty instances, so fresh objects start with no null members.
 */
using System;
using System.Collections.Generic;

namespace BriveRa
{
    /// <summary>
    /// Marks the types for runtime serialization. Each class below carries the attribute, because
    /// Stats is a field of RpgObject.
    /// </summary>
    [Serializable]
    public class RpgObject
    {
        public string Name;

        public int Id;

        public List<int[]> WeaponReq;

        public List<int[]> ArmorReq;

        public List<int[]> ItemReq;

        public List<int[]> WeaponExtract;

        public List<int[]> ArmorExtract;

        public List<int[]> ItemExtract;

        public decimal ForgePrice;

        public decimal ExtractPrice;

        public decimal EnchantPrice;

        public bool NoEnchant;

        public Stats Stats;

        public List<int[]> States;

        public List<int[]> Elements;

        /// <summary>
        /// Delegates to the two-argument constructor, so both paths set up the lists and Stats the
        /// same way.
        /// </summary>
        public RpgObject() : this("", 0)
        {

        }

        public RpgObject(string name, int id)
        {
            this.Name = name;
            this.Id = id;

            WeaponReq = new List<int[]>();
            ArmorReq = new List<int[]>();
            ItemReq = new List<int[]>();
            WeaponExtract = new List<int[]>();
            ArmorExtract = new List<int[]>();
            ItemExtract = new List<int[]>();

            this.ForgePrice = new decimal(0);
            this.ExtractPrice = new decimal(0);
            this.EnchantPrice = new decimal(0);

            this.NoEnchant = false;
            this.Stats = new Stats();

            this.States = new List<int[]>();
            this.Elements = new List<int[]>();


        }
    }

    [Serializable]
    public class Stats
    {
        public int Atk;
        public int Eva;
        public int Str;
        public int Dex;
        public int Agi;
        public int Int;
        public int Pdef;
        public int Mdef;


        public Stats()
        {
            Atk = 0;
            Eva = 0;
            Str = 0;
            Dex = 0;
            Agi = 0;
            Int = 0;
            Pdef = 0;
            Mdef = 0;
        }

        /// <summary>
        /// Array order is fixed: Atk, Eva, Str, Dex, Agi, Int, Pdef, Mdef. A new array is returned
        /// on each call, so writing to it does not change the fields.
        /// </summary>
        public int[] GetStats()
        {
            int[] stats = new int[8];
            stats[0] = Atk;
            stats[1] = Eva;
            stats[2] = Str;
            stats[3] = Dex;
            stats[4] = Agi;
            stats[5] = Int;
            stats[6] = Pdef;
            stats[7] = Mdef;
            return stats;
        }

        /// <summary>
        /// True for a freshly constructed Stats, since the constructor zeroes all eight fields.
        /// </summary>
        public bool AllZero()
        {
            return Atk == 0 && Eva == 0 && Str == 0 && Dex == 0 && Agi == 0 && Int == 0 && Pdef == 0 && Mdef == 0;
        }
    }

    [Serializable]
    public class StateElement
    {
        public string Name;

        public int Id;

        public int Value;

        public StateElement(string name, int id)
        {
            Name = name;
            Id = id;
            // Every StateElement starts at 0, whatever name and id it is given.
            Value = 0;
        }
    }


}
