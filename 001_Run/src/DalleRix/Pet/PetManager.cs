/*
 * Simulates a pet's five stats (joy, setiety, health, clean and awake, each kept in 0..100) and
 * its experience level over real elapsed time. Init caches rate and effect rows from ItemDB.
 * UpdateTime replays the time since the pet's last stamp in segments: UpdateDeltaValues picks
 * per-second rates from the band each stat is in, and GetNextChangeTime finds when the next band
 * change happens. ApplyItem, ApplyGameResult and CanPlayGame call UpdateTime first, so their
 * changes land on up-to-date stats. Init must run before any of these, since they read the cached
 * rows.
 */
using System;

using System.Collections.Generic;

using System.Linq;

namespace DalleRix
{
    public static class PetManager
    {
        /// <summary>
        /// Band limits for stats: strictly below 30 counts as low and strictly above 80 as high.
        /// CanPlayGame also uses 30 as its minimum.
        /// </summary>
        public const int LowStandard = 30;
        public const int HighStandard = 80;
        
        /// <summary>
        /// Indexes into the val and delta arrays; eMax is their length.
        /// </summary>
        public const int eJoy = 0;
        public const int eSetiety = 1;
        public const int eHealth = 2;
        public const int eClean = 3;
        public const int eAwake = 4;
        public const int eMax = 5;
        /// <summary>
        /// Filled once by Init. UpdateTime treats the stat fields of these rows as per-second
        /// rates, while Pet_PlayGame and Pet_Init supply an item effect and starting values.
        /// </summary>
        public static ItemDB.ItemData Pet_Sleep;
        public static ItemDB.ItemData Pet_Awake;
        public static ItemDB.ItemData Pet_PlayGame;
        public static ItemDB.ItemData Pet_Init;
        public static ItemDB.ItemData Pet_CleanHigh;
        public static ItemDB.ItemData Pet_CleanLow;
        public static ItemDB.ItemData Pet_AwakeHigh;
        public static ItemDB.ItemData Pet_AwakeLow;
        public static ItemDB.ItemData Pet_SetietyHigh;
        public static ItemDB.ItemData Pet_SetietyLow;
        public static ItemDB.ItemData Pet_JoyHigh;
        public static ItemDB.ItemData Pet_JoyLow;
        public static ItemDB.ItemData Pet_HealthHigh;
        public static ItemDB.ItemData Pet_HealthLow;

        /// <summary>
        /// Experience needed for each level up: 150 to reach level 2 and 200 more to reach level 3,
        /// so TotalExp is 350.
        /// </summary>
        static private int[] maxExps = new int[] { 150, 200 };

        public static int TotalExp
        {
            get
            {
                return maxExps.Sum();
            }
        }

        public static T Clamp<T>(T val, T min, T max) where T : IComparable<T>
        {
            if (val.CompareTo(min) < 0) return min;
            else if (val.CompareTo(max) > 0) return max;
            else return val;
        }


        /// <summary>
        /// Returns progress within the current level as 0..1, or 1 at the top level. For exp 160
        /// the level is 2; the 150 spent on level 1 is subtracted, and 10 / 200 gives 0.05.
        /// </summary>
        public static float GetExpRate(IPet pet)
        {
            int curLevel = GetLevel(pet);
            if (curLevel > maxExps.Length) return 1;

            int passLevelExp = 0;
            for (int i = 0; i < curLevel - 1; i++)
            {
                passLevelExp += maxExps[i];
            }
            float nextLevelExp = maxExps[curLevel - 1];

            float rate = pet.exp - passLevelExp;

            return Clamp<float>(rate / nextLevelExp, 0, 1);
        }

        public static bool inited = false;
        public static void Init()
        {
            if (inited) return;
            inited = true;
            
            Pet_Sleep = ItemDB.GetItemData("Pet_Sleep");
            Pet_Awake = ItemDB.GetItemData("Pet_Awake");
            Pet_PlayGame = ItemDB.GetItemData("Pet_PlayGame");

            // 초기 값 아이템
            Pet_Init = ItemDB.GetItemData("Pet_Init");

            Pet_CleanHigh = ItemDB.GetItemData("Pet_CleanHigh");
            Pet_CleanLow = ItemDB.GetItemData("Pet_CleanLow");

            Pet_AwakeHigh = ItemDB.GetItemData("Pet_AwakeHigh");
            Pet_AwakeLow = ItemDB.GetItemData("Pet_AwakeLow");

            Pet_SetietyHigh = ItemDB.GetItemData("Pet_SetietyHigh");
            Pet_SetietyLow = ItemDB.GetItemData("Pet_SetietyLow");

            Pet_JoyHigh = ItemDB.GetItemData("Pet_JoyHigh");
            Pet_JoyLow = ItemDB.GetItemData("Pet_JoyLow");

            Pet_HealthHigh = ItemDB.GetItemData("Pet_HealthHigh");
            Pet_HealthLow = ItemDB.GetItemData("Pet_HealthLow");
        }
        
