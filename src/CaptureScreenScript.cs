using UnityEngine;
using System.Collections;
using System.IO;
using System;
using Dig.Common;

namespace Dig {

	// Takes screenshots for the various app stores
	public class CaptureScreenScript : MonoBehaviour {

		[SerializeField] private tk2dCameraAnchor[] anchors;
		[SerializeField] private LanguageToggleScript languageToggle;

		Vector2[] offsets;

		[SerializeField] private GameObject[] UIHideElements = new GameObject[0];
		[SerializeField] private GameObject[] UIAlwaysHideElements = new GameObject[0];

		bool[] hideElementWasOn;
		bool[] alwaysHideElementWasOn;

		void Awake() {
			// The script removes itself unless in test mode, so its capture keys do nothing in
			// normal play.
			if (Utils.TestMode == false) {
				Destroy(this);
			} 
		}

		// Use this for initialization
		void Start () {
			offsets = new Vector2[anchors.Length];

			hideElementWasOn = new bool[UIHideElements.Length];
			alwaysHideElementWasOn = new bool[UIAlwaysHideElements.Length];

			for (int index = 0; index < anchors.Length; index++) {
				offsets[index] = anchors[index].AnchorOffsetPixels;
			}
		}

		// Update is called once per frame
		void Update () {
			if (Input.GetKeyDown("q")) {
				StartCoroutine(CaptureScreen(false));
			} else if (Input.GetKeyDown("w")) {
				StartCoroutine(CaptureScreen(true));
			} else if(Input.GetKeyDown("e")) {
				StartCoroutine(CaptureScreen(false, true));
			}
		}

		public IEnumerator CaptureScreen(bool hideUI, bool toggleLanguages = false) {
			// Language mode does 10 passes, switching language before each capture set; without a
			// toggle it does a single pass.
			int loops = toggleLanguages && languageToggle != null ? 10 : 1;

			for (int i = 0; i < loops; i++) {
				// Toggle 
				if (toggleLanguages && languageToggle) {
					languageToggle.ToggleLanguage ();
				}

				// Save time
				Time.timeScale = 0;

				// Filename of file; the pass number keeps passes within the same second apart
				string filename = String.Format("{0:yyyy-MM-dd_HHmmss_}{1}_", DateTime.Now, i);

				// Hide required UI
				for (int index = 0; index < UIAlwaysHideElements.Length; index++) {
					// Each element's earlier state is saved so restoring afterwards does not turn
					// on things that were already off.
					alwaysHideElementWasOn[index] = UIAlwaysHideElements[index].activeSelf;
					UIAlwaysHideElements[index].SetActive(false);
				}

				if (hideUI)
				{
					// Hide all the UI
					for (int index = 0; index < UIHideElements.Length; index++) {
						hideElementWasOn[index] = UIHideElements[index].activeSelf;
						UIHideElements[index].SetActive(false);
					}
				}

				// Screenshots
				PositionAllOffsets(60, 0);
				// Waiting for the end of the frame lets the moved anchors render before pixels are
				// read.
				yield return new WaitForEndOfFrame ();
				SaveToDisk(600, 1067, filename + "9x16.png");

				PositionAllOffsets(60, 33);
				yield return new WaitForEndOfFrame ();
				SaveToDisk(600, 1000, filename + "3x5.png");

				PositionAllOffsets(60, 53);
				yield return new WaitForEndOfFrame ();
				SaveToDisk(600, 960, filename + "10x16.png");

				PositionAllOffsets(40, 53);
				yield return new WaitForEndOfFrame ();
				SaveToDisk(640, 960, filename + "2x3.png");

				// The x and y values shift the anchors inward so the UI fits inside each crop,
				// e.g. 720x960 uses no x shift and 53 for y.
				PositionAllOffsets(00, 53);
				yield return new WaitForEndOfFrame ();
				SaveToDisk(720, 960, filename + "3x4.png");

				PositionAllOffsets(00, 00);

				// Show all the UI again
				for (int index = 0; index < UIAlwaysHideElements.Length; index++) {
					UIAlwaysHideElements[index].SetActive(alwaysHideElementWasOn[index]);
				}

				if (hideUI)
				{
					for (int index = 0; index < UIHideElements.Length; index++) {
						UIHideElements[index].SetActive(hideElementWasOn[index]);
					}
				}

				// Reset time to normal
				Time.timeScale = 1;
			}
		}

		// Resets all anchors
		void PositionAllOffsets(float xOffset, float yOffset) {
			for (int index = 0; index < anchors.Length; index++) {
				PositionOffset(anchors[index], offsets[index], xOffset, yOffset);
			}
		}

		// Offsets a particular anchor
		void PositionOffset(tk2dCameraAnchor anchor, Vector2 baseOffset, float xOffset, float yOffset) {
			
			// Correct X and Y offsets for flipped axis anchors
			if (anchor.AnchorPoint == tk2dBaseSprite.Anchor.UpperLeft) {
				// Items flipped in Y axis
				yOffset *= -1;
			} else if (anchor.AnchorPoint == tk2dBaseSprite.Anchor.UpperRight) {
				// Items flipped both
				xOffset *= -1;
				yOffset *= -1;
			} else if (anchor.AnchorPoint == tk2dBaseSprite.Anchor.MiddleLeft
				|| anchor.AnchorPoint == tk2dBaseSprite.Anchor.LowerLeft) {
				// No change needed
			} else if (anchor.AnchorPoint == tk2dBaseSprite.Anchor.LowerRight) {
				// Items flipped in X axis
				xOffset *= -1;
			} else if (anchor.AnchorPoint == tk2dBaseSprite.Anchor.UpperCenter) {
				// Items flipped in Y axis
				xOffset = 0;
				yOffset *= -1;
			} else if (anchor.AnchorPoint == tk2dBaseSprite.Anchor.LowerCenter) {
				xOffset = 0;
			} 

			anchor.AnchorOffsetPixels = baseOffset + new Vector2(xOffset, yOffset);
		}

		// Takes a screenshot at the given resolution and saves it to a file
		void SaveToDisk(int x, int y, string fileName) {
			
			// The crop is made in a 720x1067 space and doubled on platforms other than "1x"; e.g.
			// a 600x1000 crop at scale 2 reads 1200x2000 starting at (120, 67).
			float scale = tk2dSystem.CurrentPlatform == "1x" ? 1 : 2;

			// Capture in top left
			Texture2D newTexture = new Texture2D(x * (int)scale, y * (int)scale, TextureFormat.RGB24, false);
			newTexture.ReadPixels (new Rect((720 - x) * scale / 2, (1067 - y) * scale / 2, x * scale, y * scale), 0, 0);
			newTexture.Apply ();

			byte[] bytes = newTexture.EncodeToPNG ();
			Destroy (newTexture);
			FileStream file = File.Open (Application.dataPath + "\\" + fileName, FileMode.Create);
			BinaryWriter binary = new BinaryWriter (file);
			binary.Write (bytes);
			file.Close ();
		}
	}
}
