/*
 * Holds the item table read from CSV text and answers lookups over it. Load parses the text into a
 * CSVTable whose rows are ItemData objects filled by ItemData.Set, then Init builds a map from
 * each function item type to the first row carrying it. Every static lookup reads the shared table
 * field, so Load must run before any of them; until then table is null. ItemData also prices an
 * item against an IGamePointOwner through CheckPrice and PayPrice.
 */
using System.Collections.Generic;

namespace DalleRix
{
    public class ItemDB
    {
        /// <summary>
        /// Shared by every static method; stays null until Load, which is what IsLoaded reports.
        /// </summary>
        private static CSVTable<ItemData> table = null;

        /// <summary>
        /// Init runs right after parsing because funcitems is built from the new rows. funcitems is
        /// never cleared, so a second Load makes Dictionary.Add throw on the first key already
        /// present.
        /// </summary>
        public static void Load(string csvText)
        {
            table = new CSVTable<ItemData>(csvText);

            Init();
        }

        public static bool IsLoaded()
        {
            return table != null;
        }

        /// <summary>
        /// For each value EnumUtil.GetValues returns, stores the first row whose FuncItemType
        /// matches. List.Find yields null when no row matches, so a map entry can hold null.
        /// Calling this again after Load throws on the duplicate keys.
        /// </summary>
        public static void Init()
        {
            foreach (FuncItemType funcitem in EnumUtil.GetValues<FuncItemType>())
            {
                funcitems.Add(funcitem, table.Datas.Find(itemdata => itemdata.FuncItemType == funcitem));
            }
        }

        /// <summary>
        /// Linear scan in table order that returns the first row with the id, or null when none has
        /// it. Before Load, table is null and the loop throws.
        /// </summary>
        public static ItemData GetItemData(int itemId)
        {
            foreach (ItemData itemdata in table.Datas)
            {
                if (itemdata.ItemId == itemId)
                    return itemdata;
            }

            return null;
        }

        /// <summary>
        /// Dictionary indexer: after Init every value from EnumUtil.GetValues has a key, though its
        /// value may be null. A key outside that set, or any key before Load, throws
        /// KeyNotFoundException.
        /// </summary>
        public static ItemData GetItemData(FuncItemType funcItemType)
        {
            return funcitems[funcItemType];
        }

        /// <summary>
        /// Values of funcitems, which can include null entries for types no row uses.
        /// </summary>
        public static IEnumerable<ItemData> GetFuncItemDatas()
        {
            return funcitems.Values;
        }

        /// <summary>
        /// Item categories read from the third CSV column of each row and matched by GetItemDatas
        /// to fill a tab.
        /// </summary>
        public enum eItemType
        {
            None = 0,
            Fulling, //기력
            Cash,    //캐쉬
            Coin,    //코인
            Pet,
            PetBox,      //펫 공용
            PetCostume,
            PetFood,     //펫 먹이
            PetBath,
            PetCure,
            PetWakeUp,
            PetToy,
            PetEtc,      //펫 기타용
            GameItem,    //게임 아이템
            Family,      //가족 지원
            FamilyMark,  //가족 마크
            Strengthen, //강화
            PhotoMark,   //포토 마크
            period, //기간 정액
            package,
            Pet01_Color, //1형 펫 색상표
            Pet02_Color, //2형 펫 색상표
            Pet03_Color, //3형 펫 색상표
            Pet04_Color, //4형 펫 색상표
            Pet05_Color, //5형 펫 색상표
            pethome, //펫하우스
            pethome01_slot01,
            pethome01_slot02,
            pethome01_slot03,
            pethome01_slot04,
            pethome02_slot01,
            pethome02_slot02,
            pethome02_slot03,
            pethome02_slot04,
            pethome03_slot01,
            pethome03_slot02,
            pethome03_slot03,
            pethome03_slot04,
            ITEM_TYPE_REMOVE_PET,
        }

        /// <summary>
        /// Set assigns Coin, Cash, Won or Dollar from the price columns; CheckPrice and PayPrice
        /// act only on Cash and Coin.
        /// </summary>
        public enum ePriceType
        {
            None = 0,
            Cash,
            Coin,
            Won,
            Dollar,
            NotBuyable,
        };

