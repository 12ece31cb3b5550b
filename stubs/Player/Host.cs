// Stand-in for the Unity player's host side: the typed commands (wait, tap, key, send, type, screen, quit) and the screen print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
    public class Host
    {
        public Host(string serverUrl)
        {
            Network.chinaserver_mm = serverUrl;
        }

        public void Start()
        {
            PlayerLoop.sceneLoader = Scenes.Load;
            Application.LoadLevel("Logo");
        }

        /// <summary>
        /// Unlike the Unity player, which runs frames on its own, time here moves only when a
        /// command asks for it: wait runs the given seconds, and tap, key, send and type each run
        /// one frame.
        /// </summary>
        public bool Execute(string line, TextWriter output)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            switch (words[0])
            {
                case "wait":
                    Wait(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : PlayerLoop.step);
                    break;
                case "tap":
                    string[] xy = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Input.Tap(new Vector3(float.Parse(xy[1], CultureInfo.InvariantCulture), float.Parse(xy[2], CultureInfo.InvariantCulture), 0));
                    PlayerLoop.Frame();
                    break;
                case "send":
                    string[] parts = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
                    if (!Send(parts[1], parts[2], parts.Length > 3 ? parts[3] : null))
                    {
                        output.WriteLine("no object " + parts[1]);
                    }
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                    PlayerLoop.Frame();
                    break;
                case "type":
                    if (!Type(words[1], words.Length > 2 ? words[2] : ""))
                    {
                        output.WriteLine("no text field " + words[1]);
                    }
                    break;
                case "screen":
                    output.Write(Screen());
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("commands: wait SECONDS, tap X Y, key NAME, send OBJECT MESSAGE [ARG], type OBJECT TEXT, screen, quit");
                    break;
            }
            return true;
        }

        public void Wait(float seconds)
        {
            PlayerLoop.Run(seconds);
        }

        public bool Send(string name, string message, string arg)
        {
            GameObject go = Find(name);
            if (go == null)
            {
                return false;
            }
            if (arg == null)
            {
                go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                go.SendMessage(message, (object)Find(arg) ?? arg, SendMessageOptions.DontRequireReceiver);
            }
            PlayerLoop.Frame();
            return true;
        }

        public bool Type(string name, string text)
        {
            GameObject go = Find(name);
            TextField field = go == null ? null : go.GetComponentsInChildren<TextField>().FirstOrDefault();
            if (field == null)
            {
                return false;
            }
            field.text = text;
            PlayerLoop.Frame();
            return true;
        }

        public static GameObject TopDialog()
        {
            List<GameObject> dialogs = (List<GameObject>)typeof(Dialog).GetField("modalDlgs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return dialogs.LastOrDefault(d => d != null && d.activeInHierarchy);
        }

        public static GameObject Find(string name)
        {
            GameObject top = TopDialog();
            List<GameObject> roots = PlayerLoop.Roots.ToList();
            if (top != null)
            {
                roots.Insert(0, top);
            }
            GameObject named = roots.Find(root => root.name == name);
            if (named != null)
            {
                return named;
            }
            foreach (GameObject root in roots)
            {
                Transform byPath = name.StartsWith(root.name + "/") ? Search(root.transform, name.Substring(root.name.Length + 1), true) : null;
                Transform found = byPath ?? Search(root.transform, name, false);
                if (found != null)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        static Transform Search(Transform parent, string name, bool path)
        {
            if (path)
            {
                foreach (string part in name.Split('/'))
                {
                    int hash = part.LastIndexOf('#');
                    int nth = hash > 0 && int.TryParse(part.Substring(hash + 1), out int n) ? n : 0;
                    string named = nth > 0 ? part.Substring(0, hash) : part;
                    parent = Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(c => c.name == named && c.gameObject.activeSelf).ElementAtOrDefault(Math.Max(nth - 1, 0));
                    if (parent == null)
                    {
                        return null;
                    }
                }
                return parent;
            }
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                if (child.name == name)
                {
                    return child;
                }
                Transform found = Search(child, name, false);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("scene " + Application.loadedLevelName);
            foreach (GameObject root in PlayerLoop.Roots)
            {
                Print(root.transform, 0, sb);
            }
            GameObject top = TopDialog();
            sb.AppendLine("dialog " + (top == null ? "none" : top.name + Describe(top)));
            return sb.ToString();
        }

        static void Print(Transform tr, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(tr.name).AppendLine(Describe(tr.gameObject));
            for (int i = 0; i < tr.childCount; i++)
            {
                if (tr.GetChild(i).gameObject.activeSelf)
                {
                    Print(tr.GetChild(i), depth + 1, sb);
                }
            }
        }

        static string Describe(GameObject go)
        {
            StringBuilder sb = new StringBuilder();
            UITextMesh text = go.GetComponents<UITextMesh>().FirstOrDefault();
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            }
            tk2dBaseSprite sprite = go.GetComponents<tk2dBaseSprite>().FirstOrDefault();
            if (sprite != null && sprite.CurrentSprite != null && !string.IsNullOrEmpty(sprite.CurrentSprite.name))
            {
                sb.Append(" [").Append(sprite.CurrentSprite.name).Append(']');
            }
            if (go.GetComponents<Ball>().Any())
            {
                Vector3 at = Camera.main.WorldToScreenPoint(go.transform.position);
                sb.Append(" at ").Append(Mathf.RoundToInt(at.x)).Append(' ').Append(Mathf.RoundToInt(at.y));
            }
            return sb.ToString();
        }
    }
}
