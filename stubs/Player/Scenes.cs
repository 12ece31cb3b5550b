// Stand-in for the game's Unity scenes: for each scene the roots with the game's scripts, and the object fields the scene wires to them.
using System;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        public static void Load(string name)
        {
            switch (name)
            {
                case "Logo": Logo(); break;
                case "Loading": Loading(); break;
                case "MainMenu": MainMenu(); break;
                default: throw new ArgumentException("no scene " + name);
            }
        }

        static GameObject Root(string name, Action<GameObject> build, bool active = true)
        {
            GameObject root = PlayerLoop.CreateSceneObject(name);
            root.SetActive(false);
            build(root);
            root.SetActive(active);
            return root;
        }

        static GameObject Child(GameObject parent, string path)
        {
            return parent.transform.Find(path).gameObject;
        }

        static GameObject Wire(GameObject blank, GameObject wired)
        {
            UnityEngine.Object.Destroy(blank);
            return wired;
        }

        static T Wire<T>(T blank, GameObject parent, string path) where T : Component
        {
            UnityEngine.Object.Destroy(blank.gameObject);
            return Child(parent, path).AddComponent<T>();
        }

        static void Common()
        {
            Root("Sounds", go => go.AddComponent<Sounds>());
        }

        static void Logo()
        {
            Common();
            Root("Company", go =>
            {
                Logo_Company01 company = go.AddComponent<Logo_Company01>();
                company.lorlevia = Wire(company.lorlevia, Child(go, "LorleVia"));
            });
            GameObject logoRoot = null;
            logoRoot = Root("Logo", go =>
            {
                Logo logo = go.AddComponent<Logo>();
                LogInID logInId = logo.LogInIdDlg.AddComponent<LogInID>();
                logInId.textfieldId_logInId = Wire(logInId.textfieldId_logInId, logo.LogInIdDlg, "TxtBoxID");
                logInId.textfieldPass_logInId = Wire(logInId.textfieldPass_logInId, logo.LogInIdDlg, "TxtBoxPASS");
                logInId.LogoLogInBtn = Wire(logInId.LogoLogInBtn, Child(go, "Btn/LogInId"));
                logInId.LogoCreateAccount = Wire(logInId.LogoCreateAccount, Child(go, "Btn/CreateAccount"));
                logo.LogInIdDlg.SetActive(false);
                Nickname nickname = logo.NickNameDlg.AddComponent<Nickname>();
                nickname.textfieldNickName = Wire(nickname.textfieldNickName, logo.NickNameDlg, "TxtBox");
                nickname.textfieldId = Wire(nickname.textfieldId, logo.NickNameDlg, "TxtBoxID");
                nickname.textfieldPass = Wire(nickname.textfieldPass, logo.NickNameDlg, "TxtBoxPASS");
                nickname.LogoLogInBtn = Wire(nickname.LogoLogInBtn, Child(go, "Btn/LogInId"));
                nickname.LogoCreateAccount = Wire(nickname.LogoCreateAccount, Child(go, "Btn/CreateAccount"));
                logo.NickNameDlg.SetActive(false);
            });
            Root("Term", go =>
            {
                Term term = go.AddComponent<Term>();
                term.next = Wire(term.next, logoRoot);
            });
        }

        static void Loading()
        {
            Common();
            Root("Loading", go => go.AddComponent<LoadingGUI>());
        }

        static void MainMenu()
        {
            Common();
            Root("MainMenu", go =>
            {
                MainMenuGUI gui = go.AddComponent<MainMenuGUI>();
            });
        }
    }
}
