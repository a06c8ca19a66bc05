/*
 * Holds one in-app package row read from CSV: its id, type, cost, amount and position in load
 * order.
 */
using System;

using CsvHelper;

public class IAPPackageConfiguration
{
	public readonly IAPPackageType iapPackageType;

	public enum IAPPackageType
	{
		COINS,
		MENERGYBOOST,
		UNLIMITED_CHECKPOINTS
	}

	public readonly string id;
	public readonly int index;
	
	public RealMoney cost;
	public int amount;

	public IAPPackageConfiguration(CsvReader csvReader, ref int currentIndex)
	{
		csvReader.SafeTryGetField("Id", out id);
		
		double costValue;
		csvReader.SafeTryGetField("Cost", out costValue);
		var currencySymbol = "D";
		// A cost of 1.99 gives the display text "D 1.99".
		var formattedPrice = currencySymbol + " " + costValue;
		this.cost = new RealMoney(costValue, formattedPrice, currencySymbol);
		csvReader.SafeTryGetField("Amount", ref amount);
		
		csvReader.SafeTryGetEnum("Type", out iapPackageType);
		
		// Takes the caller's counter and then advances it, so rows built in sequence from 0 get 0,
		// 1, 2 and so on.
		index = currentIndex++;
	}

	public override string ToString()
	{
		return "ID: " + id + " Cost: " + cost + " Amount: " + amount;
	}
}