        /// <summary>
        /// One CSV row. Fields are private and exposed through read-only properties, so a row
        /// changes only through Set or a constructor.
        /// </summary>
        public class ItemData : CSVTableData
        {
            public int ItemId
            {
                get { return itemId; }
            }
            public string Name
            {
                get { return name; }
            }

            public int Count
            {
                get { return count; }
            }

            public int Price
            {
                get { return price; }
            }

            public ePriceType PriceType
            {
                get { return priceType; }
            }

            public string Sprite
            {
                get { return sprite; }
            }

            public string Desc
            {
                get { return desc; }
            }

            public int RequirePet //격
            {
                get { return requirePet; }
            }

            public float PetExp
            {
                get { return petExp; }
            }

            public float Joy
            {
                get { return joy; }
            }

            public float Setiety
            {
                get { return setiety; }
            }

            public float Health
            {
                get { return health; }
            }

            public float Clean
            {
                get { return clean; }
            }

            public float Awake
            {
                get { return awake; }
            }

            public eItemType ItemType
            {
                get { return itemType; }
            }

            public float OccurRateInGame
            {
                get { return occurRateInGame; }
            }

            public FuncItemType FuncItemType
            {
                get { return funcItemType; }
            }

            public string Sku
            {
                get { return sku; }
            }

            public int Bonus
            {
                get { return bonus; }
            }

            public float Recoverytime
            {
                get { return recoverytime; }
            }

            private int itemId; //아이템 ID,
            private string name; //이름,
            private int count;
            private int price;
            private ePriceType priceType; //가격,가격재화
            private eItemType itemType; //아이템 종류(기력회복
            private string sprite; //아이콘 스프라이트.,
            private string desc; //설명,
            private int requirePet; //사용가능 조건(펫성장),
            private float petExp; //펫 경험치(펫성장),
            private float joy; //쾌적(펫 좋은날 퀘스트 아이템)
            private float setiety; //포만감(펫 좋은날 퀘스트 아이템)
            private float health; //건강(펫 좋은날 퀘스트 아이템)
            private float clean; //청결(펫 좋은날 퀘스트 아이템)
            private float awake; //각성(펫 좋은날 퀘스트 아이템)
            private float occurRateInGame; //인게임 발생확률
            private FuncItemType funcItemType; // 함수 아이템 종류
            private string sku;
            private int bonus;
            private float recoverytime;

            public ItemData()
            {
            }

            /// <summary>
            /// Reads cells strictly in sheet order, since each reader.Next call consumes one cell:
            /// id, sprite, item type, name, description, an unused category cell, function item
            /// type, count, coin, cash, won and dollar prices, six pet stats, in-game occur rate,
            /// sku, bonus and recovery time.
            /// </summary>
            public override void Set(CSVLineReader reader)
            {
                itemId = ParseInt(reader.Next());
                sprite = reader.Next();
                itemType = ParseEnum<eItemType>(reader.Next(), eItemType.None); //itemType
                name = reader.Next();
                // A row with a blank name stops here, leaving every later field at its zero or
                // null default.
                if (string.IsNullOrEmpty(name))
                    return;

                desc = reader.Next();
                // Turns the two-character sequence backslash-n written in the sheet into a real
                // line break.
                desc = desc.Replace("\\n", "\n");

                //ItemCate
                reader.Next();

                //FuncItem
                funcItemType = ParseEnum<FuncItemType>(reader.Next(), FuncItemType.None);

                //ItemValue
                count = ParseInt(reader.Next());

                // All four price cells are read even when empty so the stat columns after them
                // stay aligned.
                var coin = reader.Next();
                var cash = reader.Next();
                var won = reader.Next();
                var dollar = reader.Next();

                // The checks run coin, cash, won, dollar, and each non-empty one overwrites the
                // previous, so the last filled column wins: a row with coin 100 and cash 5 ends as
                // Cash 5. With all four empty, priceType stays None and price stays 0.
                if(!string.IsNullOrEmpty(coin))
                {
                    priceType = ePriceType.Coin;
                    price = ParseInt(coin);
                }

                if(!string.IsNullOrEmpty(cash))
                {
                    priceType = ePriceType.Cash;
                    price = ParseInt(cash);
                }

                if(!string.IsNullOrEmpty(won))
                {
                    priceType = ePriceType.Won;
                    price = ParseInt(won);
                }

                if(!string.IsNullOrEmpty(dollar))
                {
                    priceType = ePriceType.Dollar;
                    price = ParseInt(dollar);
                }

                // Six pet stat cells in order: experience, joy, satiety, health, clean, awake.
                petExp = ParseFloat(reader.Next());
                joy = ParseFloat(reader.Next());
                setiety = ParseFloat(reader.Next());
                health = ParseFloat(reader.Next());
                clean = ParseFloat(reader.Next());
                awake = ParseFloat(reader.Next());

                occurRateInGame = ParseFloat(reader.Next());

                sku = reader.Next();

                bonus = ParseInt(reader.Next());

                recoverytime = ParseFloat(reader.Next());
            }

