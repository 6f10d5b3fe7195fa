/// <summary>
/// Letter-case styles for labels, numbered 1 to 3; 0 names none.
/// </summary>
public enum Letters
{
	UPPER_CASE = 1,
	LOWER_CASE,
	UPPER_FIRST
}
