// Stand-in for 2D Toolkit's tk2dSprite: keeps the sprite the game sets; nothing is drawn.
public class tk2dSprite : tk2dBaseSprite
{
}
