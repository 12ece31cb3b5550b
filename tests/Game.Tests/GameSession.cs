/*
 * Wraps one end-to-end test run: an in-process game server whose state tests seed directly, and a
 * scripted client host that connects to it and is driven by text commands such as send, type, tap
 * and wait. The constructor sets the platform and language statics, wipes preferences, starts the
 * server and then the host. Restart rebuilds only the client, so server-side data survives a
 * simulated relaunch. SignedIn creates a user, lets the caller edit server state before login,
 * then logs in through the UI.
 */
using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class GameSession : IDisposable
    {
        public readonly GameServer.Server Server = new GameServer.Server();
        readonly string url;
        Host host;

        public GameSession(PlatformSetting.PLATFORM platform = PlatformSetting.PLATFORM.CHINA, LocalSettings.LOCAL language = LocalSettings.LOCAL.CH)
        {
            PlatformSetting.currentPlatform = platform;
            LocalSettings.localLanguage = language;
            PlayerPrefs.filePath = null;
            PlayerPrefs.DeleteAll();
            KakaoNativeExtension.Instance.authorized = false;
            url = Server.Start(0);
            Restart();
        }

        public void Restart()
        {
            PlayerLoop.Reset();
            host = new Host(url);
            host.Start();
        }

        public void Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                host.Execute(command, Console.Out);
            }
        }

        public void LogIn(string id, string password)
        {
            Do("send Logo LogInId_Pressed", "type TxtBoxID " + id, "type TxtBoxPASS " + password, "send LogInIdDlg Btn_Ok_Pressed");
        }

        public static GameSession SignedIn(Action<GameServer.ServerState, GameServer.User> prepare, string wait)
        {
            GameSession s = new GameSession();
            GameServer.User user = s.AddUser("dalle", "dalleid", "pw1");
            // Runs before LogIn, so the client loads the prepared data at login.
            prepare?.Invoke(s.Server.State, user);
            s.LogIn("dalleid", "pw1");
            s.Do(wait);
            return s;
        }

        public static string Text(string path)
        {
            return Host.Find(path).GetComponentInChildren<UITextMesh>().text;
        }

        public string Scene
        {
            get { return Application.loadedLevelName; }
        }

        public string Dialog
        {
            get
            {
                GameObject top = Host.TopDialog();
                return top == null ? null : top.name;
            }
        }

        public string Message
        {
            // Null unless the topmost dialog is a message box; in that case the text is read from
            // the Text child of the MsgBox singleton.
            get { return Dialog == null || !Dialog.StartsWith("MsgBox") ? null : MsgBox.instance.transform.Find("Text").GetComponent<UITextMesh>().text; }
        }

        public bool Shows(string path)
        {
            return Host.Find(path) != null;
        }

        public GameServer.User User(string nickname)
        {
            // The running server also uses Users, so lookups and inserts hold the state's Sync
            // lock.
            lock (Server.State.Sync)
            {
                return Server.State.Users.FirstOrDefault(u => u.Nickname == nickname);
            }
        }

        public GameServer.User AddUser(string nickname, string loginId, string password)
        {
            lock (Server.State.Sync)
            {
                GameServer.User user = Server.State.CreateUser("device-" + nickname, nickname);
                user.LoginId = loginId;
                user.Password = password;
                return user;
            }
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
