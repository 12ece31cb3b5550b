// Stand-in for the SpriteSheet animation script: keeps the sheet's cell grid and frame rate; nothing is drawn.
using UnityEngine;

public class SpriteSheet : MonoBehaviour
{
    public int _uvTieX = 1;
    public int _uvTieY = 1;
    public float _fps = 10.0f;
}
