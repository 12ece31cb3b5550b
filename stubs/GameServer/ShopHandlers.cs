// Stand-in for the DalleRix game server: the shop/... paths (each takes the item's price from the buyer and gives the item to the receiver) and the photo number of account/photosettingsmark.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace GameServer
{
    public class ShopHandlers
    {
        static readonly Dictionary<int, int[]> PackagePeriods = new Dictionary<int, int[]> { [97] = new[] { 0, 2 }, [98] = new[] { 1 }, [99] = new[] { 3, 4 } };

        readonly ServerState State;

        public ShopHandlers(ServerState state)
        {
            State = state;
        }

        public string BuyCash(Request r, User user)
        {
            return Buy(r, user, "Cash", false, (to, item) =>
            {
                if (r["str1"].Length == 0)
                {
                    return "ERROR NOTPAID";
                }
                to.Cash += item.Count + item.Count * item.Bonus / 100;
                user.BuyCashAmount += item.Count;
                return null;
            });
        }

        public string BuyCoin(Request r, User user)
        {
            return Buy(r, user, "Coin", true, (to, item) => Give(() => to.Coin += item.Count));
        }

        public string BuyLife(Request r, User user)
        {
            return Buy(r, user, "Fulling", true, (to, item) => Give(() => to.Life += item.Count));
        }

        public string BuyCharacter(Request r, User user)
        {
            Pet bought = null;
            string answer = Buy(r, user, "Pet", true, (to, item) =>
            {
                int[] missing = Enumerable.Range(0, 5).Where(n => to.FindPet(n) == null).ToArray();
                if (missing.Length == 0)
                {
                    return "ERROR HASALLPET";
                }
                bought = State.AddPet(to, missing[Random.Shared.Next(missing.Length)]);
                if (to == user)
                {
                    user.CurrentPet = bought.PetNum;
                }
                return null;
            });
            return Mine(user, bought, answer);
        }

        public string BuyPeriodItem(Request r, User user)
        {
            return Buy(r, user, "period", true, (to, item) => Give(() => Extend(to, item.Id - 92, item.Count)));
        }

        public string BuyPackageItem(Request r, User user)
        {
            return Buy(r, user, "package", true, (to, item) => Give(() => Array.ForEach(PackagePeriods[item.Id], i => Extend(to, i, item.Count))));
        }

        public string BuyPetColorItem(Request r, User user)
        {
            Pet colored = null;
            string answer = Buy(r, user, "Pet0[1-5]_Color", true, (to, item) =>
            {
                colored = to.FindPet(int.Parse(item.Type.Substring(3, 2)) - 1);
                if (colored == null)
                {
                    return "ERROR NOPET";
                }
                colored.Color = item.Id;
                return null;
            });
            return Mine(user, colored, answer);
        }

        public string BuyPetHome(Request r, User user)
        {
            return Home(r, user, true, (home, id) => home.HaveHomeIndexes = Add(home.HaveHomeIndexes, id));
        }

        public string BuyPetHomeItem(Request r, User user)
        {
            return Home(r, user, true, (home, id) => home.HaveHomeItems = Add(home.HaveHomeItems, id));
        }

        public string ChangePetHome(Request r, User user)
        {
            return Home(r, user, false, (home, id) => home.CurHomeIndex = id.ToString(CultureInfo.InvariantCulture));
        }

        public string ChangePetHomeItem(Request r, User user)
        {
            return Home(r, user, false, (home, id) =>
            {
                string slot = Items.Find(id).Type;
                IEnumerable<int> others = Ids(home.EquipHomeItems).Where(i => Items.Find(i)?.Type != slot);
                home.EquipHomeItems = string.Join(",", others.Append(id));
            });
        }

        public string BuyPhotoMark(Request r, User user)
        {
            int photo = r.Int("photonum");
            if (photo < 1 || photo > 15)
            {
                return "ERROR NOPHOTO";
            }
            return Buy(r, user, "PhotoMark", true, (to, item) => Give(() => to.PhotoMark |= 1 << (photo - 1)));
        }

        public string PhotoSettingMark(Request r, User user)
        {
            int photo = r.Int("photonum");
            if (photo < 1 || photo > 15 || (user.PhotoMark & 1 << (photo - 1)) == 0)
            {
                return "ERROR NOPHOTO";
            }
            user.PictureUrl = photo.ToString(CultureInfo.InvariantCulture);
            return Answers.Json(new Dictionary<string, object> { ["retmsg"] = "okinsert", ["photourl"] = user.PictureUrl });
        }

        string Home(Request r, User user, bool buy, Action<PetHome, int> apply)
        {
            return Buy(r, user, "pethome(0[1-3]_slot0[1-4])?", buy, (to, item) =>
            {
                bool home = item.Type == "pethome";
                bool has = Ids(home ? to.Home.HaveHomeIndexes : to.Home.HaveHomeItems).Contains(item.Id);
                if (has == buy || (r.Path.EndsWith("Item", StringComparison.OrdinalIgnoreCase) == home))
                {
                    return buy ? "ERROR HASITEM" : "ERROR NOITEM";
                }
                apply(to.Home, item.Id);
                return null;
            }, true);
        }

        string Buy(Request r, User user, string type, bool pay, Func<User, Item, string> give, bool home = false)
        {
            Item item = Items.Find(r.Int("itemid"));
            User to = r["toid"].Length == 0 ? user : State.FindById(r.Long("toid"));
            if (item == null || !Regex.IsMatch(item.Type, "^(" + type + ")$") || to == null)
            {
                return "ERROR NOITEM";
            }
            if (pay && (user.Cash < item.Cash || user.Coin < item.Coin))
            {
                return "ERROR NOMONEY";
            }
            string refused = give(to, item);
            if (refused != null)
            {
                return refused;
            }
            if (pay)
            {
                user.Cash -= item.Cash;
                user.Coin -= item.Coin;
            }
            return Answer(user, null, home ? Answers.Home(to.Home) : null);
        }

        string Mine(User user, Pet pet, string answer)
        {
            return answer.StartsWith("ERROR") || !user.Pets.Contains(pet) ? answer : Answer(user, Answers.Pet(pet), null);
        }

        string Answer(User user, Dictionary<string, object> pet, Dictionary<string, object> home)
        {
            var answer = new Dictionary<string, object> { ["userinfo"] = Answers.Info(user, State) };
            if (pet != null)
            {
                answer["petinfo"] = pet;
            }
            if (home != null)
            {
                answer["pethomeinfo"] = home;
            }
            return Answers.Json(answer);
        }

        void Extend(User to, int index, int days)
        {
            DateTime now = State.Now;
            DateTime from = DateTime.TryParse(to.PeriodItems[index], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime until) && until > now ? until : now;
            to.PeriodItems[index] = from.AddDays(days).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }

        static string Give(Action give)
        {
            give();
            return null;
        }

        static IEnumerable<int> Ids(string list)
        {
            return list.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s.Trim(), CultureInfo.InvariantCulture));
        }

        static string Add(string list, int id)
        {
            return string.Join(",", Ids(list).Append(id));
        }
    }
}
