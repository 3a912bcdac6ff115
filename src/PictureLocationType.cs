/// <summary>
/// Where a picture is anchored: nowhere, in the model, or geographically.
/// </summary>
public enum PictureLocationType
{
	None,
	Model,
	GeoCoordinates
}
