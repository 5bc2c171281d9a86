/// <summary>
/// Two phases, Setup and Execute.
/// </summary>
public enum Stage {
	Setup,
	Execute
}
