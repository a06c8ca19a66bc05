/*
 * Holds the player's key count in the serialized resources and changes it only through
 * IncreaseKeys and DecreaseKeys. Both methods raise KeysOffset with the signed change, report it
 * to GameTracker and call SetChanged. Service codes for currency 1 feed into IncreaseKeys, and a
 * cheat GUI section draws paired minus and plus buttons for 1, 10 and 100 keys.
 */
using System;
using System.Collections;
using TordeRel;
using TordeRel.CheatGui;
using TordeRel.UnlockCode;
using UnityEngine;
using Cursor = TordeRel.CheatGui.Cursor;

public class KeysProfile : SingletonInitializationBehaviour<KeysProfile>
{
	[NonSerialized]
	private SerializedResources serializedResources;

	private GameTracker gameTracker;

	[CheatGuiDisplayable(true, true)]
	public int keys
	{
		get
		{
			int result = 0;
			if (serializedResources.keys.Get(ref result))
			{
				return result;
			}
			return 0;
		}
		private set
		{
			serializedResources.keys.Set(value);
		}
	}

	public event Profile.OffsetHandler KeysOffset;

	protected override IEnumerable AwakeEx()
	{
		Profile profile = null;
		yield return WaitAll(base.AwakeEx(), GetService(ref profile), GetService(ref gameTracker));
		serializedResources = profile.serializedProfile.serializedResources;
		// Keys given by service codes (currency 1) are added as any other increase. The handler is
		// added on each awake and is never removed.
		ServiceCodeHandler.CurrencyGiven += delegate(int currency, int amount)
		{
			if (currency == 1)
			{
				IncreaseKeys(amount, GameTracker.ResourceLocation.NotApplicable);
			}
		};
	}

	public void IncreaseKeys(int amount, GameTracker.ResourceLocation resourceLocation)
	{
		if (amount != 0)
		{
			if (amount < 0)
			{
				throw new ArgumentException();
			}
			keys += amount;
			if (this.KeysOffset != null)
			{
				this.KeysOffset(amount);
			}
			gameTracker.TrackResourceReceived(GameTracker.ResourceType.Keys, amount, resourceLocation);
			SetChanged();
		}
	}

	public void DecreaseKeys(int amount, GameTracker.ResourceLocation resourceLocation)
	{
		// The balance check runs before the zero and sign checks, so too large a request throws
		// InvalidOperationException, while a negative amount passes it and then throws
		// ArgumentException.
		if (amount > keys)
		{
			throw new InvalidOperationException();
		}
		if (amount != 0)
		{
			if (amount < 0)
			{
				throw new ArgumentException();
			}
			int oldKeys = keys;
			// Larger amounts have already thrown, so the clamp leaves oldKeys - amount unchanged
			// and delta equals -amount.
			int newKeys = Mathf.Max(oldKeys - amount, 0);
			keys = newKeys;
			int delta = newKeys - oldKeys;
			if (this.KeysOffset != null)
			{
				this.KeysOffset(delta);
			}
			gameTracker.TrackResourceSpent(GameTracker.ResourceType.Keys, Mathf.Abs(delta), resourceLocation);
			SetChanged();
		}
	}

	[CheatGuiCustomContent]
	private Cursor DrawValueButtons(Cursor cursor, bool isRenderPass)
	{
		int[] amounts = new int[3]
		{
			1,
			10,
			100
		};
		for (int i = 0; i < amounts.Length; i++)
		{
			// Each amount allocates one row on every pass and splits it in half, minus on the left
			// and plus on the right. Only the render pass draws the buttons and handles clicks.
			Rect rect = cursor.Allocate(CheatGui.buttonHeight);
			rect.width /= 2f;
			if (isRenderPass)
			{
				int amount = amounts[i];
				string text = amount.ToString();
				if (UnityEngine.GUI.Button(rect, "-" + text, CheatGui.buttonStyle))
				{
					// The minus amount is capped at the balance, so pressing -100 with 30 keys
					// removes 30 instead of throwing.
					DecreaseKeys(Mathf.Min(amount, keys), GameTracker.ResourceLocation.CheatGuiSink);
				}
				rect.x += rect.width;
				if (UnityEngine.GUI.Button(rect, "+" + text, CheatGui.buttonStyle))
				{
					IncreaseKeys(amount, GameTracker.ResourceLocation.CheatGuiSource);
				}
			}
		}
		return cursor;
	}
}
