/*
 * Drives a logged-in client through the pet room and checks what it shows against the server-side
 * pet and user records. PetRoom seeds the server user through an optional callback before logging
 * in, so the client loads the seeded values. It then opens the pet dialog and its gauges, and each
 * test starts from that screen. Gauge reads one gauge's number through the statically imported
 * Text helper. Tests change the session only through s.Do commands and then compare the UI paths,
 * dialog names and server fields that result.
 */
using System;
using System.Linq;
using Xunit;
using static Game.Tests.GameSession;

namespace Game.Tests
{
    public class PetTests
    {
        /// <summary>
        /// Path prefix of the pet dialog under the main menu; every UI lookup in these tests starts
        /// from it.
        /// </summary>
        const string Room = "MainMenu/petDlg/";

        /// <summary>
        /// The setup callback runs after AddUser but before LogIn, so changes to the user or its
        /// pets are already in the server state when the client fetches them. The six-second wait
        /// lets login and loading reach the main menu before the pet button is pressed.
        /// </summary>
        static GameSession PetRoom(Action<GameServer.User, GameSession> setup = null)
        {
            GameSession s = new GameSession();
            GameServer.User me = s.AddUser("owner", "ownerid", "pw");
            setup?.Invoke(me, s);
            s.LogIn("ownerid", "pw");
            s.Do("wait 6");
            s.Do("send MainMenu BtnPet_Pressed", "wait 1", "send petDlg BtnGaugesOpen_Pressed");
            return s;
        }

        /// <summary>
        /// Returns the displayed text of the named gauge's state label, for example Gauge("Joy")
        /// reads Room + "Gauges/Joy/State/StateBg/TextMesh".
        /// </summary>
        static string Gauge(string name)
        {
            return Text(Room + "Gauges/" + name + "/State/StateBg/TextMesh");
        }

        [Fact]
        public void J21_PetRoomShowsTheStatsDecayedSinceTheLastUpdateLevelAndExp()
        {
            // The last update time lies 3300 seconds back, so the client shows stats after that
            // much decay rather than the stored values.
            using (GameSession s = PetRoom((me, _) =>
            {
                me.Pets[0].Exp = 160;
                me.Pets[0].LastUpdateTime = DateTime.UtcNow.AddSeconds(-3300).ToBinary();
            }))
            {
                // Select(Gauge) keeps the order of the names, so each expected number pairs with
                // the gauge in the same position.
                Assert.Equal(new[] { "63", "56", "99", "60", "53" }, new[] { "Joy", "Setiety", "Health", "Clean", "Awake" }.Select(Gauge));
                Assert.Equal("2", Text(Room + "Gauges/Exp/LevelText"));
                // With 160 exp the pet is at level 2 and the exp gauge shows 4 without the Full
                // marker.
                Assert.Equal("4", Gauge("Exp"));
                Assert.False(s.Shows(Room + "Gauges/Exp/Full"));
                Assert.True(s.Shows(Room + "PetPosition/Pet01_M(Clone)"));
                // Three help presses must leave petDlg as the current dialog before the balloon
                // can be pressed.
                s.Do("send helpPetHome_ch Help_Pressed", "send helpPetHome_ch Help_Pressed", "send helpPetHome_ch Help_Pressed");
                Assert.Equal("petDlg", s.Dialog);
                s.Do("send petDlg balloon_01_Pressed");
                Assert.Equal("金币雨", Text(Room + "PetDesc/PetDesc/balloon_02/Txt_01"));
            }
        }

