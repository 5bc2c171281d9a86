/// <summary>
/// Kinds of resource; random square resources are picked by these.
/// </summary>
public enum ResourceType {
	Food,
	Wood,
	Reed,
	Stone,
	Water
}
