/// <summary>
/// Lists four vehicle roles, numbered 1 to 4, so a default zero matches none.
/// </summary>
public enum WehicleType
{
	PLAYER = 1,
	TRAFFIC,
	POLICE,
	OPPONENT
}
