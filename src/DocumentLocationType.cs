/// <summary>
/// Lists three document location kinds, with None as value 0.
/// </summary>
public enum DocumentLocationType
{
	None,
	Model,
	GeoCoordinates
}
