// Stand-in for the DalleRix game server: the records it keeps in memory (users, pets, messages, notices, coupons, families, challenges).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class User
    {
        public long UserId;
        public string Nickname = string.Empty;
        public string DeviceUid = string.Empty;
        public string LoginId = string.Empty;
        public string Password = string.Empty;
        public string KakaoId = string.Empty;
        public string FacebookId = string.Empty;
        public string Phone = string.Empty;
        public string PictureUrl = string.Empty;
        public string AccessToken = string.Empty;
        public string Platform = string.Empty;
        public string ClientVersion = string.Empty;
        public string DeviceToken = string.Empty;
        public bool Notification = true;
        public bool AllowMsg = true;
        public bool Blocked;
        public int SessionId;
        public DateTime LastLoginTime;

        public int Coin;
        public int Cash;
        public int Life;
        public int MaxLife;
        public long LifeTime;

        public int Level;
        public int Exp;
        public int Score;
        public int WeekScore;
        public int LastWeekScore;
        public int ScoreWeek;
        public int WeekRankCheckedWeek;
        public int TotalScore;
        public int Stage;
        public int HighStage;
        public int HighCombo;
        public int Oh;
        public int Coupon;
        public int Nam;
        public int[] Upgrades = new int[3];
        public string PetHighScore = "-1";
        public int PhotoMark;
        public int ReviewOk;
        public int DayCount;
        public int SessionBest;
        public int InviteCount;
        public int TotalChallenge;
        public int BuyCashAmount;
        public string[] PeriodItems = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        public string Mission = string.Empty;
        public long FamilyId;

        public int CurrentPet;
        public List<Pet> Pets = new List<Pet>();
        public PetHome Home = new PetHome();
        public List<Message> Messages = new List<Message>();
        public List<long> Friends = new List<long>();
        public DailyMission DailyMission;

        public Pet FindPet(int petNum)
        {
            return Pets.Find(p => p.PetNum == petNum);
        }

        public int OwnedPets
        {
            get
            {
                int mask = 0;
                foreach (Pet pet in Pets)
                {
                    mask |= 1 << pet.PetNum;
                }
                return mask;
            }
        }
    }

    public class Pet
    {
        public long PetId;
        public int PetNum;
        public float Joy;
        public float Setiety;
        public float Health;
        public float Clean;
        public float Awake;
        public bool Sleeping;
        public float Exp;
        public long LastUpdateTime;
        public int Color;
    }

    public class PetHome
    {
        public string CurHomeIndex = "125";
        public string HaveHomeIndexes = "125";
        public string EquipHomeItems = string.Empty;
        public string HaveHomeItems = string.Empty;
    }

    public class DailyMission
    {
        public int MissionId;
        public DateTime Date;
        public int Point;
        public int PlayCount;
        public int PlayWithPetCount;
        public int StageCount;
        public int Coin;
        public bool Rewarded;
    }

    public class Message
    {
        public long MsgId;
        public long From;
        public string FromName = string.Empty;
        public long To;
        public int Type;
        public int Info;
        public string Text = string.Empty;
    }

    public class Notice
    {
        public long Id;
        public string Title = string.Empty;
        public string Content = string.Empty;
        public DateTime Date;
    }

    public class Coupon
    {
        public string Code = string.Empty;
        public int Type;
        public int Amount;
        public List<long> UsedBy = new List<long>();
    }

    public class Family
    {
        public long FamilyId;
        public string Name = string.Empty;
        public long MasterId;
        public int MarkId;
        public string CustomMarkUrl = string.Empty;
        public List<long> Members = new List<long>();
    }

    public class Challenge
    {
        public long Id;
        public long ChallengerId;
        public long AccepterId;
        public int ChallengerScore;
        public int AccepterScore;
        public int ChallengerViewOk;
        public int AccepterReviewOk;
        public DateTime Created;
    }

    public class ServerSettings
    {
        public int GuestOk = 1;
        public string ClientVersion = "1.0.0";
        public int ViewPhoneOk = 1;
        public int ReportOk = 1;
        public int CouponOk = 1;
        public int CouponPageOk = 1;
        public int WechatOpen = 1;
        public List<string> WebViews = new List<string>();
        public string ServerMessage = string.Empty;

        public int StartCoin = 3000;
        public int StartCash = 10;
        public int MaxLife = 5;
        public int LifeRespawnMinutes = 15;
        public Pet StartPet = new Pet { PetNum = 0, Joy = 70, Setiety = 70, Health = 100, Clean = 70, Awake = 70 };
        public int DailyMissionCount = 5;
        public int DailyRewardDays = 10;
        public int[] DailyRewards = { 100, 200, 300, 400, 1, 600, 700, 800, 900, 3 };
        public int DailyCashEvery = 5;
        public int RecommendCount = 5;
        public int RankingSize = 100;
        public int EventItemOk;
        public int[] EventItems = new int[10];
        public int[] PetUsePrices = { 500, 600, 700, 800, 1000 };
        public int MoreTimeCash = 5;
        public int ExpPerGame = 1;
        public int[] LevelExps = { 5, 14, 29, 50, 78, 115, 161, 216, 282, 359 };
        public int NamPerCoupon = 25;
        public int FamilyPrice = 50000;
    }
}
