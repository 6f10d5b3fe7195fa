/// <summary>
/// Lists three quality settings, numbered 1 to 3, so a default zero matches none.
/// </summary>
public enum QualityMode
{
	HIGH = 1,
	LOW,
	LOW_NO_CUBE
}
