/*
 * Plays purchases in the shop, package, pet colour and photo dialogs and checks the server user's
 * money and items after each one. Lobby seeds the user through an optional callback before login
 * and waits for the main menu. Buy presses a buy or gift button and confirms the message box. Each
 * test reads the same server User object as the session updates it, so the numbers asserted after
 * each step add up from the previous ones.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.GameSession;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// The setup runs before login, so seeded cash, coin, pets or friends are what the client
        /// loads.
        /// </summary>
        static GameSession Lobby(Action<GameServer.User, GameSession> setup = null)
        {
            GameSession s = new GameSession();
            GameServer.User me = s.AddUser("dalle", "dalleid", "pw1");
            setup?.Invoke(me, s);
            s.LogIn("dalleid", "pw1");
            s.Do("wait 5");
            return s;
        }

        /// <summary>
        /// Presses the button, answers Yes on the confirmation box and waits two seconds for the
        /// server reply. A refused purchase leaves its message shown.
        /// </summary>
        static void Buy(GameSession s, string dialog, string button = "BtnBuy_Pressed")
        {
            s.Do("send " + dialog + " " + button, "send MsgBox(Clone) BtnYes_Pressed", "wait 2");
        }

        [Fact]
        public void J28_CoinAndCashPurchasesPayAndGiveTheItem()
        {
            // With 20 cash: the coin package costs 9 cash and gives 5000 coin, the period item
            // costs 10 cash, and the pet box costs 2000 coin.
            using (GameSession s = Lobby((me, _) => me.Cash = 20))
            {
                GameServer.User me = s.User("dalle");
                s.Do("send MainMenu BtnShop_Pressed", "wait 1", "send shopDlg BtnGamePoint_Pressed");
                // The game-point purchase ends at 2700 coin and 6 lives, and the lobby coin label
                // follows.
                Buy(s, "shopDlg");
                Assert.Equal((2700, 6), (me.Coin, me.Life));
                Assert.Equal("2700", Text("MainMenu/Coin"));
                s.Do("send shopDlg BtnCoinPoint_Pressed");
                Buy(s, "shopDlg");
                // 20 minus 9 leaves 11 cash; 2700 plus 5000 gives 7700 coin.
                Assert.Equal((11, 7700), (me.Cash, me.Coin));
                s.Do("send shopDlg BtnPeriodItem_Pressed");
                Buy(s, "shopDlg");
                Assert.Equal(1, me.Cash);
                // Period item 3 must end more than 2.9 days from now; the stored text is parsed
                // with the invariant culture.
                Assert.True(DateTime.Parse(me.PeriodItems[3], CultureInfo.InvariantCulture) > DateTime.UtcNow.AddDays(2.9));
                s.Do("send shopDlg BtnPetItem_Pressed");
                Buy(s, "shopDlg");
                // 7700 minus 2000 leaves 5700 coin, and a second pet exists on both server and
                // client.
                Assert.Equal((5700, 2), (me.Coin, me.Pets.Count));
                Assert.Equal("petboxDlg", s.Dialog);
                Assert.Equal(2, GameManager.instance.pets.Count);
            }
        }

        [Fact]
        public void J28_TooLittleMoneyOrAllPetsIsRefused()
        {
            // Four added pets give five in all, the most the test expects to be bought.
            using (GameSession s = Lobby((me, session) =>
            {
                me.Cash = 8;
                me.Coin = 100;
                for (int n = 1; n < 5; n++)
                {
                    session.Server.State.AddPet(me, n);
                }
            }))
            {
                GameServer.User me = s.User("dalle");
                s.Do("send MainMenu BtnShop_Pressed", "wait 1");
                // The shop opens on the pet item, so the first purchase is refused for lack of a
                // pet slot.
                Buy(s, "shopDlg");
                Assert.Equal(STable.GetString("@insufficientpetslot"), s.Message);
                s.Do("send MsgBox(Clone) BtnOk_Pressed", "send shopDlg BtnGamePoint_Pressed");
                Buy(s, "shopDlg");
                Assert.Equal(STable.GetString("@insufficientcoin"), s.Message);
                // Cash 8 is one short of the 9 the coin package costs.
                s.Do("send MsgBox(Clone) BtnNo_Pressed", "send shopDlg BtnCoinPoint_Pressed");
                Buy(s, "shopDlg");
                Assert.Equal(STable.GetString("@insufficientcash"), s.Message);
                // Each refusal leaves cash, coin, lives and pet count unchanged.
                Assert.Equal((8, 100, 5, 5), (me.Cash, me.Coin, me.Life, me.Pets.Count));
            }
        }

        [Fact]
        public void J29_RealMoneyEndsUnpaidAndOnlyAPaidPurchaseGivesCash()
        {
            using (GameSession s = Lobby())
            {
                GameServer.User me = s.User("dalle");
                s.Do("send MainMenu BtnShop_Pressed", "wait 1", "send shopDlg BtnCashPoint_Pressed");
                Buy(s, "shopDlg");
                // The purchase reaches the platform call with cash_35, but with no answer set no
                // cash is added and the shop stays open.
                Assert.Contains(AndroidJavaObject.calls, c => c.EndsWith("buyIAP(cash_35, 1)"));
                Assert.Equal(10, me.Cash);
                Assert.Equal("shopDlg", s.Dialog);
                // The answer is a receipt, signature, trade and order joined by ";;", which the
                // client sends on as a paid purchase.
                AndroidJavaObject.answers["com.lorlevia.miming.MainActivity.buyIAP"] = "receipt;;signature;;trade7;;order7";
                Buy(s, "shopDlg");
                // Cash goes from 10 to 50, counted as 35 plus 5.
                Assert.Equal(10 + 35 + 5, me.Cash);
                Assert.Equal("50", Text("MainMenu/Cash"));
            }
        }

        [Fact]
        public void J30_AGiftReachesTheChosenFriend()
        {
            GameServer.User friend = null;
            // The friend exists and is linked on the server before login, so the friend list holds
            // exactly one entry.
            using (GameSession s = Lobby((me, session) =>
            {
                friend = session.AddUser("kitty", "kittyid", "pw");
                session.Server.State.AddFriend(me, friend);
            }))
            {
                GameServer.User me = s.User("dalle");
                s.Do("send MainMenu BtnShop_Pressed", "wait 1", "send shopDlg BtnCoinPoint_Pressed");
                // The gift button opens the friend dialog instead of buying for oneself.
                Buy(s, "shopDlg", "BtnGift_Pressed");
                Assert.Equal("FriendDlg", s.Dialog);
                Assert.Equal("kitty", Text("FriendDlg/listbox/listitemPrefab(Clone)/nameText"));
                s.Do("send listitemPrefab(Clone) BtnPresent_Pressed", "send MsgBox(Clone) BtnYes_Pressed", "wait 2");
                Assert.Equal(STable.GetString("@giftsent"), s.Message);
                // The gift costs the buyer 9 cash, 10 down to 1, and gives the coin to the friend;
                // the buyer's coin stays at 3000.
                Assert.Equal((1, 3000, 8000), (me.Cash, me.Coin, friend.Coin));

                for (int n = 1; n < 5; n++)
                {
                    // With four added pets the friend has five, so the next pet gift has no slot.
                    s.Server.State.AddPet(friend, n);
                }
                s.Do("send MsgBox(Clone) BtnOk_Pressed", "send shopDlg BtnPetItem_Pressed");
                Buy(s, "shopDlg", "BtnGift_Pressed");
                s.Do("send listitemPrefab(Clone) BtnPresent_Pressed", "send MsgBox(Clone) BtnYes_Pressed", "wait 2");
                Assert.Equal(STable.GetString("@insufficientpetslotother"), s.Message);
                // The refused gift leaves the buyer's coin and the friend's pets unchanged.
                Assert.Equal((3000, 5), (me.Coin, friend.Pets.Count));
                s.Do("send MsgBox(Clone) BtnOk_Pressed");
                Assert.Equal("shopDlg", s.Dialog);
            }
        }

        [Fact]
        public void J31_PackageShopBuysAPackageWithCash()
        {
            using (GameSession s = Lobby())
            {
                GameServer.User me = s.User("dalle");
                s.Do("send MainMenu BtnPackage_Pressed", "wait 1");
                // The package costs 8 cash, 10 down to 2, and sets period item 1, shown as two
                // days remaining.
                Buy(s, "PackageShopDlg");
                Assert.Equal(2, me.Cash);
                Assert.NotEmpty(me.PeriodItems[1]);
                Assert.StartsWith("剩余 2天", Text("PackageShopDlg/PeriodItemDesc/Txt_PeriodDayDesc_01"));
                // No confirmation box is answered here; the refusal message comes straight from
                // the buy button.
                s.Do("send PackageShopDlg BtnBuy_Pressed");
                Assert.Equal(STable.GetString("@insufficientcash"), s.Message);
                Assert.Equal(2, me.Cash);
            }
        }

        [Fact]
        public void J32_PetColourHomeAndHomeItemAreBoughtAndChanged()
        {
            // Starting from 30 cash: colour 8, home 10 and home item 3 bring it to 9.
            using (GameSession s = Lobby((me, _) => me.Cash = 30))
            {
                GameServer.User me = s.User("dalle");
                s.Do("send MainMenu BtnPet_Pressed", "wait 2", "send petDlg ChangePetColorBtn_Pressed", "wait 1");
                Buy(s, "petcolorshopDlg");
                Assert.Equal((22, 103), (me.Cash, me.Pets[0].Color));

                s.Do("send petcolorshopDlg BtnClosePetColorShop_Pressed", "send petDlg ChangHomeBtn_Pressed", "wait 1");
                // The home shop shows a buy button because this home is not owned yet.
                Assert.True(s.Shows("MainMenu/petDlg/petcolorshopDlg/Btn/BtnBuy"));
                Buy(s, "petcolorshopDlg");
                // The bought home 126 is added to the owned list after 125.
                Assert.Equal((12, "125,126"), (me.Cash, me.Home.HaveHomeIndexes));
                Assert.False(s.Shows("MainMenu/petDlg/petcolorshopDlg/Btn/BtnBuy"));
                // Once the home is owned, the buy button is gone and BtnChange equips it, showing
                // the PetHome_02 object.
                Buy(s, "petcolorshopDlg", "BtnChange_Pressed");
                Assert.Equal("126", me.Home.CurHomeIndex);
                Assert.True(s.Shows("PetHome_02(Clone)"));

                // Pressing slot 1 of the new home opens the home item shop for that slot.
                s.Do("send petcolorshopDlg BtnClosePetColorShop_Pressed", "send PetHome_02(Clone)/Slot1 PetHomeItemSlot_Pressed", "wait 1");
                Buy(s, "petcolorshopDlg");
                Buy(s, "petcolorshopDlg", "BtnChange_Pressed");
                // Buying and equipping the item makes 181 the only equipped home item and changes
                // slot 1's sprite.
                Assert.Equal((9, "181"), (me.Cash, me.Home.EquipHomeItems));
                Assert.Equal("PetHome_02_ItemS_01_02", Player.Host.Find("PetHome_02(Clone)/Slot1").GetComponent<tk2dSprite>().CurrentSprite.name);
            }
        }

        [Fact]
        public void J33_APhotoMarkIsBoughtThenSetAsThePhoto()
        {
            using (GameSession s = Lobby((me, _) => me.Cash = 1))
            {
                GameServer.User me = s.User("dalle");
                // Choosing Photo2 and pressing Ok with 1 cash buys that mark: cash 0 and PhotoMark
                // 2.
                s.Do("send dailyRewardDlg BtnClose_Pressed", "wait 1", "send listitemPrefab(Clone) BtnPhoto_Pressed", "send PhotoSettingDlg PhotoItem_Pressed Photo2", "send PhotoSettingDlg BtnOk_Pressed", "wait 2");
                Assert.Equal((0, 2), (me.Cash, me.PhotoMark));
                // After purchase, Photo2 no longer shows its icon.
                Assert.False(s.Shows("MainMenu/Dlg/PhotoSettingDlg/itemlist/Photo2/Icon"));
                // A second Ok sets the owned mark as the photo, so the picture URL becomes "2".
                s.Do("send PhotoSettingDlg BtnOk_Pressed", "wait 2");
                Assert.Equal(STable.GetString("@okinsert"), s.Message);
                Assert.Equal("2", me.PictureUrl);

                // Photo3 needs cash the user no longer has, so it is refused and PhotoMark stays
                // 2.
                s.Do("send MsgBox(Clone) BtnOk_Pressed", "send listitemPrefab(Clone) BtnPhoto_Pressed", "send PhotoSettingDlg PhotoItem_Pressed Photo3", "send PhotoSettingDlg BtnOk_Pressed", "wait 2");
                Assert.Equal(STable.GetString("@insufficientcash"), s.Message);
                Assert.Equal(2, me.PhotoMark);
            }
        }
    }
}
