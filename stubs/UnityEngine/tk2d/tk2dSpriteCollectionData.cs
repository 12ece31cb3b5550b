// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: one shared collection that gives each new sprite name the next id.
using System.Collections.Generic;

public class tk2dSpriteCollectionData
{
    public static readonly tk2dSpriteCollectionData Default = new tk2dSpriteCollectionData();

    public readonly List<tk2dSpriteDefinition> spriteDefinitions = new List<tk2dSpriteDefinition>();
    readonly Dictionary<string, int> ids = new Dictionary<string, int>();

    public tk2dSpriteCollectionData()
    {
        GetSpriteIdByName(string.Empty);
    }

    public int GetSpriteIdByName(string name)
    {
        if (name == null)
        {
            name = string.Empty;
        }
        lock (ids)
        {
            int id;
            // Unknown names get a new definition and id here, whereas 2D Toolkit returns a default
            // id.
            if (!ids.TryGetValue(name, out id))
            {
                id = spriteDefinitions.Count;
                ids[name] = id;
                spriteDefinitions.Add(new tk2dSpriteDefinition(name));
            }
            return id;
        }
    }

    public tk2dSpriteDefinition GetDefinition(int id)
    {
        lock (ids)
        {
            return id >= 0 && id < spriteDefinitions.Count ? spriteDefinitions[id] : null;
        }
    }
}
