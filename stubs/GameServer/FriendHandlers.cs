// Stand-in for the DalleRix game server: friends and hearts (account/sendmessage, allowmsg, FriendAdd, RecommendFriendAdd, kakaoInvite) and each user's picture served at photo/USERID.png.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace GameServer
{
    public class FriendHandlers
    {
        public const string PhotoPath = "photo/";
        const int HeartType = 1, AddFriendType = 13, PhotoSide = 64;

        readonly ServerState State;

        public FriendHandlers(ServerState state)
        {
            State = state;
        }

        public string SendMessage(Request r, User user)
        {
            User friend = State.FindById(r.Long("touserid"));
            if (friend == null || friend == user)
            {
                return "ERROR USERNOTFIND";
            }
            if (!friend.AllowMsg)
            {
                return "ERROR NOTALLOW";
            }
            return Answers.Json(Answers.Message(State.AddMessage(friend, user, HeartType, 1, string.Empty)));
        }

        public string AllowMsg(Request r, User user)
        {
            user.AllowMsg = r.Bool("allowmsg");
            return Answers.Json(new Dictionary<string, object> { ["allowmsg"] = user.AllowMsg });
        }

        public string FriendAdd(Request r, User user)
        {
            return Add(user, State.FindByNickname(r["nickname"].Trim()), "@friendaddok");
        }

        public string RecommendFriendAdd(Request r, User user)
        {
            return Add(user, State.FindById(r.Long("touserid")), null);
        }

        string Add(User user, User friend, string retmsg)
        {
            if (friend == null || friend == user)
            {
                return "ERROR USERNOTFIND";
            }
            if (user.Friends.Contains(friend.UserId))
            {
                return "ERROR ALREADYFRIEND";
            }
            State.AddFriend(user, friend);
            State.AddMessage(friend, user, AddFriendType, 0, string.Empty);
            var answer = new Dictionary<string, object> { ["friendList"] = Answers.SimpleList(State.FriendsOf(user)) };
            if (retmsg != null)
            {
                answer["retmsg"] = retmsg;
            }
            return Answers.Json(answer);
        }

        public string KakaoInvite(Request r, User user)
        {
            user.InviteCount += Math.Max(r.Int("invitecount"), 0);
            return Answers.Json(new Dictionary<string, object>
            {
                ["invitecount"] = user.InviteCount,
                ["messageList"] = user.Messages.Select(Answers.Message).ToList(),
                ["notices"] = State.Notices.Select(Answers.Notice).ToList(),
                ["webviews"] = State.Settings.WebViews,
            });
        }

        public byte[] Photo(string path)
        {
            if (!path.StartsWith(PhotoPath, StringComparison.OrdinalIgnoreCase) || !path.EndsWith(".png", StringComparison.OrdinalIgnoreCase)
                || !long.TryParse(path.Substring(PhotoPath.Length, path.Length - PhotoPath.Length - 4), NumberStyles.None, CultureInfo.InvariantCulture, out long userId))
            {
                return null;
            }
            lock (State.Sync)
            {
                User user = State.FindById(userId);
                return user == null ? null : Png(Encoding.UTF8.GetBytes(user.Nickname).Aggregate(user.UserId, (h, b) => h * 31 + b));
            }
        }

        static byte[] Png(long colour)
        {
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < PhotoSide; y++)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < PhotoSide; x++)
                    {
                        zlib.Write(new[] { (byte)(colour >> 16), (byte)(colour >> 8), (byte)colour });
                    }
                }
            }
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, PhotoSide);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), PhotoSide);
            header[8] = 8;
            header[9] = 2;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(typed);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }
}
