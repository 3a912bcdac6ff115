/// <summary>
/// Topic status shown as a traffic-light colour.
/// </summary>
public enum TopicStatus
{
	Red,
	Yellow,
	Green
}
