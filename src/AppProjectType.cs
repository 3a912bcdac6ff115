/// <summary>
/// Lists four project types, numbered 0 to 3 in declaration order.
/// </summary>
public enum AppProjectType
{
	Basic,
	Professional,
	Premium,
	Unlimited
}
