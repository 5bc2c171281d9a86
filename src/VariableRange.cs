/*
 * Integer range; Draw returns min up to max - 1, since Unity's integer Random.Range excludes max.
 */
using System;
using Random = UnityEngine.Random;
public class VariableRange {
	public int min;
	public int max;

	public VariableRange(int _min, int _max) {
		min = _min;
		max = _max;
	}

	public int Draw() {
		return Random.Range(min, max);
	}
}
