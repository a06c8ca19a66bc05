/*
 * Reads one reward row's Friends and Premium columns from a CSV reader into two read-only
 * integers.
 */
using CsvHelper;

public class FriendInviteRewardConfiguration
{
    public readonly int friends;

    public readonly int premium;

    public FriendInviteRewardConfiguration(CsvReader csvReader)
    {
        csvReader.SafeTryGetField("Friends", out friends);
        csvReader.SafeTryGetField("Premium", out premium);
    }
}
