/// <summary>
/// Values run from 1 to 7, so default 0 names no member.
/// </summary>
public enum Biome
{
	MEADOW = 1,
	HILL,
	HILL_TO_MEADOW,
	MEADOW_TO_HILL,
	HOUSE,
	CROSSING,
	RIVER
}