        /// <summary>
        /// Subtracts each threshold in turn until exp goes negative, so exp 149 gives 1, exp 150
        /// gives 2, and 350 or more gives 3.
        /// </summary>
        public static int GetLevel(IPet pet) {
            float exp = pet.exp;
            int level = 1;
            foreach (int need in maxExps) {
                exp -= need;
                if (exp < 0)
                    return level;
                level ++;
            }
            return maxExps.Length + 1;
        }
        
        /// <summary>
        /// 아이템
        /// </summary>
        /// <returns></returns>
        public static bool ApplyItem(ItemDB.ItemData itemdata, IPet pet, float num, float hasPeriodItem_04, PetHome pethome)
        {
            UpdateTime(pet, pethome);
            
            bool leveluped = false;
            int prelevel = GetLevel(pet);
            pet.exp += itemdata.PetExp * num;
            int curlevel = GetLevel(pet);

            leveluped = !(prelevel == curlevel); // 레벨업은 다른 레벨이 되는 것

            // USE - 기존 값에서 추가 시간경과 보정치_어빌계산.
            pet.joy = Clamp<float>(pet.joy + itemdata.Joy * hasPeriodItem_04 * num, 0, 100);
            pet.setiety = Clamp<float>(pet.setiety + itemdata.Setiety * num * hasPeriodItem_04, 0, 100);
            pet.health = Clamp<float>(pet.health + itemdata.Health * num * hasPeriodItem_04, 0, 100);
            pet.clean = Clamp<float>(pet.clean + itemdata.Clean * num * hasPeriodItem_04, 0, 100);
            pet.awake = Clamp<float>(pet.awake + itemdata.Awake * num * hasPeriodItem_04, 0, 100);
            return leveluped;
        }
        
        /// <summary>
        /// 게임 결과물
        /// </summary>
        /// <returns></returns>
        public static bool ApplyGameResult(IPet pet, float num, PetHome pethome)
        {
            UpdateTime(pet, pethome);
            
            bool leveluped = false;
            int prelevel = GetLevel(pet);
            pet.exp += num;
            int curlevel = GetLevel(pet);
            leveluped = !(prelevel == curlevel); // 레벨업은 다른 레벨이 되는 것
            return leveluped;
        }
        
        
        /// <summary>
        /// Treats a zero or negative time as never, so only future crossings count. If both times
        /// are non-positive, the result is float.MaxValue.
        /// </summary>
        static float MinIfPlus(float a, float b)
        {
            if (a <= 0) a = float.MaxValue;
            if (b <= 0) b = float.MaxValue;
            return System.Math.Min(a, b);
        }


