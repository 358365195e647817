/// <summary>
/// Island kinds, with the same names in the same order as the first seven PathType values, so their
/// integer values 0 to 6 match.
/// </summary>
public enum IslandType
{
    FOREST, SNOW, DESERT, ROCK, BIGTREES, SAVANNAH, VOLCANO,
}
