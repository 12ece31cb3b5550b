/*
 * Tests the pet and player rules directly, without a session: stat decay over time, whether a pet
 * may play, item and game-result effects on stats and level, life respawn, and mission state saved
 * to JSON and read back. NewPet builds a pet with all five stats equal whose last update lies a
 * given number of seconds back, and the PetManager calls then update it in place. The mission test
 * loads its data once and reuses it, because Mission keeps it in static state.
 */
using System;
using System.Collections.Generic;
using DalleRix;
using Xunit;

namespace Game.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Items are loaded first because the PetManager rules read item data. The time is stored
        /// with ToBinary, as the server records do.
        /// </summary>
        static PetInfo NewPet(float value, double secondsAgo)
        {
            DataTests.LoadItems();
            PetInfo pet = new PetInfo();
            pet.joy = pet.setiety = pet.health = pet.clean = pet.awake = value;
            pet.lastupdatetime = DateTime.UtcNow.AddSeconds(-secondsAgo).ToBinary();
            return pet;
        }

        [Fact]
        public void PetStatsDecayAtTheRateOfTheirThreshold()
        {
            // Over 1000 seconds from 50, awake drops 5, joy drops 2 and health holds.
            PetInfo pet = NewPet(50, 1000);
            PetManager.UpdateTime(pet, null);
            Assert.Equal(45, pet.awake, 1);
            Assert.Equal(48, pet.joy, 1);
            Assert.Equal(50, pet.health, 1);

            // above 80 clean and awake also raise joy and health, until they fall under 80
            PetInfo fresh = NewPet(90, 4000);
            // From 90 over 4000 seconds awake drops 20 while health rises to 96.
            PetManager.UpdateTime(fresh, null);
            Assert.Equal(70, fresh.awake, 1);
            Assert.Equal(87.83, fresh.joy, 1);
            Assert.Equal(96, fresh.health, 1);

            // a stat that stands on 30 and falls takes the rate below 30 at once
            PetInfo low = NewPet(30, 1000);
            // From 30 over 1000 seconds awake drops 5, joy drops 4 and health drops 7.
            PetManager.UpdateTime(low, null);
            Assert.Equal(25, low.awake, 1);
            Assert.Equal(26, low.joy, 1);
            Assert.Equal(23, low.health, 1);
        }

        [Fact]
        public void TiredOrSleepingPetCannotPlay()
        {
            Assert.True(PetManager.CanPlayGame(NewPet(50, 0)));
            // All stats at 29 are enough to refuse play.
            Assert.False(PetManager.CanPlayGame(NewPet(29, 0)));
            PetInfo sleeping = NewPet(50, 0);
            sleeping.sleeping = true;
            Assert.False(PetManager.CanPlayGame(sleeping));
        }

        [Fact]
        public void ItemsRaiseStatsAndExpUpToTheLevels()
        {
            PetInfo pet = NewPet(95, 0);
            // Item 14 applied once from 95: exp becomes 140, joy caps at 100 and setiety falls to
            // 25, and no level is gained.
            bool levelUp = PetManager.ApplyItem(PetManager.Pet_PlayGame, pet, 14, 1, null);
            Assert.False(levelUp);
            Assert.Equal(140, pet.exp);
            Assert.Equal(100, pet.joy, 1);
            Assert.Equal(25, pet.setiety, 1);

            // Adding 10 exp to 140 reaches level 2 with expRate 0; a further 200 reaches level 3
            // with expRate 1.
            Assert.True(PetManager.ApplyGameResult(pet, 10, null));
            Assert.Equal(2, pet.level);
            Assert.Equal(0, pet.expRate);
            Assert.True(PetManager.ApplyGameResult(pet, 200, null));
            Assert.Equal(3, pet.level);
            Assert.Equal(1, pet.expRate);
        }

        [Fact]
        public void LivesComeBackOnePerRespawnDelayUpToTheMaximum()
        {
            UserInfo user = new UserInfo();
            user.maxlife = 5;
            user.life = 5;
            // Losing 2 of 5 lives leaves 3.
            user.ReduceLife(2);
            Assert.Equal(3, user.GetLife());

            // One respawn delay plus a minute ago gives back one life, 3 to 4.
            user.lifetime = DateTime.UtcNow.AddMinutes(-UserInfo.LifeRespawnDelay - 1).ToBinary();
            Assert.Equal(4, user.GetLife());
            // Ten delays would give back more than the two missing lives, but the count stops at
            // maxlife 5.
            user.lifetime = DateTime.UtcNow.AddMinutes(-10 * UserInfo.LifeRespawnDelay).ToBinary();
            Assert.Equal(5, user.GetLife());
        }

        [Fact]
        public void MissionStatesStartWithTheFirstMissionsAndChange()
        {
            // Mission data is static, so it is loaded only once across tests.
            if (!Mission.IsLoaded())
            {
                Mission.Load(DataTests.ReadData("mission_ch"));
            }

            // An empty string gives the starting state: mission 1 in progress, mission 2 not yet
            // started.
            MissionAnalyzer fresh = new MissionAnalyzer("");
            Assert.Equal(eMissionState.proceed, fresh.getMissionState(1));
            Assert.Equal(eMissionState.none, fresh.getMissionState(2));
            Assert.False(fresh.hasRewardMission());

            fresh.changeState(1, eMissionState.rewardWait);
            Assert.True(fresh.hasRewardMission());
            fresh.changeState(1, eMissionState.complete);
            // Completing mission 1 and adding its next mission must survive the toJSonString round
            // trip below.
            fresh.addNextMission(Mission.getMissionData(1).MissionNextIndex);

            MissionAnalyzer saved = new MissionAnalyzer(fresh.toJSonString());
            Assert.Equal(eMissionState.complete, saved.getMissionState(1));
            Assert.Equal(eMissionState.proceed, saved.getMissionState(2));
            Assert.DoesNotContain(1, saved.getProceedMissionList());
            Assert.Equal(eMissionType.playCount, Mission.getMissionData(4).MissionType);
            Assert.Equal(eRewardType.eCoin, Mission.getMissionData(4).RewardType);
        }
    }
}
