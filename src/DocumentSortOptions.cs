/// <summary>
/// Lists four sort orders, one ascending and one descending for each key.
/// </summary>
public enum DocumentSortOptions
{
	NameAsc,
	NameDesc,
	DateAsc,
	DateDesc
}
