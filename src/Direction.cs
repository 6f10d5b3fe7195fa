/// <summary>
/// Names two directions, starting at 1, so a default zero matches neither.
/// </summary>
public enum Direction
{
	NORMAL = 1,
	OPOSITE
}
