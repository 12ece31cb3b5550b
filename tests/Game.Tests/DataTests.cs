/*
 * Parses the game's data from two sources. The item CSV is read from Resources/txt under the test
 * output folder, and its entries and the pet constants are checked. A sample log-in JSON answer is
 * decoded with MiniJSON and read through LogInResponse and PetHome. LoadItems is internal, so
 * other tests can use the same loading.
 */
using System;
using System.Collections;
using System.IO;
using DalleRix;
using Unibill.Impl;
using Xunit;

namespace Game.Tests
{
    public class DataTests
    {
        /// <summary>
        /// Builds the path BaseDirectory/Resources/txt/&lt;name&gt;.csv. File.ReadAllText throws if
        /// the file is not there.
        /// </summary>
        internal static string ReadData(string name)
        {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "txt", name + ".csv"));
        }

        internal static void LoadItems()
        {
            // The item table is loaded only once per process, however many tests call this.
            // PetManager.Init still runs on every call.
            if (!ItemDB.IsLoaded())
            {
                ItemDB.Load(ReadData("itemdata_ch"));
            }
            PetManager.Init();
        }

        [Fact]
        public void ItemTableReadsGameItemsPricesAndPetRates()
        {
            LoadItems();

            // The MoreTime function item is id 22, a game item bought for 500 coins. Item 76, in
            // contrast, is priced in cash.
            ItemDB.ItemData moreTime = ItemDB.GetItemData(FuncItemType.MoreTime);
            Assert.Equal(22, moreTime.ItemId);
            Assert.Equal(ItemDB.eItemType.GameItem, moreTime.ItemType);
            Assert.Equal(ItemDB.ePriceType.Coin, moreTime.PriceType);
            Assert.Equal(500, moreTime.Price);
            Assert.Equal(ItemDB.ePriceType.Cash, ItemDB.GetItemData(76).PriceType);
            for (int id = 72; id <= 76; id++)
            {
                Assert.NotNull(ItemDB.GetItemData(id));
            }
            Assert.Equal(-0.005f, PetManager.Pet_Awake.Awake);
            Assert.Equal(100f, PetManager.Pet_Init.Health);
            // An unknown id gives null rather than throwing. No loaded entry may keep item id 0.
            Assert.Null(ItemDB.GetItemData(12345));
            Assert.DoesNotContain(ItemDB.GetItemDatas(), item => item.ItemId == 0);
        }

        [Fact]
        public void LogInAnswerFillsUserPetsMessagesAndHome()
        {
            // exp 160 is expected to come out as level 2. The home indexes are given as strings
            // such as "126" and "125,126", and are queried as numbers.
            string json = "{\"servermsg\":\"hello\",\"myInfo\":{\"userid\":7,\"nickname\":\"dalle\",\"sessionid\":42,\"coin\":1500,\"cash\":3,\"life\":5,\"maxlife\":5,\"mission\":\"\"},"
                + "\"petList\":[{\"petid\":11,\"petnum\":2,\"joy\":50.5,\"sleeping\":true,\"exp\":160}],"
                + "\"messageList\":[{\"msgid\":3},{\"msgid\":4}],"
                + "\"PetHomeList\":[{\"curhomeindex\":\"126\",\"havehomeindexs\":\"125,126\",\"equiphomeitems\":\"180\",\"havehomeitems\":\"180,181\"}],"
                + "\"webviews\":[\"a\",\"b\"],\"dailymissioninfo\":{\"nDailyMissionID\":2,\"nDailyCoin\":30}}";

            LogInResponse res = new LogInResponse();
            res.Parse(MiniJSON.jsonDecode(json) as Hashtable);

            Assert.Equal("hello", res.servermsg);
            Assert.Equal(42, res.myInfo.sessionid);
            Assert.Equal(1500, res.myInfo.coin);
            Assert.Equal(2, res.petList[0].petnum);
            Assert.Equal(50.5f, res.petList[0].joy);
            Assert.True(res.petList[0].sleeping);
            Assert.Equal(2, res.petList[0].level);
            Assert.Equal(2, res.messageList.Count);
            Assert.Equal(new[] { "a", "b" }, res.webviews);
            Assert.Equal(30, res.dailymissioninfo.nDailyCoin);
            // The answer has no familyInfo key, so the field must stay null.
            Assert.Null(res.familyInfo);

            PetHome home = res.PetHomeList[0];
            // analysisData runs before the home queries. Ids that are absent from the lists, 127
            // and 182, must report false.
            home.analysisData();
            Assert.Equal(126, home.getCurHomeIndex());
            Assert.True(home.hasPetHome(125));
            Assert.False(home.hasPetHome(127));
            Assert.True(home.hasHomeItem(181));
            Assert.False(home.hasHomeItem(182));
        }
    }
}
