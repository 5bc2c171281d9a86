/// <summary>
/// Terrain of a square; every value but Camp can be drawn at random.
/// </summary>
public enum SquareType {
	Berry,
	Camp,
	Grain,
	Grass,
	Stone,
	Tree,
	Water
}
