// Stand-in for 2D Toolkit's tk2dButton: the host's tap calls Press, and the button raises
// ButtonPressedEvent in the next frame, as tk2d does on the pointer's release, if it is then
// enabled and active.
using UnityEngine;

public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandlerDelegate(tk2dButton source);

	public event ButtonHandlerDelegate ButtonPressedEvent;

	public Camera viewCamera;

	int pressFrame = -1;

	public void Press() {
		pressFrame = Time.frameCount + 1;
	}

	void Update() {
		if (pressFrame == Time.frameCount) {
			ButtonPressedEvent?.Invoke(this);
		}
	}
}
