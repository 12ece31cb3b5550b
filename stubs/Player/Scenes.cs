// Stand-in for the game's Unity scenes: for each scene the roots with the game's scripts, and the object fields the scene wires to them.
using System;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        public static void Load(string name)
        {
            switch (name)
            {
                case "Logo": Logo(); break;
                case "Loading": Loading(); break;
                case "MainMenu": MainMenu(); break;
                case "Game": Game(); break;
                // A scene name with no case here throws an ArgumentException in this stub, unlike
                // Unity, where loading a scene that is not in the build logs an error and loads
                // nothing.
                default: throw new ArgumentException("no scene " + name);
            }
        }

        static GameObject Root(string name, Action<GameObject> build, bool active = true)
        {
            GameObject root = PlayerLoop.CreateSceneObject(name);
            root.SetActive(false);
            build(root);
            root.SetActive(active);
            return root;
        }

        static GameObject Child(GameObject parent, string path)
        {
            return parent.transform.Find(path).gameObject;
        }

        static GameObject Wire(GameObject blank, GameObject wired)
        {
            UnityEngine.Object.Destroy(blank);
            return wired;
        }

        static T Wire<T>(T blank, GameObject parent, string path) where T : Component
        {
            UnityEngine.Object.Destroy(blank.gameObject);
            return Child(parent, path).AddComponent<T>();
        }

        static void Common()
        {
            Root("Sounds", go => go.AddComponent<Sounds>());
        }

        static void Logo()
        {
            Common();
            Root("Company", go =>
            {
                Logo_Company01 company = go.AddComponent<Logo_Company01>();
                company.lorlevia = Wire(company.lorlevia, Child(go, "LorleVia"));
            });
            GameObject logoRoot = null;
            logoRoot = Root("Logo", go =>
            {
                Logo logo = go.AddComponent<Logo>();
                LogInID logInId = logo.LogInIdDlg.AddComponent<LogInID>();
                logInId.textfieldId_logInId = Wire(logInId.textfieldId_logInId, logo.LogInIdDlg, "TxtBoxID");
                logInId.textfieldPass_logInId = Wire(logInId.textfieldPass_logInId, logo.LogInIdDlg, "TxtBoxPASS");
                logInId.LogoLogInBtn = Wire(logInId.LogoLogInBtn, Child(go, "Btn/LogInId"));
                logInId.LogoCreateAccount = Wire(logInId.LogoCreateAccount, Child(go, "Btn/CreateAccount"));
                logo.LogInIdDlg.SetActive(false);
                Nickname nickname = logo.NickNameDlg.AddComponent<Nickname>();
                nickname.textfieldNickName = Wire(nickname.textfieldNickName, logo.NickNameDlg, "TxtBox");
                nickname.textfieldId = Wire(nickname.textfieldId, logo.NickNameDlg, "TxtBoxID");
                nickname.textfieldPass = Wire(nickname.textfieldPass, logo.NickNameDlg, "TxtBoxPASS");
                nickname.LogoLogInBtn = Wire(nickname.LogoLogInBtn, Child(go, "Btn/LogInId"));
                nickname.LogoCreateAccount = Wire(nickname.LogoCreateAccount, Child(go, "Btn/CreateAccount"));
                logo.NickNameDlg.SetActive(false);
            });
            Root("Term", go =>
            {
                Term term = go.AddComponent<Term>();
                term.next = Wire(term.next, logoRoot.GetComponent<Logo>().createAccountDlg);
                Child(go, "Terms1").AddComponent<Terms1>();
                Child(go, "Terms2").AddComponent<Terms2>();
            });
        }

        static void Loading()
        {
            Common();
            Root("Loading", go => go.AddComponent<LoadingGUI>());
        }

        static void MainMenu()
        {
            Common();
            Root("MainMenu", go =>
            {
                MainMenuGUI gui = go.AddComponent<MainMenuGUI>();
                Lobby(gui);
                PetRoom(gui);
                PetSelect(gui);
                Shop(gui);
                Missions(gui);
                Friends(gui);
                Challenges(gui);
            });
        }

        static void Challenges(MainMenuGUI gui)
        {
            GameObject dlgs = Child(gui.gameObject, "Dlg");
            Challange challange = Child(dlgs, "Challange").AddComponent<Challange>();
            challange.PetDlg = Wire(challange.PetDlg, gui.subChrDlg);
            FamilyNoDlg no = Child(dlgs, "FamilyNoDlg").AddComponent<FamilyNoDlg>();
            no.itemPrefab.AddComponent<FamilyListItem>();
            FamilyYesDlg yes = Child(dlgs, "FamilyYesDlg").AddComponent<FamilyYesDlg>();
            yes.itemPrefab.AddComponent<FamilyMemberListItem>();
            FamilyMakeBox make = Child(dlgs, "FamilyMakeBox").AddComponent<FamilyMakeBox>();
            foreach (GameObject dlg in new[] { no.gameObject, yes.gameObject })
            {
                MenuBtn opener = Child(gui.gameObject, "Btn" + dlg.name).AddComponent<MenuBtn>();
                opener.menuDlg = Wire(opener.menuDlg, dlg);
                opener.enabled = false;
            }
            foreach (GameObject dlg in new[] { challange.gameObject, no.gameObject, yes.gameObject, make.gameObject })
            {
                dlg.SetActive(false);
            }
        }

        static void Friends(MainMenuGUI gui)
        {
            DalleRix.ListType[][] types = { new[] { DalleRix.ListType.friend, DalleRix.ListType.oh }, new[] { DalleRix.ListType.friend, DalleRix.ListType.total, DalleRix.ListType.recommend }, new[] { DalleRix.ListType.friend } };
            ListDlg[] lists = { gui.listDlg, gui.listDlg_ch, gui.listDlg_kakao };
            for (int d = 0; d < lists.Length; d++)
            {
                Row(lists[d].listitemPrefab.AddComponent<FriendItem>());
                for (int i = 0; i < lists[d].listItems.Length; i++)
                {
                    if (i < types[d].Length)
                    {
                        lists[d].listItems[i].listtype = types[d][i];
                    }
                    else
                    {
                        Wire(lists[d].listItems[i].list.gameObject, null);
                        Wire(lists[d].listItems[i].alarm, null);
                    }
                }
                Array.Resize(ref lists[d].listItems, types[d].Length);
            }
            gui.listDlg.rankingitemPrefab.AddComponent<GoldRankingItem>();
            Row(gui.listDlg_ch.rankingitemPrefab.AddComponent<FriendItem>());
            gui.listDlg_ch.recommendPrefeb.AddComponent<RecommendItem>();
            PlayerLoop.MarkAbsent<FriendItem>(gui.listDlg_ch.recommendPrefeb);
            gui.invitationDlg_ohmygot.AddComponent<FriendInviteDlg>();
            Child(gui.invitationDlg_kakao, "List").AddComponent<Listbox>();
            FriendItem_Invitation invitation = gui.invitationDlg_kakao.AddComponent<FriendInviteKakaoDlg>().listitemPrefab.AddComponent<FriendItem_Invitation>();
            invitation.friendinviteBtn = Wire(invitation.friendinviteBtn, Child(invitation.gameObject, "BtnInvitation"));
            GameObject addBox = (GameObject)Resources.Load("FriendAddBox");
            if (addBox.GetComponents<FriendAddBox>().Length == 0)
            {
                addBox.AddComponent<FriendAddBox>();
            }
            LastRankDlg lastRank = gui.weekRankDlg.GetComponent<LastRankDlg>();
            for (int i = 0; i < lastRank.weekRanking.Length; i++)
            {
                lastRank.weekRanking[i] = Wire(lastRank.weekRanking[i], Child(gui.weekRankDlg, "LastRanking/ListItem0" + (i + 1)));
                Child(lastRank.weekRanking[i], "Photo").AddComponent<Photo>();
            }
            gui.invitationDlg_ohmygot.SetActive(false);
            gui.invitationDlg_kakao.SetActive(false);
        }

        static void Row(FriendItem row)
        {
            GameObject go = row.gameObject;
            row.Bg = Wire(row.Bg.gameObject, Child(go, "ListBG")).transform;
            row.BgMe = Wire(row.BgMe.gameObject, Child(go, "ListMeBG")).transform;
            row.BtnAcceptOffPoint_Friend = Wire(row.BtnAcceptOffPoint_Friend, Child(go, "Btn/BtnAcceptOffPoint_Friend"));
            row.BtnAcceptOffPoint_Me = Wire(row.BtnAcceptOffPoint_Me, Child(go, "Btn/BtnAcceptOffPoint_Me"));
            row.BtnAcceptOnPoint_Me = Wire(row.BtnAcceptOnPoint_Me, Child(go, "Btn/BtnAcceptOnPoint_Me"));
            row.BtnSendPoint = Wire(row.BtnSendPoint, Child(go, "Btn/BtnSendPoint"));
            row.BtnSentPoint = Wire(row.BtnSentPoint, Child(go, "Btn/BtnSentPoint"));
        }

        static void Missions(MainMenuGUI gui)
        {
            Child(gui.gameObject, "BtnMessage").AddComponent<MessageBtn>();
            Child(gui.gameObject, "BtnMission").AddComponent<BtnMissionChecker>().gameObject.AddComponent<Animation>().wrapMode = WrapMode.Loop;
            gui.missionDlg.AddComponent<MissionDlg>().missonItemPrefab.AddComponent<MissionItem>();
            gui.AchiveDlg.AddComponent<AchiveDlg>().achivePrefab.AddComponent<ListItem_Achive>();
            int[] rewards = { 100, 200, 300, 400, 1, 600, 700, 800, 900, 3 };
            GameObject[] days = gui.dailyRewardDlg.GetComponent<DailyRewardDlg>().dailyListObj;
            for (int i = 0; i < days.Length; i++)
            {
                DailyItem day = days[i].GetComponent<DailyItem>();
                day.rewardCount = rewards[i];
                day.showCash = i % 5 == 4;
                day.showCoin = !day.showCash;
            }
            gui.missionDlg.SetActive(false);
            gui.AchiveDlg.SetActive(false);
        }

        static void Shop(MainMenuGUI gui)
        {
            ShopDlg shop = gui.shopDlg.AddComponent<ShopDlg>();
            shop.petBox = Wire(shop.petBox, gui.petboxDlg);
            gui.petboxDlg.AddComponent<PetBox>();
            shop.frienddlg = Wire(shop.frienddlg, gui.gameObject, "FriendDlg");
            shop.frienddlg.listitemPrefab.AddComponent<ListItemPresent>();
            PackageShopDlg package = gui.PackageShopDlg.AddComponent<PackageShopDlg>();
            package.shopDlg = Wire(package.shopDlg, gui.shopDlg);
            PetColorShopDlg colors = gui.petDlg.GetComponent<PetDlg2>().petcolorshopDlg;
            colors.shopDlg = Wire(colors.shopDlg, gui.shopDlg);
            gui.listDlg_ch.listItems[0].listtype = DalleRix.ListType.friend;
            gui.PhotoSettingDlg = Wire(gui.PhotoSettingDlg, Child(gui.gameObject, "Dlg/PhotoSettingDlg"));
            gui.PhotoSettingDlg.AddComponent<ShopItem>();
            Component photo = gui.PhotoSettingDlg.AddComponent(typeof(ShopItem).Assembly.GetType("PhotoSettingDlg"));
            System.Reflection.FieldInfo photoShop = photo.GetType().GetField("shopDlg"), list = photo.GetType().GetField("itemlist"), selected = photo.GetType().GetField("selected");
            photoShop.SetValue(photo, Wire((GameObject)photoShop.GetValue(photo), gui.shopDlg));
            selected.SetValue(photo, Wire(((Component)selected.GetValue(photo)).gameObject, null));
            for (int i = 0; i < 15; i++)
            {
                PhotoSetting_Item item = Child((GameObject)list.GetValue(photo), "Photo" + (i + 1)).AddComponent<PhotoSetting_Item>();
                item.selectphotonum_itemnum = i + 1;
                item.selectphotonum_itemid = 260 + i;
            }
            foreach (GameObject dlg in new[] { gui.shopDlg, gui.PackageShopDlg, gui.PhotoSettingDlg, shop.frienddlg.gameObject, colors.gameObject })
            {
                dlg.SetActive(false);
            }
        }

        static void PetSelect(MainMenuGUI gui)
        {
            PetDlg select = gui.subChrDlg.AddComponent<PetDlg>();
            select.shopDlg = Wire(select.shopDlg, gui.shopDlg);
        }

        static void Game()
        {
            Common();
            Root("Main Camera", go =>
            {
                go.tag = "MainCamera";
                go.transform.position = new Vector3(0f, 0f, -10f);
                go.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
            });
            Root("Milk", go => go.AddComponent<Milk>());
            Root("JewelyBox", go => go.AddComponent<JewelyBox>());
            Root("Game", go =>
            {
                GameObject field = Child(go, "Board");
                Grid grid = field.AddComponent<Grid>();
                grid.start.transform.position = new Vector3(-300f, 300f, 0f);
                grid.end.transform.position = new Vector3(300f, -300f, 0f);
                Board board = field.AddComponent<Board>();
                board.testSpecial = Wire(board.testSpecial, null);
                board.testBallKind = Ball.BallKind.Normal;
                PetSlot slot = board.pet;
                board.pet = null;
                slot.specialPrefabs = Array.ConvertAll(new int[5], pet => slot.specialPrefabs[0]);
                Ball ball = grid.ballPrefab.GetComponent<Ball>();
                ball.expEffectPrefabs = Array.ConvertAll(ball.tileBase, tile => ball.expEffectPrefabs[0]);
                board.coinPrefab.AddComponent<Coin>();
                iTweenPath gaugePath = board.timeGauge.gameObject.AddComponent<iTweenPath>();
                gaugePath.pathName = "TimeGaugeChr";
                gaugePath.nodes.AddRange(new[] { new Vector3(-280f, 400f, 0f), new Vector3(280f, 400f, 0f) });
                GuidePath guide = field.AddComponent<GuidePath>();
                foreach (GameObject prefab in new[] { grid.ballPrefab, grid.ballPrefabChina, board.coinPrefab, guide.guideCenterEffect })
                {
                    prefab.AddComponent<TimedDestroy>().enabled = false;
                }
                board.SpItems.AddComponent<SpItems>();
                foreach (GameObject help in new[] { board.helpDlg, board.helpDlg_Ch })
                {
                    help.AddComponent<Help>().optionName = "Help_Game";
                    help.SetActive(false);
                }
                MoreTime moreTime = board.moreTimeDlg.AddComponent<MoreTime>();
                moreTime.gameOverDlg = Wire(moreTime.gameOverDlg, board.gameOverDlg);
                Child(moreTime.chrRankUp, "UpRanker");
                board.moreTimeDlg.SetActive(false);
                GameOver gameOver = board.gameOverDlg.AddComponent<GameOver>();
                gameOver.boastDlg = Wire(gameOver.boastDlg, Child(go, "BoastDlg"));
                gameOver.levelUpDlg = Wire(gameOver.levelUpDlg, Child(go, "LevelUpDlg"));
                gameOver.rankingUpDlg = Wire(gameOver.rankingUpDlg, Child(go, "RankingUpDlg"));
                gameOver.levelUpDlg.AddComponent<GameOverLevelUp>().boastDlg = gameOver.boastDlg;
                gameOver.rankingUpDlg.AddComponent<GameOverRankingUp>().boastDlg = gameOver.boastDlg;
                gameOver.boastDlg.AddComponent<GameOverBoast>();
                foreach (GameObject dlg in new[] { board.gameOverDlg, gameOver.boastDlg, gameOver.levelUpDlg, gameOver.rankingUpDlg })
                {
                    dlg.SetActive(false);
                }
                Pause pause = board.pauseBtn.AddComponent<Pause>();
                Child(board.pauseBtn, "Btn_Pause");
                Child(board.pauseBtn, "Btn_Replay");
                pause.gameMenu = Wire(pause.gameMenu, Child(go, "GameMenu"));
                pause.gameMenu.AddComponent<GameMenu>().helpDlg = board.helpDlg;
                pause.gameMenu.SetActive(false);
            });
        }

        static void PetRoom(MainMenuGUI gui)
        {
            PetDlg2 room = gui.petDlg.AddComponent<PetDlg2>();
            room.shopDlg = Wire(room.shopDlg, gui.shopDlg);
            gui.CashPetHome = Wire(gui.CashPetHome, room.topMenu, "CashPetHome");
            gui.CoinPetHome = Wire(gui.CoinPetHome, room.topMenu, "CoinPetHome");
            room.petHome.curPetColorShopDlg = Unset(room.petHome.curPetColorShopDlg);
            Child(gui.petDlg, "Inventory").transform.localPosition = new Vector3(0f, -4f, 0f);
            room.petlistDlg.AddComponent<PetListDlg>();
            Child(room.petlistDlg, "PetDesc").AddComponent<PetListDescDlg>();
            room.petlistDlg.SetActive(false);
            Child(gui.petDlg, "PetDesc/PetDesc").AddComponent<PetSkillDesc>();
            for (int i = 1; i <= 5; i++)
            {
                Child(gui.petDlg, "Pets/BtnPet" + i + "/Btn");
            }
            gui.petDlg.SetActive(false);
            GameObject button = (GameObject)Resources.Load("BtnInventory"), drag = (GameObject)Resources.Load("PetDragItem");
            if (button.GetComponents<BtnInventory>().Length == 0)
            {
                BtnInventory inventoryButton = button.AddComponent<BtnInventory>();
                inventoryButton.petDlg = Unset(inventoryButton.petDlg);
                PetDragItem dragItem = drag.AddComponent<PetDragItem>();
                dragItem.petDlg = Unset(dragItem.petDlg);
            }
            for (int n = 1; n <= 5; n++)
            {
                Child((GameObject)Resources.Load("Model/FBX/Pet0" + n + "_M"), "Bone005");
                Child((GameObject)Resources.Load("Model/FBX/Pet0" + n + "_L"), "Bip001 Head");
            }
            for (int n = 1; n <= 3; n++)
            {
                GameObject home = (GameObject)Resources.Load("PetHome/PetHome_0" + n);
                if (home.GetComponents<PetHome_Base>().Length == 0)
                {
                    PetHome_Base homeBase = home.AddComponent<PetHome_Base>();
                    homeBase.homeNumber = n;
                    homeBase.curPetColorShopDlg = Unset(homeBase.curPetColorShopDlg);
                    for (int slot = 1; slot <= 4; slot++)
                    {
                        PetHome_Item item = Child(home, "Slot" + slot).AddComponent<PetHome_Item>();
                        item.slotNumber = slot;
                        item.petcolorshopdlg = Unset(item.petcolorshopdlg);
                    }
                    Child(home, "ChangeAlert").SetActive(false);
                }
            }
            GameObject group = Child(gui.gameObject, "LobbyPetGroup");
            Array.ForEach(gui.lobbyPet, blank => UnityEngine.Object.DestroyImmediate(blank.gameObject));
            gui.lobbyPet = new LobbyPet[5];
            for (int i = 0; i < 5; i++)
            {
                gui.lobbyPet[i] = Child(group, "LobbyPet" + (i + 1)).AddComponent<LobbyPet>();
            }
            group.AddComponent<LobbyPetGroup>();
            PetInventoryDlg inventory = Child(gui.gameObject, "PetInventoryDlg").AddComponent<PetInventoryDlg>();
            inventory.btnPrefab.AddComponent<PetInventoryBtn>();
            inventory.gameObject.SetActive(false);
            Child(gui.gameObject, "LobbyJewelryBox").AddComponent<LobbyJewelryBox>();
            JewerlyInventoryDlg jewels = Child(gui.gameObject, "JewerlyInventoryDlg").AddComponent<JewerlyInventoryDlg>();
            jewels.listitemPrefab.AddComponent<JewerlyListItem>();
            Child(jewels.gameObject, "List").AddComponent<Listbox>();
            jewels.gameObject.SetActive(false);
            Child(gui.petboxDlg, "RandomBox").AddComponent<RandomBox>();
            Child(gui.petboxDlg, "BtnClose").AddComponent<tk2dButton>();
        }

        static T Unset<T>(T blank) where T : Component
        {
            Wire(blank.gameObject, null);
            return null;
        }

        static void Lobby(MainMenuGUI gui)
        {
            gui.webviewdlg = Wire(gui.webviewdlg, gui.gameObject, "WebWiew");
            foreach (GameObject dlg in new[] { gui.listDlg.gameObject, gui.listDlg_ch.gameObject, gui.listDlg_kakao.gameObject, gui.subChrDlg, gui.messageDlg, gui.petboxDlg, gui.weekRankDlg,
                gui.dailyRewardDlg, gui.optionDlg, gui.helpLobby, gui.helpLobby_ch, gui.helpLobby_kakao, gui.helpPetHome, gui.helpPetHome_ch, gui.adminAlert, gui.noticedlg, gui.noticecontentdlg, gui.webviewdlg.gameObject })
            {
                dlg.SetActive(false);
            }
            Child(gui.lifeBar.gameObject, "TimePanel").AddComponent<TimePanel>();
            DailyRewardDlg daily = gui.dailyRewardDlg.AddComponent<DailyRewardDlg>();
            daily.dailyListObj = new GameObject[10];
            for (int i = 0; i < daily.dailyListObj.Length; i++)
            {
                daily.dailyListObj[i] = Child(gui.dailyRewardDlg, "dailyListObj" + i);
                daily.dailyListObj[i].AddComponent<DailyItem>();
            }
            foreach (GameObject help in new[] { gui.helpLobby, gui.helpLobby_ch, gui.helpLobby_kakao })
            {
                help.AddComponent<Help>().optionName = "HelpLobby";
            }
            foreach (GameObject help in new[] { gui.helpPetHome, gui.helpPetHome_ch })
            {
                help.AddComponent<Help>().optionName = "HelpPetHome";
            }
            AlertAdmin alert = gui.adminAlert.AddComponent<AlertAdmin>();
            alert.messageDlg = Wire(alert.messageDlg, gui.messageDlg);
            gui.messageDlg.AddComponent<MessageDlg>().listitemPrefab.AddComponent<ListItemMsg>();
            gui.weekRankDlg.AddComponent<LastRankDlg>();
            Listitem_option option = gui.optionDlg.AddComponent<OptionDlg>().listitemPrefab.AddComponent<Listitem_option>();
            option.btnpush = Wire(option.btnpush, Child(option.gameObject, "BtnPush"));
            string[] names = { "Bgm", "Sound", "HelpAllOff", "Vibration", "Notification" };
            GameObject[] buttons = { option.btnbgm, option.btneffectsound, option.btnhelp, option.btnvibration, option.btnpush };
            for (int i = 0; i < names.Length; i++)
            {
                buttons[i].AddComponent<OptionBtn>().optionName = names[i];
            }
            NoticeDlg notices = gui.noticedlg.AddComponent<NoticeDlg>();
            notices.noticecontentDlg = Wire(notices.noticecontentDlg, gui.noticecontentdlg);
            notices.listitemPrefab.AddComponent<ListItemNotice>();
            NoticeContentDlg content = gui.noticecontentdlg.AddComponent<NoticeContentDlg>();
            content.noticeDlg = Wire(content.noticeDlg, gui.noticedlg);
            content.listitemPrefab.AddComponent<ListItem_Content>();
        }
    }
}
