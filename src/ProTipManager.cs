/*
 * Keeps the pool of tips that can be shown and hands one out. At start it adds every text tip
 * without a requirement, one tip for each character that is not unlocked, and an XP level tip
 * unless the player is at max level. Requirements call RequirementMet to add their text tips,
 * character state events add or remove character tips, and reaching max level drops the XP tip.
 * GetTip draws from the pool and remembers the draw for later non-random calls.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class ProTipManager : TordeRel.InitializationBehaviour
{
	public List<TextProTip> proTips = new List<TextProTip>();
	private List<ProTip> possibleProTips = new List<ProTip>();
	private ProTip lastTip;
	private TipManager tipManager;
	private CharacterManager characterManager;
	private PlayerLevelManager playerLevelManager;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref tipManager), GetService(ref characterManager), GetService(ref playerLevelManager));
		// Text tips that have a requirement stay out of the pool until that requirement calls
		// RequirementMet.
		AddProTips(proTips.FindAll(y => y.requirement == null));
		AddCharacterTips();
		AddXpLevelTip();
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (base.HasChanged(playerLevelManager) && playerLevelManager.IsMaxLevel())
		{
			// Only the first XP tip found is removed; AddXpLevelTip adds at most one.
			for (int i = 0; i < possibleProTips.Count; i++)
			{
				if (possibleProTips[i] is XpLevelProTip)
				{
					possibleProTips.RemoveAt(i);
					break;
				}
			}
		}
	}

	private void AddCharacterTips()
	{
		List<Character> characters = characterManager.characters;
		for (int i = 0; i < characters.Count; i++)
		{
			Character character = characters[i];
			// Each character that is not unlocked gets a tip and a state-change subscription, so
			// later state changes can remove its tip.
			if (!character.IsUnlocked)
			{
				AddCharacterTip(character);
			}
		}
	}

	private void AddXpLevelTip()
	{
		if (!playerLevelManager.IsMaxLevel())
		{
			XpLevelProTip xpLevelTip = new XpLevelProTip();
			possibleProTips.Add(xpLevelTip);
		}
	}

	public ProTip GetTip(bool random)
	{
		// A non-random call reuses the previous draw so the same tip stays shown; with no previous
		// draw it falls back to a random one.
		if (!random && lastTip != null)
		{
			return lastTip;
		}
		// Null when the pool is empty, in which case lastTip keeps its earlier value.
		ProTip proTip = possibleProTips.TakeRandomOrDefault();
		if (proTip != null)
		{
			lastTip = proTip;
			return lastTip;
		}
		return null;
	}

	public void RequirementMet(AProTipRequirement requirement)
	{
		AddProTips(proTips.FindAll(y => y.requirement == requirement));
	}

	private void AddProTips(List<TextProTip> tips)
	{
		for (int i = 0; i < tips.Count; i++)
		{
			TextProTip textProTip = tips[i];
			possibleProTips.Add(textProTip);
			// Each text tip added here is also registered with TipManager, together with its
			// notification flag.
			tipManager.AddNewTip(textProTip.proTipString, textProTip.showInNotifications);
		}
	}

	private void OnCharacterStateChanged(Character character)
	{
		// Undiscovered adds another tip, while Locked and Unlocked both drop every tip for the
		// character and stop listening.
		switch (character.CharacterState)
		{
		case SerializedCharacter.CharacterState.Undiscovered:
			AddCharacterTip(character);
			break;
		case SerializedCharacter.CharacterState.Locked:
			character.OnCharacterStateChanged -= OnCharacterStateChanged;
			RemoveCharacterTip(character);
			break;
		case SerializedCharacter.CharacterState.Unlocked:
			character.OnCharacterStateChanged -= OnCharacterStateChanged;
			RemoveCharacterTip(character);
			break;
		}
	}

	private void AddCharacterTip(Character character)
	{
		character.OnCharacterStateChanged += OnCharacterStateChanged;
		CharacterProTip characterTip = new CharacterProTip
		{
			character = character
		};
		possibleProTips.Add(characterTip);
	}

	private void RemoveCharacterTip(Character character)
	{
		character.OnCharacterStateChanged -= OnCharacterStateChanged;
		for (int i = possibleProTips.Count - 1; i >= 0; i--)
		{
			// Matches the character by reference and walks backwards, so every tip for it is
			// removed without skipping entries.
			if (possibleProTips[i] is CharacterProTip characterProTip && (object)characterProTip.character == (object)character)
			{
				possibleProTips.RemoveAt(i);
			}
		}
	}
}
