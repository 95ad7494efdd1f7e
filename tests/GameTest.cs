/*
 * Base for the game tests: each test gets its own temporary folder with the save and asset paths
 * inside it, cleared store and ad state, Utils.Load, English, console output captured in a string,
 * and a new SceneHost. Dispose restores the console, resets Engine and deletes the folder. Tests
 * drive the scene with Run, which feeds script lines to Host, and read it back through Log and the
 * helpers that search the scene tree.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using I2.Loc;
using TMPro;
using Xunit;
using Dig.Common;
using Dig.Example;
using Object = UnityEngine.Object;

// The engine and Utils are static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dig.Tests {
	/// <summary>
	/// Each test runs on a fresh scene of the scene host, with a fresh save folder and what the
	/// game prints captured.
	/// </summary>
	public abstract class GameTest : IDisposable {

		protected readonly string Folder = Directory.CreateTempSubdirectory("dig-test").FullName;
		readonly StringWriter log = new StringWriter();
		readonly TextWriter console = Console.Out;
		protected SceneHost Host;

		protected GameTest() {
			Start(false);
		}

		/// <summary>
		/// A test may call this again: it repeats the resets and replaces Host, but the log writer
		/// is made once per test, so Log keeps earlier output.
		/// </summary>
		protected void Start(bool testMode) {
			Application.persistentDataPath = Path.Combine(Folder, "Save");
			Application.dataPath = Path.Combine(Folder, "Assets");
			AppStore.PaidAnswer = false;
			AppStore.LocalisedPrices.Clear();
			AdNetwork.BannerRequests = 0;
			Utils.Load();
			LocalizationManager.CurrentLanguage = "English";
			Console.SetOut(log);
			Host = new SceneHost(testMode);
		}

		public void Dispose() {
			Console.SetOut(console);
			Engine.Reset();
			Directory.Delete(Folder, true);
		}

		protected string Log {
			get { return log.ToString(); }
		}

		protected void Run(params string[] lines) {
			foreach (string line in lines) {
				Host.Run(line);
			}
			// The whole log is checked, so a "cannot read" from any earlier line in the test fails
			// here too.
			Assert.DoesNotContain("cannot read", Log);
		}

		protected static T Get<T>() where T : Object {
			return Object.FindObjectsOfType<T>(true)[0];
		}

		// The first object of that name below root
		protected static GameObject Child(Component root, string name) {
			// Depth-first: a child's subtree is searched before its next sibling, and root itself
			// is never matched.
			foreach (Transform child in root.transform) {
				if (child.name == name) {
					return child.gameObject;
				}
				GameObject found = Child(child, name);
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		protected static string Text(Component root, string name) {
			return Child(root, name).GetComponent<TextMeshPro>().text;
		}

		protected static string Sprite(Component sprite) {
			return sprite.GetComponent<tk2dBaseSprite>().GetCurrentSpriteDef().name;
		}

		protected static T[] ActiveChildren<T>(Transform parent) where T : Component {
			return parent.Cast<Transform>().Where(child => child.gameObject.activeSelf).Select(child => child.GetComponent<T>()).ToArray();
		}
	}
}
