// Stand-in for the DalleRix game server: its item table, the rows of the item data the game ships (Resources/txt/itemdata_ch.csv).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GameServer
{
    public class Item
    {
        public int Id;
        public string Type = string.Empty;
        public string Name = string.Empty;
        public int Coin;
        public int Cash;
        public int Count, Bonus;
        public float PetExp, Joy, Setiety, Health, Clean, Awake, RecoveryTime;
    }

    public static class Items
    {
        static List<Item> all;

        public static List<Item> All
        {
            get { return all ?? (all = Load(Path.Combine(AppContext.BaseDirectory, "Resources", "txt", "itemdata_ch.csv"))); }
        }

        public static Item Find(int id)
        {
            return All.Find(i => i.Id == id);
        }

        public static Item Find(string name)
        {
            return All.Find(i => i.Name == name);
        }

        static List<Item> Load(string file)
        {
            var items = new List<Item>();
            string[] lines = File.ReadAllText(file).Replace("\r", string.Empty).Split('\n');
            List<string> header = new List<string>(lines[0].Split(','));
            for (int l = 1; l < lines.Length; l++)
            {
                string[] cells = lines[l].Split(',');
                string Cell(string column)
                {
                    int c = header.IndexOf(column);
                    return c < cells.Length ? cells[c] : string.Empty;
                }
                float Number(string column)
                {
                    return float.TryParse(Cell(column), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f;
                }
                if (Cell("name").Length == 0)
                {
                    continue;
                }
                items.Add(new Item
                {
                    Id = (int)Number("itemId"),
                    Type = Cell("itemType"),
                    Name = Cell("name"),
                    Coin = (int)Number("coin"),
                    Cash = (int)Number("cash"),
                    Count = (int)Number("count"),
                    Bonus = (int)Number("bonus"),
                    PetExp = Number("petExp"),
                    Joy = Number("joy"),
                    Setiety = Number("setiety"),
                    Health = Number("health"),
                    Clean = Number("clean"),
                    Awake = Number("awake"),
                    RecoveryTime = Number("recoverytime"),
                });
            }
            return items;
        }
    }
}