        [Fact]
        public void J22_GivingAnItemRaisesTheStatsTakesItsPriceAndRefusesWhatTheCoinsCannotPay()
        {
            // Enough coin for three 100-coin items but not a fourth, with exp just below the
            // level-3 threshold.
            using (GameSession s = PetRoom((me, _) =>
            {
                me.Coin = 350;
                me.Pets[0].Exp = 348;
            }))
            {
                GameServer.User me = s.User("owner");
                // One food item costs 100 coin and gives 5 exp: 350 becomes 250 coin and 348
                // becomes 353 exp.
                s.Do("send petDlg BtnFood_Pressed", "wait 1", "tap 320 480", "send BtnInventory(Clone) OnMouseDown", "wait 2");
                Assert.Equal((250, 353f), (me.Coin, me.Pets[0].Exp));
                Assert.Equal("250", Text(Room + "topMenu/CoinPetHome"));
                // Setiety is compared within 0.2 because decay continues while the test runs; the
                // gauge shows it truncated by the int cast.
                Assert.Equal(90f, me.Pets[0].Setiety, 0.2f);
                Assert.Equal(((int)me.Pets[0].Setiety).ToString(), Gauge("Setiety"));
                Assert.Equal("3", Text(Room + "Gauges/Exp/LevelText"));
                Assert.True(s.Shows(Room + "Gauges/Exp/Full"));
                // Crossing into level 3 marks the exp gauge Full and swaps the pet sprite from the
                // M clone to the L clone.
                Assert.True(s.Shows(Room + "PetPosition/Pet01_L(Clone)"));

                // Two more items: 250 minus 200 leaves 50 coin, and 353 plus 10 gives 363 exp.
                s.Do("tap 320 480", "send BtnInventory(Clone) OnMouseDown", "wait 2", "tap 320 480", "send BtnInventory(Clone) OnMouseDown", "wait 2");
                Assert.Equal((50, 363f), (me.Coin, me.Pets[0].Exp));
                // A fourth item with only 50 coin is refused with a message, and coin and exp stay
                // as they were.
                s.Do("send BtnInventory(Clone) OnMouseDown", "wait 2");
                Assert.Equal(STable.GetString("@insufficientcoinpet"), s.Message);
                Assert.Equal((50, 363f), (me.Coin, me.Pets[0].Exp));
            }
        }

        [Fact]
        public void J23_SleepAndWakeChangeThePetStateAndASleepingPetCannotPlay()
        {
            using (GameSession s = PetRoom())
            {
                GameServer.Pet pet = s.User("owner").Pets[0];
                // Sleeping is read from the server pet, so this checks that the button reached the
                // server and not only the UI.
                s.Do("send petDlg BtnSleep_Pressed", "wait 1");
                Assert.True(pet.Sleeping);
                Assert.True(s.Shows(Room + "MainBtns/BtnAwake"));
                Assert.False(s.Shows(Room + "MainBtns/BtnSleep"));

                // Pressing Start with a sleeping pet still leaves selectedPet at 0.
                s.Do("send petDlg BtnClose_Pressed", "send MainMenu BtnStart_Pressed", "wait 1");
                Assert.Equal(0, GameManager.instance.selectedPet);

                // The sub-character dialog has to close and the pet room reopen before the Awake
                // button exists to be pressed.
                s.Do("send subChrDlg BtnClose_Pressed", "send MainMenu BtnPet_Pressed", "wait 1", "send petDlg BtnAwake_Pressed", "wait 1");
                Assert.False(pet.Sleeping);
                Assert.True(s.Shows(Room + "MainBtns/BtnSleep"));
            }
        }

        [Fact]
        public void J24_ChangingThePetShowsTheOtherPet()
        {
            // A second pet is added on the server before login, so the change list has another pet
            // to choose.
            using (GameSession s = PetRoom((me, session) => session.Server.State.AddPet(me, 2)))
            {
                s.Do("send petDlg ChangBtn_Pressed", "wait 1");
                // The current pet's button is not listed among the choices.
                Assert.False(s.Shows(Room + "Pets/BtnPet1"));
                // The extra argument names the button path of the chosen pet.
                s.Do("send petDlg BtnSelectPet_Pressed " + Room + "Pets/BtnPet2/Btn", "wait 1");
                Assert.Equal(2, s.User("owner").CurrentPet);
                // After the change the room holds only the new pet's sprite, and the old one is
                // gone.
                Assert.True(s.Shows(Room + "PetPosition/Pet03_S(Clone)"));
                Assert.False(s.Shows(Room + "PetPosition/Pet01_S(Clone)"));
                s.Do("send petDlg balloon_01_Pressed");
                Assert.Equal("火花连击", Text(Room + "PetDesc/PetDesc/balloon_02/Txt_01"));
            }
        }

