// Stand-in for I2 Localization's LocalizationManager: reads the game's language source,
// I2Languages.tsv beside the built assemblies (Term, then a column a language).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace I2.Loc {
	public static class LocalizationManager {
		static List<string> languages;
		static Dictionary<string, string[]> terms;
		static string currentLanguage;

		static void Load() {
			if (terms != null) {
				return;
			}
			string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "I2Languages.tsv"));
			languages = lines[0].Split('\t').Skip(1).ToList();
			terms = lines.Skip(1).Where(line => line.Length > 0).Select(line => line.Split('\t')).ToDictionary(cells => cells[0], cells => cells.Skip(1).ToArray());
			currentLanguage = languages[0];
		}

		public static string CurrentLanguage {
			get { Load(); return currentLanguage; }
			set {
				Load();
				currentLanguage = value;
				foreach (Localize localize in UnityEngine.Object.FindObjectsOfType<Localize>(true)) {
					localize.OnLocalize();
				}
			}
		}

		public static List<string> GetAllLanguages() {
			Load();
			return languages;
		}

		// An empty cell falls back to the first language; an unknown term has no translation
		public static string GetTermTranslation(string term) {
			Load();
			string[] cells;
			if (term == null || !terms.TryGetValue(term, out cells)) {
				return null;
			}
			int column = languages.IndexOf(currentLanguage);
			return column < cells.Length && cells[column].Length > 0 ? cells[column] : cells[0];
		}
	}
}
