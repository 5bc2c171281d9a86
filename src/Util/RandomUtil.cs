namespace Util {
	public static class RandomUtil {
		// the map is drawn from this generator, so that a seed gives a map
		public static System.Random gridRand = new System.Random();

		// max exclusive, like the engine's Random.Range
		public static int GridRandomRange(int min, int max) {
			return gridRand.Next(min, max);
		}
	}
}
