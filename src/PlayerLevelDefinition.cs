/*
 * Holds one row of the player-level table, read from the jellies and reward CSV columns; a missing
 * field leaves its default.
 */
using CsvHelper;

public class PlayerLevelDefinition
{
	public int jellies;

	public string reward;

	public PlayerLevelDefinition(CsvReader reader)
	{
		reader.TryGetField("jellies", out jellies);
		reader.TryGetField("reward", out reward);
	}
}
