// The console player: does the engine host's part. Loads the scene named by its argument
// (default 0), then runs the commands read from standard input, one a line.
using System;

namespace Player {
	public static class Program {
		public static void Main(string[] args) {
			Host.Start(args.Length > 0 ? args[0] : "0");
			string line;
			while ((line = Console.ReadLine()) != null) {
				if (line.Trim().Length > 0) Host.Run(line);
			}
		}
	}
}
