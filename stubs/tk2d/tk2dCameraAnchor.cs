// Stand-in for 2D Toolkit's tk2dCameraAnchor: an anchor point of the camera's view and a pixel offset from it.
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour {
	public tk2dBaseSprite.Anchor AnchorPoint = tk2dBaseSprite.Anchor.UpperLeft;
	public Vector2 AnchorOffsetPixels;
	public Camera AnchorCamera;
}
