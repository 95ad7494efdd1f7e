// Stand-in for UnityEngine.LayerMask over a fixed table of layers.
using System;

namespace UnityEngine {
	public struct LayerMask {
		static readonly string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "ClickableObject" };

		public int value;

		public static int NameToLayer(string layerName) {
			return Array.IndexOf(Layers, layerName);
		}

		public static implicit operator LayerMask(int value) {
			return new LayerMask { value = value };
		}

		public static implicit operator int(LayerMask mask) {
			return mask.value;
		}
	}
}
