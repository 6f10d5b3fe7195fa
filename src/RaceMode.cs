/// <summary>
/// Lists five race modes, numbered 1 to 5, so a default zero matches none.
/// </summary>
public enum RaceMode
{
	ENDLESS = 1,
	CHASE,
	RACE,
	BARRIER_1,
	BARRIER_2
}
