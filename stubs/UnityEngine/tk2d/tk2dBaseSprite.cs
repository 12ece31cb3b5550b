// Stand-in for 2D Toolkit's tk2dBaseSprite: keeps the sprite id, colour and scale the game sets; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData Collection = tk2dSpriteCollectionData.Default;

    [SerializeField]
    int _spriteId;

    [SerializeField]
    Color _color = Color.white;

    [SerializeField]
    Vector3 _scale = new Vector3(1.0f, 1.0f, 1.0f);

    public int spriteId
    {
        get { return _spriteId; }
        set { _spriteId = value; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    public tk2dSpriteDefinition CurrentSprite
    {
        get { return Collection.GetDefinition(_spriteId); }
    }

    public int GetSpriteIdByName(string name)
    {
        return Collection.GetSpriteIdByName(name);
    }

    public void SetSprite(int newSpriteId)
    {
        spriteId = newSpriteId;
    }

    /// <summary>
    /// An unknown name still sets whatever id the collection returns. In tk2d the sprite is left
    /// unchanged and an error is logged.
    /// </summary>
    public void SetSprite(string spriteName)
    {
        spriteId = GetSpriteIdByName(spriteName);
    }
}
