/*
 * Tracks whether the bound Character is the one CharacterManager reports as selected. It
 * re-evaluates on every service change and notifies listeners only when the Selected/Unselected
 * value actually changes.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

/// <summary>
/// Retrieve the metastate of the character
/// </summary>
public class CharacterRootBinding : RootBinding<Character>
{
    CharacterManager characterManager;
    public enum CharacterMetaStateEnum
    {
        Selected,
        Unselected,
    }

    private CharacterMetaStateEnum _metaState = CharacterMetaStateEnum.Unselected;
    /// <summary>
    /// The setter returns early on an equal value, so SetChanged fires only on real transitions.
    /// </summary>
    public CharacterMetaStateEnum CharacterMetaState { get { return _metaState; } private set { if (value == _metaState) return; _metaState = value; SetChanged(); } }

    protected override IEnumerable AwakeEx()
    {
        // Initialization waits for the base binding and the CharacterManager service together.
        yield return WaitAll(base.AwakeEx(), GetService(ref characterManager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        UpdateMetaState();
    }

    private void UpdateMetaState()
    {
        // Without bound data there is nothing to compare, so the state is left unchanged.
        if (!IsBound)
        {
            return;
        }

        if (Data == characterManager.SelectedCharacter)
        {
            CharacterMetaState = CharacterRootBinding.CharacterMetaStateEnum.Selected;
        }
        else
        {
            CharacterMetaState = CharacterRootBinding.CharacterMetaStateEnum.Unselected;
        }
    }

}
