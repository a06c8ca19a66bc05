/*
 * Keeps the premium currency balance in the profile's resource data and provides the two ways to
 * change it. Both methods check the amount, store the new value, raise PremiumOffset with the
 * signed change, report it to GameTracker and call SetChanged. AwakeEx must finish first: it
 * fetches the Profile and GameTracker services, reports the starting balance and subscribes to
 * currency grants from unlock codes. The cheat GUI buttons go through the same two methods.
 */
using System;
using System.Collections;
using TordeRel;
using TordeRel.CheatGui;
using TordeRel.UnlockCode;
using UnityEngine;
using Cursor = TordeRel.CheatGui.Cursor;

public class PremiumProfile : SingletonInitializationBehaviour<PremiumProfile>
{
	[NonSerialized] SerializedResources serializedResources;
	GameTracker gameTracker;

	[CheatGuiDisplayable(isEditable = true)]
	public int premium1
	{
		get
		{
			int val = 0;
			serializedResources.premium1.Get(out val);
			return val;
		}
		// Writes the value without SetChanged, PremiumOffset or tracking.
		private set
		{
			serializedResources.premium1.Set(value);
		}
	}

	protected override IEnumerable AwakeEx()
	{
		Profile profile;
		yield return WaitAll(base.AwakeEx(),
			GetService(out profile),
			GetService(out gameTracker));
		
		serializedResources = profile.serializedProfile.serializedResources;
		gameTracker.TrackInitialPremium(premium1);
		ServiceCodeHandler.CurrencyGiven += (int currency, int amount) =>
		{
			// Only currency id 0 is treated as premium here, and grants with other ids are
			// ignored.
			if(currency == 0) IncreasePremium(amount, GameTracker.ResourceLocation.NotApplicable);
		};
	}

	public event Profile.OffsetHandler PremiumOffset;

	public void IncreasePremium(int amount, GameTracker.ResourceLocation resourceLocation)
	{
		// A zero amount returns before any event, tracking or SetChanged.
		if (amount == 0)
			return;
		if (amount < 0)
			throw new ArgumentException();

		serializedResources.premium1.Set(premium1 + amount);
		
		if (PremiumOffset != null)
			PremiumOffset(amount);
		
		gameTracker.TrackResourceReceived(GameTracker.ResourceType.Premium,
			amount,
			resourceLocation);

		SetChanged();
	}

	public void DecreasePremium(int amount, GameTracker.ResourceLocation resourceLocation)
	{
		// The balance check runs first, so a decrease larger than the balance throws
		// InvalidOperationException instead of being clamped.
		if (amount > premium1)
			throw new InvalidOperationException();
		if (amount == 0)
			return;
		if (amount < 0)
			throw new ArgumentException();

		int oldPremium = premium1;
		int newPremium = Mathf.Max(oldPremium - amount, 0);
		serializedResources.premium1.Set(newPremium);
		
		// The offset is negative here: a balance of 30 minus 10 gives newPremium 20 and offset
		// -10, and tracking receives the absolute value 10.
		int offset = newPremium - oldPremium;
		if (PremiumOffset != null)
			PremiumOffset(offset);
		
		gameTracker.TrackResourceSpent(GameTracker.ResourceType.Premium,
			Mathf.Abs(offset),
			resourceLocation);

		SetChanged();
	}

	
	[CheatGuiCustomContent]
	Cursor DrawValueButtons(Cursor cursor, bool isRenderPass)
	{
		int[] addAmounts = new int[] {1, 10, 100};
		for (int i = 0; i < addAmounts.Length; i++)
		{
			// A row is allocated on every pass, but buttons are drawn only on the render pass,
			// with the minus button in the left half and the plus button in the right half.
			Rect r = cursor.Allocate(CheatGui.buttonHeight);
			r.width /= 2;
			if (isRenderPass)
			{
				int val = addAmounts[i];
				string sVal = val.ToString();
				if (GUI.Button(r, "-" + sVal, CheatGui.buttonStyle))
				{
					// Mathf.Min caps the removal at the balance, so pressing "-100" with a balance
					// of 40 removes 40 and never reaches the InvalidOperationException.
					DecreasePremium(Mathf.Min(val, premium1), GameTracker.ResourceLocation.CheatGuiSink);
				}

				r.x += r.width;
				if (GUI.Button(r, "+" + sVal, CheatGui.buttonStyle))
				{
					IncreasePremium(val, GameTracker.ResourceLocation.CheatGuiSource);
				}
			}
		}

		return cursor;
	}
}
