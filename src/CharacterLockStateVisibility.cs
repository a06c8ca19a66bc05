/*
 * Shows this object only when the bound character's state is one of those listed in visibleOn.
 * With no binding or an empty list it stays hidden.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class CharacterLockStateVisibility : Visibility
{
    private CharacterRootBinding binding;

    public List<SerializedCharacter.CharacterState> visibleOn = new List<SerializedCharacter.CharacterState>();
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref binding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        SetVisible(binding != null && visibleOn.Exists(x=>x == binding.Data.CharacterState));
    }
}
