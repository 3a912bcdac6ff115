/// <summary>
/// Lists three task modes, numbered 0 to 2 in declaration order.
/// </summary>
public enum AppTaskMode
{
	Default,
	Destroy,
	Temporary
}
