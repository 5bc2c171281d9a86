/// <summary>
/// Activity states; TaskUtil turns each TaskType into Craft, Gather or Attack.
/// </summary>
public enum State {
	Idle,
	Walk,
	Gather,
	Attack,
	Craft,
	Flee,
	Dead
}
