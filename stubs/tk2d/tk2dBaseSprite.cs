// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite id into one shared table of sprite names
// (any name is taken, as the art is not here), and a colour. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public enum Anchor {
		LowerLeft,
		LowerCenter,
		LowerRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		UpperLeft,
		UpperCenter,
		UpperRight
	}

	static readonly List<string> SpriteNames = new List<string> { "" };

	public int spriteId;
	public Color color = Color.white;

	public void SetSprite(string name) {
		if (!SpriteNames.Contains(name)) {
			SpriteNames.Add(name);
		}
		spriteId = SpriteNames.IndexOf(name);
	}

	public tk2dSpriteDefinition GetCurrentSpriteDef() {
		return new tk2dSpriteDefinition { name = SpriteNames[spriteId] };
	}
}
