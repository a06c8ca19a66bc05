/*
 * Keeps each character's state, its visited flag and the selected character id in the profile's
 * serialized character list, which AwakeEx takes from the Profile service. Every per-id read or
 * write goes through GetOrCreateSerializedCharacter, so asking about an unknown id appends a fresh
 * entry for it. Writes call SetChanged, and SetCharacterState also raises the static
 * OnCharacterStateChanged event.
 */
using System;
using System.Collections;
using System.Linq;
using TordeRel;
using UnityEngine;

public class CharacterProfile : SingletonInitializationBehaviour<CharacterProfile>
{
	[NonSerialized]
	private SerializedCharacters serializedCharacters;

	public static event Action OnCharacterStateChanged;

	protected override IEnumerable AwakeEx()
	{
		Profile profile = null;
		yield return WaitAll(base.AwakeEx(), GetService(ref profile));
		// Every other member reads serializedCharacters, so none of them may run before this
		// coroutine has passed the wait.
		serializedCharacters = profile.serializedProfile.serializedCharacters;
	}

	public int GetCountOfCharactersInState(SerializedCharacter.CharacterState state)
	{
		// Counts only entries already stored, so ids never touched through the other methods are
		// not counted in any state.
		return serializedCharacters.serializedCharacters.Count((SerializedCharacter x) => x.characterState == state);
	}

	public int GetSelectedCharacterId()
	{
		// Id 1 is the fallback when Get does not fill in a stored value.
		int result = 1;
		serializedCharacters.selectedCharacterId.Get(ref result);
		return result;
	}

	public void SetSelectedCharacter(int id)
	{
		serializedCharacters.selectedCharacterId.Set(id);
		SetChanged();
	}

	public bool IsCharacterSelected(int id)
	{
		return id == GetSelectedCharacterId();
	}

	public SerializedCharacter.CharacterState GetCharacterState(int id)
	{
		return GetOrCreateSerializedCharacter(id).characterState;
	}

	internal void SetCharacterState(int id, SerializedCharacter.CharacterState value)
	{
		GetOrCreateSerializedCharacter(id).characterState = value;
		SetChanged();
		if (CharacterProfile.OnCharacterStateChanged != null)
		{
			CharacterProfile.OnCharacterStateChanged();
		}
	}

	public bool IsNewAndUnvisited(int id)
	{
		return !GetOrCreateSerializedCharacter(id).onceVisitedFlag;
	}

	public void SetNewVisitedFlag(int id)
	{
		GetOrCreateSerializedCharacter(id).onceVisitedFlag = true;
		SetChanged();
	}

	public void Cheat_LockCharacter(int id)
	{
		// Only states ordered at or above NotInReach are reset to NotInReach; lower ones just log
		// an error. Unlike SetCharacterState, this raises no OnCharacterStateChanged, and
		// SetChanged runs in both branches.
		if (GetCharacterState(id) >= SerializedCharacter.CharacterState.NotInReach)
		{
			GetOrCreateSerializedCharacter(id).characterState = SerializedCharacter.CharacterState.NotInReach;
		}
		else
		{
			Debug.LogError("Character is not unlocked!");
		}
		SetChanged();
	}

	private SerializedCharacter GetOrCreateSerializedCharacter(int id)
	{
		for (int i = 0; i < serializedCharacters.serializedCharacters.Count; i++)
		{
			if (serializedCharacters.serializedCharacters[i].characterId == id)
			{
				return serializedCharacters.serializedCharacters[i];
			}
		}
		// The new entry is appended and then returned, so read-only queries such as
		// IsNewAndUnvisited also grow the list.
		serializedCharacters.serializedCharacters.Add(new SerializedCharacter(id));
		return serializedCharacters.serializedCharacters[serializedCharacters.serializedCharacters.Count() - 1];
	}
}
