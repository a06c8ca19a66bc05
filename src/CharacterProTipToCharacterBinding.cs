/*
 * Maps a bound `CharacterProTip` to its `character` field.
 */
using TordeRel;

public class CharacterProTipToCharacterBinding : BindingToBinding<CharacterProTip, Character>
{
    protected override Character GetData(CharacterProTip characterProTip)
    {
        return characterProTip.character;
    }
}
