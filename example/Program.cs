// Starts the scene host: commands come one a line from the file named as the argument, or from
// standard input. --test-mode turns Utils.TestMode on before the scene wakes.
using System;
using System.IO;
using System.Linq;

namespace Dig.Example {
	public static class Program {

		public static void Main(string[] args) {
			bool testMode = args.Contains("--test-mode");
			string file = args.FirstOrDefault(arg => arg != "--test-mode");
			SceneHost host = new SceneHost(testMode);
			TextReader input = file != null ? File.OpenText(file) : Console.In;
			string line;
			while ((line = input.ReadLine()) != null) {
				host.Run(line);
			}
		}
	}
}
