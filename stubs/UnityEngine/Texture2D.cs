// Stand-in for UnityEngine.Texture2D: reads the host's blank screen and writes real PNG files.
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine {
	public class Texture2D : Object {
		readonly byte[] pixels;

		public int width { get; }
		public int height { get; }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		// Nothing is rendered here, so the screen is blank: the pixels read stay black
		public void ReadPixels(Rect source, int destX, int destY) {
			if (source.x < 0 || source.y < 0 || source.x + source.width > Screen.width || source.y + source.height > Screen.height) {
				Debug.LogError("ReadPixels outside the screen");
			}
		}

		public void Apply() {
		}

		public byte[] EncodeToPNG() {
			using (MemoryStream stream = new MemoryStream()) {
				new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
				return stream.ToArray();
			}
		}
	}
}
