public enum CarPart
{
	/// <summary>
	/// Values start at 1, so an unset field's default 0 matches no part.
	/// </summary>
	BODY = 1,
	BODY2,
	GLASS,
	RIMS
}
