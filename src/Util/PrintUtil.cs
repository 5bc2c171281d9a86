using System.Collections.Generic;
using System.Linq;

namespace Util {
	public static class PrintUtil {
		// one line per attribute: its name and value
		public static string StatsToString(Dictionary<string, int> stats) {
			return string.Join("\n", stats.Select(stat => stat.Key + ": " + stat.Value));
		}
	}
}
