// Stand-in for UnityEngine.Physics: a ray along z against the enabled, active box colliders.
using System;
using System.Linq;

namespace UnityEngine {
	public static class Physics {
		// Hits the nearest box on a layer in the mask whose x and y span holds the ray
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>(false)) {
				Vector3 centre = box.transform.position + box.center;
				float distance = Math.Abs(centre.z - ray.origin.z);
				if (box.enabled && (layerMask & (1 << box.gameObject.layer)) != 0 && distance <= maxDistance
					&& Math.Abs(ray.origin.x - centre.x) <= box.size.x / 2 && Math.Abs(ray.origin.y - centre.y) <= box.size.y / 2
					&& (hitInfo.collider == null || distance < hitInfo.distance)) {
					hitInfo.collider = box;
					hitInfo.distance = distance;
				}
			}
			return hitInfo.collider != null;
		}
	}
}
