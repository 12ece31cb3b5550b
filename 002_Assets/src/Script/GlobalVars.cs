/*
 * Keeps named boolean flags in a static dictionary shared by all callers; an unknown name reads as
 * false, and Set can only raise a flag to true.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalVars : MonoBehaviour {

	static Dictionary<string, bool> vars = new Dictionary<string, bool>();

    public static bool Get(string name)
    {
        if (!vars.ContainsKey(name))
        {
            return false;
        }
        return vars[name];
    }

    public static void Set(string name)
    {
        vars[name] = true;
    }
}
