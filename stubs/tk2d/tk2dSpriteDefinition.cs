// Stand-in for 2D Toolkit's tk2dSpriteDefinition: only the sprite's name, as the art is not here.
public class tk2dSpriteDefinition {
	public string name;
}
