using System.Collections;
using TordeRel;

/// <summary>
/// Remembers which character the character screen shows. It turns to the character the CharacterManager suggests
/// (a new one if there is one, else the selected one) whenever the characters change. Swapping to an unlocked
/// character selects it.
/// </summary>
public class CharacterViewManager : InitializationBehaviour
{
    private CharacterManager characterManager;
    private CharacterProfile characterProfile;

    public int CurrentlyViewedCharacterId { get; private set; }

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref characterManager), GetService(ref characterProfile));
    }

    /// <summary>
    /// On every change of the characters (one unlocked, selected or seen) the screen turns to the one the
    /// CharacterManager suggests; a swap sets its own view right after the selection it makes.
    /// </summary>
    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        int suggested = characterManager.DeterminedCharacterToView();
        if (HasChanged(characterManager) && suggested != CurrentlyViewedCharacterId)
        {
            CurrentlyViewedCharacterId = suggested;
            SetChanged();
        }
    }

    /// <summary>
    /// An unlocked character becomes the selected one, which the profile keeps. Dependants hear of the view only when
    /// the id changes.
    /// </summary>
    public void ViewCharacter(int id)
    {
        Character character = characterManager.GetCharacter(id);
        if (character != null && character.IsUnlocked)
        {
            characterProfile.SetSelectedCharacter(id);
        }
        if (id == CurrentlyViewedCharacterId)
        {
            return;
        }
        CurrentlyViewedCharacterId = id;
        SetChanged();
    }
}
