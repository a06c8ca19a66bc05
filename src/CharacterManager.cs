using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel;

/// <summary>
/// Knows the characters of the game (set in the scene) and which of them are unlocked and selected. The state itself
/// is kept by the CharacterProfile; every change there is passed on to this manager's dependants.
/// </summary>
public class CharacterManager : SingletonInitializationBehaviour<CharacterManager>
{
    /// <summary>
    /// The character the player owns from the start and the one selected while nothing else was.
    /// </summary>
    private const int startCharacterId = 1;

    public List<Character> characters = new List<Character>();

    /// <summary>
    /// The unlocked characters in the order of characters; rebuilt on every profile change.
    /// </summary>
    [NonSerialized]
    public List<Character> unlockedCharacters = new List<Character>();

    private CharacterProfile characterProfile;
    private GameTracker gameTracker;

    /// <summary>
    /// The character whose id the profile holds as selected, or null if no character has that id.
    /// </summary>
    public Character SelectedCharacter
    {
        get { return GetCharacter(characterProfile.GetSelectedCharacterId()); }
    }

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref characterProfile), GetService(ref gameTracker));

        for (int i = 0; i < characters.Count; i++)
        {
            characters[i].Initialize(characterProfile, gameTracker);
        }

        // The start character is owned from the beginning; on the first run it goes through unlock and hatch like a
        // rewarded one (the tracker sends no unlock event for it). It is not new to the player.
        Character startCharacter = GetCharacter(startCharacterId);
        if (startCharacter != null)
        {
            startCharacter.UnlockCharacter();
            startCharacter.HatchCharacter();
            if (characterProfile.IsNewAndUnvisited(startCharacterId))
            {
                characterProfile.SetNewVisitedFlag(startCharacterId);
            }
        }
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(characterProfile))
        {
            unlockedCharacters = characters.FindAll(c => c.IsUnlocked);
            SetChanged();
        }
    }

    /// <summary>
    /// Null for an unknown id.
    /// </summary>
    public Character GetCharacter(int id)
    {
        return characters.Find(c => c.Id == id);
    }

    /// <summary>
    /// The first unlocked character the player has not looked at yet, otherwise the selected one.
    /// </summary>
    public int DeterminedCharacterToView()
    {
        Character newCharacter = characters.Find(c => c.IsUnlocked && characterProfile.IsNewAndUnvisited(c.Id));
        if (newCharacter != null)
        {
            return newCharacter.Id;
        }
        return characterProfile.GetSelectedCharacterId();
    }

    /// <summary>
    /// Marks the unlocked characters as seen; characters unlocked later count as new again.
    /// </summary>
    public void SetAllCharactersVisited()
    {
        // Each flag change makes the profile report a change, which rebuilds unlockedCharacters; the list taken here
        // stays as it is.
        List<Character> unlocked = unlockedCharacters;
        for (int i = 0; i < unlocked.Count; i++)
        {
            characterProfile.SetNewVisitedFlag(unlocked[i].Id);
        }
    }
}
