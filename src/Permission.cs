/// <summary>
/// Lists three permission levels, numbered 0 to 2 with None first.
/// </summary>
public enum Permission
{
	None,
	Read,
	Write
}
