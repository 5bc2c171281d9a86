/*
 * An in-place Fisher–Yates shuffle for lists, using the engine's Random rather than the map's
 * generator.
 */
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace Util {
	public static class ListUtil {
		// random order, in place
		public static void Shuffle<T>(this List<T> list) {
			for (int i = list.Count - 1; i > 0; i--) {
				int j = Random.Range(0, i + 1);
				T swap = list[i];
				list[i] = list[j];
				list[j] = swap;
			}
		}
	}
}
