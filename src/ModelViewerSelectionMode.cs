/// <summary>
/// Lists three selection modes for the model viewer, with Info as 0.
/// </summary>
public enum ModelViewerSelectionMode
{
	Info,
	Hide,
	Clip
}
