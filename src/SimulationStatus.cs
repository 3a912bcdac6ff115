/// <summary>
/// Display state of a simulation: hidden, visible or in progress.
/// </summary>
public enum SimulationStatus
{
	Hidden,
	Visible,
	InProgress
}
