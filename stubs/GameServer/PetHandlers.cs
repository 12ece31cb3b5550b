// Stand-in for the DalleRix game server: the pet paths (give an item, sleep and wake, select, refresh) and the pet rules they apply.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class PetHandlers
    {
        static readonly string[] CareTypes = { "PetFood", "PetBath", "PetCure", "PetWakeUp", "PetToy" };

        readonly ServerState State;

        public PetHandlers(ServerState state)
        {
            State = state;
        }

        public string GiveItemToPet(Request r, User user)
        {
            Pet pet = user.Pets.Find(p => p.PetId == r.Long("petid"));
            Item item = Items.Find(r.Int("itemid"));
            if (pet == null || item == null || !CareTypes.Contains(item.Type))
            {
                return "ERROR NOTFOUND";
            }
            if (user.Coin < item.Coin)
            {
                return "ERROR NOMONEY";
            }
            PetRules.Update(pet, user.Home, State.Now);
            user.Coin -= item.Coin;
            pet.Exp += item.PetExp;
            pet.Joy = PetRules.Clamp(pet.Joy + item.Joy);
            pet.Setiety = PetRules.Clamp(pet.Setiety + item.Setiety);
            pet.Health = PetRules.Clamp(pet.Health + item.Health);
            pet.Clean = PetRules.Clamp(pet.Clean + item.Clean);
            pet.Awake = PetRules.Clamp(pet.Awake + item.Awake);
            return PetAnswer(user, pet);
        }

        public string SetSleep(Request r, User user)
        {
            Pet pet = user.Pets.Find(p => p.PetId == r.Long("petid"));
            if (pet == null)
            {
                return "ERROR NOTFOUND";
            }
            PetRules.Update(pet, user.Home, State.Now);
            pet.Sleeping = r.Bool("sleep");
            return PetAnswer(user, pet);
        }

        public string SelectPet(Request r, User user)
        {
            Pet pet = user.FindPet(r.Int("petnum", -1));
            if (pet == null)
            {
                return "ERROR NOTFOUND";
            }
            user.CurrentPet = pet.PetNum;
            return Answers.Json(new Dictionary<string, object> { ["pet"] = user.CurrentPet });
        }

        public string RePetState(Request r, User user)
        {
            foreach (Pet pet in user.Pets)
            {
                PetRules.Update(pet, user.Home, State.Now);
            }
            return Answers.Json(new Dictionary<string, object> { ["petList"] = user.Pets.Select(Answers.Pet).ToList() });
        }

        static string PetAnswer(User user, Pet pet)
        {
            return Answers.Json(new Dictionary<string, object>
            {
                ["petInfo"] = Answers.Pet(pet),
                ["mission"] = user.Mission,
                ["coin"] = user.Coin,
            });
        }
    }

    public static class PetRules
    {
        const float Low = 30, High = 80;

        public static float Clamp(float value)
        {
            return Math.Clamp(value, 0f, 100f);
        }

        public static bool CanPlay(Pet pet)
        {
            return !pet.Sleeping && pet.Health >= Low && pet.Joy >= Low && pet.Awake >= Low && pet.Setiety >= Low;
        }

        // The stats at `now`: per-second rates from the Pet_* rows, changing as a stat crosses 30 or 80, plus the home's recovery.
        public static void Update(Pet pet, PetHome home, DateTime now)
        {
            float elapsed = (float)(now - DateTime.FromBinary(pet.LastUpdateTime)).TotalSeconds;
            float[] v = { pet.Joy, pet.Setiety, pet.Health, pet.Clean, pet.Awake };
            for (float left = elapsed; left > 0;)
            {
                float[] d = Rates(v, pet.Sleeping);
                float next = float.MaxValue;
                for (int i = 0; i < v.Length; i++)
                {
                    foreach (float edge in new[] { High, Low })
                    {
                        float t = d[i] == 0 ? 0 : (edge - v[i]) / d[i];
                        next = t > 0 ? Math.Min(next, t) : next;
                    }
                }
                next = Math.Min(next, left);
                left -= next;
                for (int i = 0; i < v.Length; i++)
                {
                    v[i] = Clamp(v[i] + d[i] * next);
                }
            }
            float recovery = Math.Max(elapsed, 0) * HomeRecovery(home);
            v = v.Select(x => x + recovery).ToArray();
            if (elapsed > 5 * 60 * 60)
            {
                v = v.Select(x => x < 10 ? Math.Clamp(x + 10, 0, 10) : x).ToArray();
            }
            pet.Joy = Math.Min(v[0], 100);
            pet.Setiety = Math.Min(v[1], 100);
            pet.Health = Math.Min(v[2], 100);
            pet.Clean = Math.Min(v[3], 100);
            pet.Awake = Math.Min(v[4], 100);
            pet.LastUpdateTime = now.ToBinary();
        }

        static float[] Rates(float[] v, bool sleeping)
        {
            float[] d = new float[5];
            Add(d, v[3] < Low ? "Pet_CleanLow" : v[3] > High ? "Pet_CleanHigh" : null);
            Add(d, v[4] < Low ? "Pet_AwakeLow" : v[4] > High ? "Pet_AwakeHigh" : null);
            Add(d, v[1] < Low ? "Pet_SetietyLow" : v[1] > High ? "Pet_SetietyHigh" : null);
            Add(d, v[0] < Low ? "Pet_JoyLow" : v[0] > High ? "Pet_JoyHigh" : null);
            Add(d, sleeping ? "Pet_Sleep" : "Pet_Awake");
            return d;
        }

        static void Add(float[] d, string row)
        {
            Item rate = row == null ? null : Items.Find(row);
            if (rate != null)
            {
                d[0] += rate.Joy;
                d[1] += rate.Setiety;
                d[2] += rate.Health;
                d[3] += rate.Clean;
                d[4] += rate.Awake;
            }
        }

        static float HomeRecovery(PetHome home)
        {
            Item current = int.TryParse(home.CurHomeIndex, out int id) ? Items.Find(id) : null;
            if (current == null)
            {
                return 0;
            }
            string slots = string.Format("pethome{0:00}_", Items.All.FindAll(i => i.Type == "pethome").IndexOf(current) + 1);
            return current.RecoveryTime + home.EquipHomeItems.Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Select(s => int.TryParse(s.Trim(), out int itemId) ? Items.Find(itemId) : null)
                .Where(i => i != null && i.Type.StartsWith(slots)).Sum(i => i.RecoveryTime);
        }
    }
}
