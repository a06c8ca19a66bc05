/*
 * Holds one CSV row made of an id and an integer cost, which ToString renders as text.
 */
using CsvHelper;

public class OtherCostConfiguration
{
	public readonly string id;
	public readonly int cost;

	public OtherCostConfiguration(CsvReader csvReader)
	{
		csvReader.SafeTryGetField("Id", out id);
		csvReader.SafeTryGetField("Cost", ref cost);
	}

	public override string ToString()
	{
		return "ID: " + id + " Cost: " + cost;
	}
}
