// Stand-in for 2D Toolkit's tk2dSpriteAnimation: one shared clip library that gives each new clip name the next id.
using System.Collections.Generic;

public class tk2dSpriteAnimation
{
    public static readonly tk2dSpriteAnimation Default = new tk2dSpriteAnimation();

    readonly List<string> clipNames = new List<string>();

    public int GetClipIdByName(string name)
    {
        if (name == null)
        {
            name = string.Empty;
        }
        lock (clipNames)
        {
            int id = clipNames.IndexOf(name);
            if (id < 0)
            {
                id = clipNames.Count;
                clipNames.Add(name);
            }
            return id;
        }
    }

    public string GetClipName(int clipId)
    {
        lock (clipNames)
        {
            return clipId >= 0 && clipId < clipNames.Count ? clipNames[clipId] : null;
        }
    }
}
