/*
 * Maps a bound Reward to the Character it grants. It reads the character id from the reward's
 * CharacterRewardConfigEntry config and looks it up in CharacterManager, which is obtained during
 * awake.
 */
using System.Collections;

public class RewardToCharacterBinding : TordeRel.BindingToBinding<Reward, Character> {
    private CharacterManager characterManager;

    protected override IEnumerable AwakeEx() {
		return TordeRel.InitializationBehaviour.WaitAll (base.AwakeEx (),
			GetService( ref characterManager)
		);
    }

    protected override Character GetData(Reward source) {
        return characterManager.GetCharacter(
            (source.config as CharacterRewardConfigEntry).characterId
        );
    }
}
