using System;
using TordeRel;
using UnityEngine;

/// <summary>
/// One playable character as set up in the scene: its id, display name (the object's name) and prefabs. Its state
/// lives in the CharacterProfile; CharacterManager hands each character the profile and the tracker before anyone
/// reads it. Its state changes reach the bindings whose Data it is (Changed).
/// </summary>
public class Character : MonoBehaviour, IDependencyObject
{
    /// <summary>
    /// Rewards name the character as "CHAR_" + Id; Id 1 is the character the player starts with.
    /// </summary>
    public int Id;

    public GameObject selectedLevelNodePrefab;
    public GameObject stickyPrefab;
    public GameObject failPrefab;
    public GameObject sleepingPrefab;
    public GameObject winPrefab;
    public GameObject selectedPrefab;
    public GameObject skillMovePrefab;
    public GameObject iconPrefab;

    /// <summary>
    /// Raised by UnlockCharacter and HatchCharacter when they move the state on.
    /// </summary>
    public event Action<Character> OnCharacterStateChanged;

    /// <summary>
    /// Raised with OnCharacterStateChanged.
    /// </summary>
    public event Action<IDependencyObject> Changed;

    [NonSerialized]
    private CharacterProfile characterProfile;
    [NonSerialized]
    private GameTracker gameTracker;

    public SerializedCharacter.CharacterState CharacterState
    {
        get { return characterProfile.GetCharacterState(Id); }
    }

    /// <summary>
    /// NotInReach and Unlocked count as unlocked, as in CharacterProfile.Cheat_LockCharacter.
    /// </summary>
    public bool IsUnlocked
    {
        get { return CharacterState >= SerializedCharacter.CharacterState.NotInReach; }
    }

    internal void Initialize(CharacterProfile characterProfile, GameTracker gameTracker)
    {
        this.characterProfile = characterProfile;
        this.gameTracker = gameTracker;
    }

    /// <summary>
    /// Makes a character that is not unlocked yet unlocked (NotInReach, not hatched yet); an unlocked one stays as
    /// it is.
    /// </summary>
    public void UnlockCharacter()
    {
        if (IsUnlocked)
        {
            return;
        }
        characterProfile.SetCharacterState(Id, SerializedCharacter.CharacterState.NotInReach);
        gameTracker.TrackCharUnlocked(this);
        RaiseStateChanged();
    }

    /// <summary>
    /// Moves the character to its final state, Unlocked; a hatched character stays as it is.
    /// </summary>
    public void HatchCharacter()
    {
        if (CharacterState == SerializedCharacter.CharacterState.Unlocked)
        {
            return;
        }
        characterProfile.SetCharacterState(Id, SerializedCharacter.CharacterState.Unlocked);
        gameTracker.TrackCharHatched(this);
        RaiseStateChanged();
    }

    private void RaiseStateChanged()
    {
        if (OnCharacterStateChanged != null)
        {
            OnCharacterStateChanged(this);
        }
        if (Changed != null)
        {
            Changed(this);
        }
    }
}
