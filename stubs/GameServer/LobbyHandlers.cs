// Stand-in for the DalleRix game server: the lobby's account/... paths (notices, week rank check, coupons, phone number, photo URL, review, account deletion).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    public class LobbyHandlers
    {
        public const string SystemSender = "mimingsystem";
        const int CouponLength = 16;

        readonly ServerState State;

        public LobbyHandlers(ServerState state)
        {
            State = state;
        }

        public string NoticeRef(Request r, User user)
        {
            return Answers.Json(Board());
        }

        public string Coupon(Request r, User user)
        {
            string code = r["coupon1"].Trim();
            if (code.Length != CouponLength)
            {
                return "ERROR TYPEAGAIN";
            }
            Coupon coupon = State.Coupons.Find(c => string.Equals(c.Code, code, System.StringComparison.OrdinalIgnoreCase));
            if (coupon == null)
            {
                return "ERROR WRONG";
            }
            if (coupon.UsedBy.Count > 0)
            {
                return "ERROR ALREADYCOUPON";
            }
            coupon.UsedBy.Add(user.UserId);
            Message gift = State.AddMessage(user, null, coupon.Type, coupon.Amount, coupon.Code);
            gift.FromName = SystemSender;
            Dictionary<string, object> answer = Board(user);
            answer["retmsg"] = "okzzim";
            return Answers.Json(answer);
        }

        public string PhoneInsert(Request r, User user)
        {
            string phone = r["phonenum"].Trim();
            if (phone.Length == 0)
            {
                return "ERROR NOPHONE";
            }
            user.Phone = phone;
            return Answers.Json(new Dictionary<string, object> { ["retmsg"] = "okinsert" });
        }

        public string PhotoUrl(Request r, User user)
        {
            user.PictureUrl = r["photourl"].Trim();
            return Answers.Json(new Dictionary<string, object> { ["retmsg"] = "okinsert" });
        }

        public string Review(Request r, User user)
        {
            user.ReviewOk = r.Int("reveiwok");
            Dictionary<string, object> answer = Board(user);
            answer["reviewpopup"] = user.ReviewOk;
            return Answers.Json(answer);
        }

        public string WeekRankingCheck(Request r, User user)
        {
            user.WeekRankCheckedWeek = State.CurrentWeek;
            return Answers.Json(new Dictionary<string, object> { ["messageList"] = user.Messages.Select(Answers.Message).ToList() });
        }

        public string DeleteAccount(Request r, User user)
        {
            State.Users.Remove(user);
            foreach (User other in State.Users)
            {
                other.Friends.Remove(user.UserId);
            }
            foreach (Family family in State.Families)
            {
                family.Members.Remove(user.UserId);
            }
            return user.UserId.ToString(CultureInfo.InvariantCulture);
        }

        Dictionary<string, object> Board()
        {
            return new Dictionary<string, object>
            {
                ["notices"] = State.Notices.Select(Answers.Notice).ToList(),
                ["webviews"] = State.Settings.WebViews,
            };
        }

        Dictionary<string, object> Board(User user)
        {
            Dictionary<string, object> answer = Board();
            answer["messageList"] = user.Messages.Select(Answers.Message).ToList();
            return answer;
        }
    }
}
