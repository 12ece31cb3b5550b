// Stand-in for the Unity player: starts the game server stand-in (holding a welcome notice, its coupon and the server message) unless given one, gives the Kakao account a friend to invite, points the game at it, loads the first scene and runs frames on typed commands.
using System;
using System.IO;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string serverUrl = null;
            string prefs = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--server": serverUrl = args[i + 1]; break;
                    case "--platform": PlatformSetting.currentPlatform = Enum.Parse<PlatformSetting.PLATFORM>(args[i + 1], true); break;
                    case "--language": LocalSettings.localLanguage = Enum.Parse<LocalSettings.LOCAL>(args[i + 1], true); break;
                    case "--prefs": prefs = args[i + 1]; break;
                    // Unity's player leaves unknown command-line options to the game, but here any
                    // other option stops startup with exit code 2.
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }

            GameServer.Server server = null;
            if (serverUrl == null)
            {
                server = new GameServer.Server();
                server.State.AddWelcome();
                serverUrl = server.Start(0);
            }
            KakaoNativeExtension.Instance.accountFriends.Add(new KakaoFriends.Friend { userid = "88000002", nickname = "미미" });
            PlayerPrefs.filePath = prefs;
            Host host = new Host(serverUrl);
            host.Start();

            string line;
            while (!Application.isQuit && (line = Console.ReadLine()) != null)
            {
                if (!host.Execute(line, Console.Out))
                {
                    break;
                }
            }
            server?.Dispose();
            return 0;
        }
    }
}
