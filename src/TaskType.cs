/// <summary>
/// Kinds of task; TaskUtil maps Hunt to the Attack state.
/// </summary>
public enum TaskType {
	Craft,
	Gather,
	Hunt
}
