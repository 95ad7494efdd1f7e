// Stand-in for UnityEngine.Camera: an orthographic view where one screen pixel is one world unit.
namespace UnityEngine {
	public class Camera : Behaviour {
		// The camera on the object tagged MainCamera
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera camera = go.GetComponent<Camera>();
					if (camera) {
						return camera;
					}
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 origin = transform.position;
			return new Ray(new Vector3(origin.x + position.x, origin.y + position.y, origin.z), new Vector3(0, 0, 1));
		}
	}
}