            /// <summary>
            /// Builds an item in code rather than from CSV; fields not passed (pet stats, function
            /// type, sku, bonus, recovery time, requirePet) keep their zero or null defaults.
            /// </summary>
            public ItemData(int itemId, string name, string desc, int count, eItemType itemType, int price,
                ePriceType priceType, string sprite)
            {
                this.itemId = itemId;
                this.name = name;
                this.desc = desc;
                this.count = count;
                this.price = price;
                this.priceType = priceType;
                this.itemType = itemType;
                this.sprite = sprite;
            }

            /// <summary>
            /// Same as the constructor above but also sets requirePet.
            /// </summary>
            public ItemData(int itemId, string name, string desc, int count, eItemType itemType, int price,
                ePriceType priceType, string sprite, int requirePet)
            {
                this.itemId = itemId;
                this.name = name;
                this.desc = desc;
                this.count = count;
                this.price = price;
                this.priceType = priceType;
                this.itemType = itemType;
                this.requirePet = requirePet;
                this.sprite = sprite;
            }

            public string GetItemSprite()
            {
                return sprite;
            }

            /// <summary>
            /// Affordability test against the owner's balance in the item's currency: a Cash item
            /// costing 30 passes when owner.cash is 30 or more. Won, Dollar, None and NotBuyable
            /// items always return false.
            /// </summary>
            public bool CheckPrice(IGamePointOwner owner)
            {
                if (this.PriceType == ePriceType.Cash)
                {
                    return this.Price <= owner.cash;
                }
                else if (this.PriceType == ePriceType.Coin)
                {
                    return this.Price <= owner.coin;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Subtracts the price without checking the balance, so CheckPrice is the matching
            /// test; for currencies other than Cash and Coin nothing changes.
            /// </summary>
            public void PayPrice(IGamePointOwner owner)
            {
                if (this.PriceType == ePriceType.Cash)
                {
                    owner.cash -= this.Price;
                }
                else if (this.PriceType == ePriceType.Coin)
                {
                    owner.coin -= this.Price;
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive name match; returns the first row found or null.
        /// </summary>
        public static ItemData GetItemData(string name)
        {
            return table.Datas.Find(r => r.Name == name);
        }

        //구매 탭
        public static List<ItemData> GetItemDatas(eItemType itemType)
        {
            // A new list is built on each call, in table order, and is empty when no row has the
            // type.
            List<ItemData> items = new List<ItemData>();

            foreach (ItemData itemdata in table.Datas)
            {
                if (itemdata.ItemType == itemType)
                {
                    items.Add(itemdata);
                }
            }

            return items;
        }

        public static List<ItemData> GetItemDatas()
        {
            return table.Datas;
        }

        /// <summary>
        /// Filled only by Init and keyed by function item type; created at declaration so it exists
        /// before Load.
        /// </summary>
        private static Dictionary<FuncItemType, ItemData> funcitems = new Dictionary<FuncItemType, ItemData>();
    }
}
