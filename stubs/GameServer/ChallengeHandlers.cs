// Stand-in for the DalleRix game server: challenges between two users (refresh, refuse, confirm, and their part of a game's start and result) and families (list, create, join, leave).
// A challenge's state digits: challangerviewok = 10 * played + seen; accpterreviewok = 10 * played + (played ? seen : refused).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class ChallengeHandlers
    {
        const int Played = 10;
        const int Seen = 1;
        const int Refused = 1;

        readonly ServerState State;

        public ChallengeHandlers(ServerState state)
        {
            State = state;
        }

        public string ChallRefresh(Request r, User user)
        {
            return List(user);
        }

        public string Refuse(Request r, User user)
        {
            Challenge c = Find(State, r.Long("challangeruserid"), user.UserId);
            if (c != null && c.AccepterReviewOk == 0)
            {
                c.AccepterReviewOk = Refused;
            }
            return List(user);
        }

        public string Confirm(Request r, User user)
        {
            Challenge c = Find(State, r.Long("challangeruserid"), r.Long("accepteruserid"));
            if (c != null && c.ChallengerId == user.UserId && c.ChallengerViewOk == Played && c.AccepterReviewOk != 0)
            {
                c.ChallengerViewOk += Seen;
            }
            else if (c != null && c.AccepterId == user.UserId && c.AccepterReviewOk == Played)
            {
                c.AccepterReviewOk += Seen;
            }
            if (c != null && c.ChallengerViewOk == Played + Seen && c.AccepterReviewOk % Played == Seen)
            {
                State.Challenges.Remove(c);
            }
            return List(user);
        }

        public static string Start(ServerState state, Request r, User user)
        {
            if (r.Int("gametype") != 1)
            {
                return null;
            }
            bool first = r.Int("firstchallange") == 1;
            Challenge c = first ? Between(state, user.UserId, r.Long("accceptuserid")) : Find(state, r.Long("challageruserid"), user.UserId);
            return (first ? c != null : c == null || c.AccepterReviewOk != 0) ? "ERROR ALREADY CHALLANGE" : null;
        }

        public static void Result(ServerState state, Request r, User user, int score)
        {
            if (r.Int("gametype") != 1)
            {
                return;
            }
            long accepter = r.Long("accepteruserid");
            if (r.Int("firstchallange") == 1 && state.FindById(accepter) != null && Between(state, user.UserId, accepter) == null)
            {
                state.Challenges.Add(new Challenge
                {
                    Id = state.NextChallengeId++,
                    ChallengerId = user.UserId,
                    AccepterId = accepter,
                    ChallengerScore = score,
                    ChallengerViewOk = Played,
                    Created = state.Now,
                });
                user.TotalChallenge++;
                return;
            }
            Challenge c = Find(state, r.Long("challageruserid"), user.UserId);
            if (r.Int("firstchallange") == 0 && c != null && c.AccepterReviewOk == 0)
            {
                c.AccepterScore = score;
                c.AccepterReviewOk = Played;
                user.TotalChallenge++;
            }
        }

        public string FamilyList(Request r, User user)
        {
            string filter = r["filter"].Trim();
            IEnumerable<Family> found = Answers.FamilyRanking(State).Where(f => f.Name.Contains(filter, StringComparison.OrdinalIgnoreCase));
            return Answers.Json(new Dictionary<string, object> { ["families"] = found.Select(f => Answers.FamilySimple(f, State)).ToList() });
        }

        public string FamilyCreate(Request r, User user)
        {
            string name = r["name"].Trim();
            int price = State.Settings.FamilyPrice;
            if (name.Length == 0 || State.FindFamily(user.FamilyId) != null || State.Families.Any(f => f.Name == name) || user.Coin < price)
            {
                return "FAILED";
            }
            user.Coin -= price;
            var family = new Family { FamilyId = State.NextFamilyId++, Name = name, MasterId = user.UserId, MarkId = r.Int("markid") };
            State.Families.Add(family);
            return Join(family, user);
        }

        public string FamilyJoin(Request r, User user)
        {
            Family family = State.FindFamily(r.Long("familyId"));
            return family == null || State.FindFamily(user.FamilyId) != null ? "FAILED" : Join(family, user);
        }

        public string FamilyLeave(Request r, User user)
        {
            Family family = State.FindFamily(user.FamilyId);
            user.FamilyId = 0;
            if (family != null)
            {
                family.Members.Remove(user.UserId);
                if (family.Members.Count == 0)
                {
                    State.Families.Remove(family);
                }
                else if (family.MasterId == user.UserId)
                {
                    family.MasterId = family.Members[0];
                }
            }
            return FamilyList(r, user);
        }

        string Join(Family family, User user)
        {
            family.Members.Add(user.UserId);
            user.FamilyId = family.FamilyId;
            return Answers.Json(Answers.FamilyInfo(family, State));
        }

        string List(User user)
        {
            return Answers.Json(new Dictionary<string, object> { ["challangeList"] = Answers.Challenges(user, State) });
        }

        static Challenge Find(ServerState state, long challenger, long accepter)
        {
            return state.Challenges.Find(c => c.ChallengerId == challenger && c.AccepterId == accepter);
        }

        static Challenge Between(ServerState state, long one, long other)
        {
            return Find(state, one, other) ?? Find(state, other, one);
        }
    }
}