        [Fact]
        public void J25_PetListLobbyPetsAndJewelInventoryShowTheirDescriptions()
        {
            using (GameSession s = PetRoom())
            {
                // Paging right and pressing an entry shows the second list page and that pet's
                // description.
                s.Do("send petDlg BtnPetListOpen_Pressed", "send petlistDlg BtnRight_Pressed", "send petlistDlg Pet_03_02_Pressed");
                Assert.True(s.Shows(Room + "petlistDlg/PetLists/PetList_02"));
                Assert.Equal("Lv.2", Text(Room + "petlistDlg/PetDesc/Pet_01_01/Texts/Level"));
                // This send targets the PetDesc object by its full path instead of a dialog name.
                s.Do("send " + Room + "petlistDlg/PetDesc BtnClosePetDesc_Pressed");
                Assert.False(s.Shows(Room + "petlistDlg/PetDesc/Pet_01_01"));

                s.Do("send petlistDlg BtnClose_Pressed", "send petDlg BtnClose_Pressed", "send LobbyPet5 Btn_Pressed");
                // Lobby pet 5 opens the inventory for the pet data at index 4, with a point value
                // of 1000.
                Assert.Equal(("PetInventoryDlg", DalleRix.PetDB.GetPetData(4).Name, "1000"), (s.Dialog, Text("MainMenu/PetInventoryDlg/PetName"), Text("MainMenu/PetInventoryDlg/Point")));
                s.Do("send PetInventoryDlg BtnClose_Pressed", "send LobbyJewelryBox Button_Pressed");
                Assert.Equal("JewerlyInventoryDlg", s.Dialog);
                // Reads every list entry's Name text in child order; it must match item 66
                // followed by item 67.
                Assert.Equal(new[] { ItemTable.GetItemData(66).Name, ItemTable.GetItemData(67).Name }, Player.Host.Find("MainMenu/JewerlyInventoryDlg/List").GetComponentsInChildren<JewerlyListItem>()
                    .Select(item => item.transform.Find("Name").GetComponent<UITextMesh>().text));
            }
        }

        [Fact]
        public void J26_ARandomBoxShowsTheNewPetAndARefusedStartRefreshesThePets()
        {
            using (GameSession s = PetRoom())
            {
                // Buying the pet item from the shop opens the random box dialog instead of
                // returning to the shop.
                s.Do("send petDlg BtnClose_Pressed", "send MainMenu BtnShop_Pressed", "wait 1", "send shopDlg BtnPetItem_Pressed", "send shopDlg BtnBuy_Pressed", "send MsgBox(Clone) BtnYes_Pressed", "wait 2");
                Assert.Equal("petboxDlg", s.Dialog);
                // The close button stays hidden while the box animation runs; after three more
                // seconds the result is shown.
                Assert.False(s.Shows("MainMenu/petboxDlg/BtnClose"));
                s.Do("wait 3");
                GameServer.Pet bought = s.User("owner").Pets[1];
                // The bought pet is the second server pet, and the box plays the clip named "pet"
                // plus its PetNum plus one.
                Assert.Equal("pet" + (bought.PetNum + 1), Player.Host.Find("MainMenu/petboxDlg/RandomBox/Pet").GetComponent<tk2dAnimatedSprite>().CurrentClipName);
                Assert.Equal(bought.PetNum, GameManager.instance.myInfo.pet);
                s.Do("send petboxDlg BtnClose_Pressed");
                Assert.NotEqual("petboxDlg", s.Dialog);

                // The server state is shared with the server running the session, so changes to it
                // are made under its Sync lock.
                lock (s.Server.State.Sync)
                {
                    bought.Sleeping = true;
                }
                // With the new pet asleep, starting a game is refused with a message.
                s.Do("send MainMenu BtnStart_Pressed", "wait 1", "send MainMenu BtnStartInven_Pressed", "wait 3");
                Assert.Equal(bought.PetId, GameManager.instance.selectedPet);
                Assert.Equal(STable.GetString("@cannotplaystatepet"), s.Message);
                s.Do("send MsgBox(Clone) BtnOk_Pressed", "wait 1");
                // Closing the message refreshes the client pet list, so its copy of the pet now
                // shows sleeping as well.
                Assert.True(GameManager.instance.pets.Single(p => p.petid == bought.PetId).sleeping);
            }
        }

        [Fact]
        public void J27_PetHomeShowsTheSlotItemsOfTheCurrentHome()
        {
            // The two equipped home items are set before login. Only slot 1 shows an item sprite;
            // the other slots of the four show Blank.
            using (GameSession s = PetRoom((me, _) => me.Home.EquipHomeItems = "141,250"))
            {
                Assert.Equal(new[] { "PetHome_01_ItemS_01_02", "Blank", "Blank", "Blank" }, Enumerable.Range(1, 4)
                    .Select(n => Player.Host.Find("PetHome_01(Clone)/Slot" + n).GetComponent<tk2dSprite>().CurrentSprite.name));
                Assert.False(s.Shows("PetHome_01(Clone)/ChangeAlert"));
                // The change button shows the ChangeAlert on the home object.
                s.Do("send petDlg ChangHomeItemBtn_Pressed");
                Assert.True(s.Shows("PetHome_01(Clone)/ChangeAlert"));
            }
        }
    }
}
