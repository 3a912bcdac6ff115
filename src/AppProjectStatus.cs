/// <summary>
/// Lists four project states, numbered 0 to 3 in declaration order.
/// </summary>
public enum AppProjectStatus
{
	NoFileUploaded,
	ConversionInProgress,
	Ready,
	ConversionError
}