        /// <summary>
        /// 현재 수치로부터 다음번에 레벨에 변동이 올때까지의 초를 구하는 함수
        /// </summary>
        /// <param name="val">펫의 현재 수치</param>
        /// <param name="delta">초당 변화량</param>
        /// <returns>구해진 초</returns>
        static float GetNextChangeTime(IPet pet, float[] val, float[] delta)
        {
            UpdateDeltaValues(pet, val, delta);

            // A stat sitting exactly on 30 or 80 belongs to no band. It is nudged one second along
            // its current rate and delta is recomputed from that, giving the rate of the band it
            // is moving into.
            float[] heading = (float[])val.Clone();
            for (int i = 0; i < eMax; i++)
                if (val[i] == LowStandard || val[i] == HighStandard) heading[i] += delta[i];
            UpdateDeltaValues(pet, heading, delta);

            float nextChangedLevelTime = float.MaxValue;


            // For each moving stat, this finds the time to reach 80 and the time to reach 30. For
            // example, clean 50 falling 0.01 per second gives -3000 (ignored) and 2000, so 2000
            // seconds. A stat already on a limit yields 0, which MinIfPlus ignores, so
            // UpdateTime's loop can't stall there.
            for (int i = 0; i < eMax; i++)
            {
                if (delta[i] == 0) continue;
                nextChangedLevelTime = MinIfPlus(nextChangedLevelTime, (HighStandard - val[i]) / delta[i]);
                nextChangedLevelTime = MinIfPlus(nextChangedLevelTime, (LowStandard - val[i]) / delta[i]);
            }

            return nextChangedLevelTime;
        }

        
        
        
        /// <summary>
        /// Resets delta, then for clean, awake, setiety and joy adds the Low row when the stat is
        /// below 30 or the High row when it is above 80. It always adds the Sleep or Awake row
        /// according to pet.sleeping; health has no band of its own.
        /// </summary>
        static void UpdateDeltaValues(IPet pet, float[] val, float[] delta)
        {
            for (int i = 0; i < eMax; i++)
                delta[i] = 0;


            if (val[eClean] < LowStandard)
            {
                Add(delta, Pet_CleanLow);
            }
            else if (val[eClean] > HighStandard)
            {
                Add(delta, Pet_CleanHigh);

            }
            if(val[eAwake] < LowStandard)
            {
                Add(delta, Pet_AwakeLow);
                
            }
            else if(val[eAwake] > HighStandard)
            {
                Add(delta, Pet_AwakeHigh);

            }
            if (val[eSetiety] < LowStandard)
            {
                Add(delta, Pet_SetietyLow);
            }
            else if(val[eSetiety] > HighStandard)
            {
                Add(delta, Pet_SetietyHigh);
            }

            if (val[eJoy] < LowStandard)
            {
                Add(delta, Pet_JoyLow);
            }
            else if(val[eJoy] > HighStandard)
            {
                Add(delta, Pet_JoyHigh);
            }

            // 건강은 어빌이 없으므로... 체력 변화
            if (pet.sleeping)
            {
                Add(delta, Pet_Sleep);
            }
            else
            {
                Add(delta, Pet_Awake);
            }
        }
        


        static void Add(float[] delta, ItemDB.ItemData itemdata)
        {
            delta[eAwake] += itemdata.Awake;
            delta[eClean] += itemdata.Clean;
            delta[eHealth] += itemdata.Health;
            delta[eJoy] += itemdata.Joy;
            delta[eSetiety] += itemdata.Setiety;
        }


