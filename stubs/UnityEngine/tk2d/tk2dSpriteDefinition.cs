// Stand-in for 2D Toolkit's tk2dSpriteDefinition: a sprite's name in its collection; no geometry.
public class tk2dSpriteDefinition
{
    public string name;

    public tk2dSpriteDefinition(string name)
    {
        this.name = name;
    }
}
