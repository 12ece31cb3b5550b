// Stand-in for the DalleRix game server: an HttpListener on 127.0.0.1 that answers the game's posts from the state it keeps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public class Server : IDisposable
    {
        readonly Dictionary<string, Func<Request, string>> routes;
        readonly FriendHandlers friends;
        HttpListener listener;

        public ServerState State { get; } = new ServerState();

        public Server()
        {
            var account = new AccountHandlers(State);
            var lobby = new LobbyHandlers(State);
            var pets = new PetHandlers(State);
            var game = new GameHandlers(State);
            var challenges = new ChallengeHandlers(State);
            var shop = new ShopHandlers(State);
            var messages = new MessageHandlers(State);
            friends = new FriendHandlers(State);
            routes = new Dictionary<string, Func<Request, string>>(StringComparer.OrdinalIgnoreCase)
            {
                ["account/guest"] = account.Guest,
                ["account/LogInIdChk"] = account.LogInIdChk,
                ["account/login"] = account.LogIn,
                ["account/create"] = account.Create,
                ["account/createcwhithidpass"] = account.CreateWithIdPass,
                ["account/setpush"] = Authed(account.SetPush),
                ["account/msglist"] = Authed(account.MsgList),
                ["account/acceptmessage"] = Authed(messages.AcceptMessage),
                ["account/getreward"] = Authed(messages.GetReward),
                ["account/getfriends"] = Authed(account.GetFriends),
                ["account/RecommendFriend"] = Authed(account.RecommendFriend),
                ["account/getkakaofriends"] = Authed(account.GetKakaoFriends),
                ["account/sendmessage"] = Authed(friends.SendMessage),
                ["account/allowmsg"] = Authed(friends.AllowMsg),
                ["account/FriendAdd"] = Authed(friends.FriendAdd),
                ["account/RecommendFriendAdd"] = Authed(friends.RecommendFriendAdd),
                ["account/kakaoInvite"] = Authed(friends.KakaoInvite),
                ["account/noticeref"] = Authed(lobby.NoticeRef),
                ["account/coupon"] = Authed(lobby.Coupon),
                ["account/PhoneInsert"] = Authed(lobby.PhoneInsert),
                ["account/review"] = Authed(lobby.Review),
                ["account/deleteaccount"] = Authed(lobby.DeleteAccount),
                ["account/weekRankingCheck"] = Authed(lobby.WeekRankingCheck),
                ["mp/giveitemtopet"] = Authed(pets.GiveItemToPet),
                ["mp/setsleep"] = Authed(pets.SetSleep),
                ["mp/selectpet"] = Authed(pets.SelectPet),
                ["account/reqeustRePetstate"] = Authed(pets.RePetState),
                ["mp/Itemevent"] = Authed(game.ItemEvent),
                ["mp/startgame"] = Authed(game.StartGame),
                ["mp/moretime"] = Authed(game.MoreTime),
                ["mp/gameresult"] = Authed(game.GameResult),
                ["account/Checkdailymission"] = Authed(game.CheckDailyMission),
                ["mp/challRefresh"] = Authed(challenges.ChallRefresh),
                ["mp/challangeRefuse"] = Authed(challenges.Refuse),
                ["mp/challangeConfirm"] = Authed(challenges.Confirm),
                ["mp/family/list"] = Authed(challenges.FamilyList),
                ["mp/family/create"] = Authed(challenges.FamilyCreate),
                ["mp/family/join"] = Authed(challenges.FamilyJoin),
                ["mp/family/leave"] = Authed(challenges.FamilyLeave),
                ["shop/buycash"] = Authed(shop.BuyCash),
                ["shop/buycoin"] = Authed(shop.BuyCoin),
                ["shop/buylife"] = Authed(shop.BuyLife),
                ["shop/buycharacter"] = Authed(shop.BuyCharacter),
                ["shop/buyPeriodItem"] = Authed(shop.BuyPeriodItem),
                ["shop/buyPackageItem"] = Authed(shop.BuyPackageItem),
                ["shop/buyPetColorItem"] = Authed(shop.BuyPetColorItem),
                ["shop/buyPetHome"] = Authed(shop.BuyPetHome),
                ["shop/buyPetHomeItem"] = Authed(shop.BuyPetHomeItem),
                ["shop/changePetHome"] = Authed(shop.ChangePetHome),
                ["shop/changePetHomeItem"] = Authed(shop.ChangePetHomeItem),
                ["shop/buyPhotoMark"] = Authed(shop.BuyPhotoMark),
                ["account/photosettingsmark"] = Authed((r, u) => r["photourl"].Length > 0 ? lobby.PhotoUrl(r, u) : shop.PhotoSettingMark(r, u)),
            };
        }

        public string Start(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                int chosen = port != 0 ? port : FreePort();
                string prefix = "http://127.0.0.1:" + chosen + "/";
                var candidate = new HttpListener();
                candidate.Prefixes.Add(prefix);
                try
                {
                    candidate.Start();
                }
                catch (HttpListenerException) when (port == 0 && attempt < 5)
                {
                    candidate.Close();
                    continue;
                }
                listener = candidate;
                State.Url = prefix;
                Task.Run(Listen);
                return prefix;
            }
        }

        Func<Request, string> Authed(Func<Request, User, string> handler)
        {
            return r => State.Authorize(r, out User user) ?? handler(r, user);
        }

        public string Answer(Request request)
        {
            if (!routes.TryGetValue(request.Path, out Func<Request, string> handler))
            {
                return "ERROR NOTFOUND " + request.Path;
            }
            lock (State.Sync)
            {
                return handler(request);
            }
        }

        public void Dispose()
        {
            HttpListener stopping = listener;
            listener = null;
            if (stopping != null)
            {
                stopping.Close();
            }
        }

        async Task Listen()
        {
            HttpListener current = listener;
            while (current != null && current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await current.GetContextAsync();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            string text;
            byte[] picture = null;
            int status = 200;
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                Request request = Request.Parse(context.Request.Url.AbsolutePath, context.Request.Url.Query, body);
                picture = friends.Photo(request.Path);
                status = picture != null || routes.ContainsKey(request.Path) ? 200 : 404;
                text = picture != null ? string.Empty : Answer(request);
            }
            catch (Exception e)
            {
                status = 500;
                text = "ERROR Exception " + e.Message;
                Console.Error.WriteLine("GameServer: " + e);
            }
            byte[] bytes = picture ?? Encoding.UTF8.GetBytes(text);
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = picture != null ? "image/png" : text.StartsWith("{") ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is IOException)
            {
            }
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
