// Stand-in for UnityEngine.BoxCollider: a box at transform.position + center.
namespace UnityEngine {
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}
}