        /// <summary>
        /// 펫마다 있는 수치를 현재 시간 기준으로 갱신시킨다.
        /// 게임을 오래 안켜뒀을 경우 등...
        /// </summary>
        /// <param name="pet"></param>
        public static void UpdateTime(IPet pet, PetHome pethome)
        {
            // Elapsed seconds since the stored stamp, which is a DateTime.ToBinary value. A stamp
            // in the future gives a negative time, and the loop below is skipped.
            float validtime = (float)(DateTime.UtcNow - DateTime.FromBinary(pet.lastupdatetime)).TotalSeconds;
            
            float inputvalidtime= validtime;

            float[] val = new float[eMax];
            float[] delta = new float[eMax];
            
            val[eAwake] = pet.awake;
            val[eClean] = pet.clean;
            val[eHealth] = pet.health;
            val[eJoy] = pet.joy;
            val[eSetiety] = pet.setiety;
            
            
            // Advances in segments whose rates stay constant. With 3000 seconds left and a change
            // due in 2000, the stats move by 2000 × delta, 1000 seconds remain, and the rates are
            // recomputed. If nothing will cross a limit, next is float.MaxValue and the remaining
            // time is used in one step.
            while (validtime > 0)
            {
                // 청건시상 중에 경과 시간안에
                // 레벨이 변하는데 걸리는 시간_ 가장 짧은것은?
                
                float next = GetNextChangeTime(pet, val, delta);

                if (next > validtime)
                {
                    next = validtime;
                    validtime = 0;
                }
                else
                {
                    validtime -= next;
                }

                for (int nIndex = 0; nIndex < eMax; nIndex++)
                {
                    val[nIndex] += delta[nIndex] * next;
                    val[nIndex] = Clamp<float>(val[nIndex], 0, 100);
                }
            }

            pet.awake = val[eAwake];
            pet.clean = val[eClean];
            pet.health = val[eHealth];
            pet.joy = val[eJoy];
            pet.setiety = val[eSetiety];

            
            // Home and accessory Recoverytime values are summed and applied as one rate over the
            // whole elapsed time, outside the segmented replay. The results may therefore exceed
            // 100 until the cap below.
            if (pethome != null)
            {
                // 홈 자체의 회복보정치_어빌적용.
                ItemDB.ItemData itemHomeData = ItemDB.GetItemData ( pethome.getCurHomeIndex() );

                float fAddRecoveryTime = 0;
                if (null != itemHomeData)
                {
                    fAddRecoveryTime += itemHomeData.Recoverytime;
                }

                // 착용 악세서리 아이템 회복보정치_어빌적용.
                List<int> itemHomeAccessoryList = pethome.getCurHomeEquipItems();
                foreach (int nAccessoryTempData in itemHomeAccessoryList)
                {
                    ItemDB.ItemData itemData = ItemDB.GetItemData (nAccessoryTempData);
                    if (null != itemData)
                    {
                        fAddRecoveryTime += itemData.Recoverytime;
                    }
                }

                pet.awake += fAddRecoveryTime * inputvalidtime;
                pet.clean += fAddRecoveryTime * inputvalidtime;
                pet.health += fAddRecoveryTime * inputvalidtime;
                pet.joy += fAddRecoveryTime * inputvalidtime;
                pet.setiety += fAddRecoveryTime * inputvalidtime;
            
            }



            // 5시간 이상 꺼뒀으면 각각 +10 해준다.
			float fValidTotalTime = (float)(DateTime.UtcNow - DateTime.FromBinary(pet.lastupdatetime)).TotalSeconds;
			// When the pet was away more than 18000 seconds, any stat below 10 becomes min(stat +
			// 10, 10), so 3 and 0 both end at 10. Stats at 10 or more are unchanged.
			if (fValidTotalTime > 5*60*60)
            {
                if (pet.awake < 10)
                {
                    pet.awake = Clamp<float>(pet.awake + 10, 0, 10);
                }
                
                if(pet.clean < 10)
                {
                    pet.clean = Clamp<float>(pet.clean + 10, 0, 10);
                }

                if(pet.health < 10)
                {
                    pet.health = Clamp<float>(pet.health + 10, 0, 10);
                }

                if (pet.joy < 10)
                {
                    pet.joy = Clamp<float>(pet.joy + 10, 0, 10);
                }

                if(pet.setiety < 10)
                {
                    pet.setiety = Clamp<float>(pet.setiety + 10, 0, 10);
                }
            }

            // Final upper cap after home recovery; there is no lower clamp at this step.
            if (pet.awake >= 100) pet.awake = 100;
            if (pet.clean >= 100) pet.clean = 100;
            if (pet.health >= 100) pet.health = 100;
            if (pet.joy >= 100) pet.joy = 100;
            if (pet.setiety >= 100) pet.setiety = 100;
            
            // Restamping means an immediate second call sees almost no elapsed time, as when
            // PlayGame's ApplyItem follows CanPlayGame.
            pet.lastupdatetime = DateTime.UtcNow.ToBinary();
        }

        /// <summary>
        /// Refreshes the stats without home recovery, then requires the pet to be awake and health,
        /// joy, awake and setiety all to be at least 30. Clean is not checked.
        /// </summary>
        public static bool CanPlayGame(IPet pet)
        {
            UpdateTime(pet, null);

            if (pet.sleeping) return false;
            if (pet.health < LowStandard) return false; // 30 넘으란다,
            if (pet.joy < LowStandard) return false;
            if (pet.awake < LowStandard) return false;
            if (pet.setiety < LowStandard) return false;
            
            return true;
        }
        
        /// <summary>
        /// Even when refused, the stats have already been advanced by CanPlayGame's UpdateTime. On
        /// success, the Pet_PlayGame row is applied once at full strength.
        /// </summary>
        public static bool PlayGame(IPet pet)
        {
            if (CanPlayGame(pet) == false)
            {
                return false;
            }

            ApplyItem(Pet_PlayGame, pet, 1, 1, null);
            return true;
        }

        /// <summary>
        /// Copies the Pet_Init stat values and stamps the current time so the next UpdateTime
        /// counts from now. Exp and sleeping are left alone.
        /// </summary>
        public static void SetInitValue(IPet pet)
        {
            pet.awake = Pet_Init.Awake;
            pet.clean = Pet_Init.Clean;
            pet.health = Pet_Init.Health;
            pet.joy = Pet_Init.Joy;
            pet.setiety = Pet_Init.Setiety;
            pet.lastupdatetime = DateTime.UtcNow.ToBinary();
        }


    }
}
