/*
 * Produces a label for a bound Reward, with the text chosen by its reward type. A character reward
 * shows the character's name from CharacterManager. A puzzle tile shows the localized
 * LC_PuzzleHeader text with its puzzle number filled in. Jellies, premium, key and energy rewards
 * show their amount as digits. MaxEnergyPlus1 shows a fixed string.
 */
using System.Collections;

public class RewardTextSetter : UIText<TordeRel.IBinding<Reward>> {
    private CharacterManager characterManager;
	private PuzzleManager puzzleManager;
    private Localizer localizer;

    protected override IEnumerable AwakeEx() {
		return TordeRel.InitializationBehaviour.WaitAll (base.AwakeEx (),
			GetService( ref localizer),
			GetService( ref characterManager),
          	GetService(ref puzzleManager)
		);
    }

    protected override string GetText(TordeRel.IBinding<Reward> service) {
        // With no bound reward, or a type not handled below, the label is empty.
        if(service.Data == null) {
            return string.Empty;
        }

        switch(service.Data.GetRewardType()) {
            case Reward.RewardType.Character:
                // Relies on a Character reward's config being a CharacterRewardConfigEntry, since
                // the as-cast yields null for any other type.
                Character character = characterManager.GetCharacter(
                    (service.Data.config as CharacterRewardConfigEntry).characterId
                );
                return character.name;
		case Reward.RewardType.PuzzleTile:
			var puzzleTileReward = service.Data.config as PuzzleTileRewardConfigEntry;
			var puzzle = puzzleManager.getPuzzle (puzzleTileReward.puzzleId);
			// Example: a puzzle whose puzzleId is 3 turns "{number}" in the localized header into
			// "3".
			return localizer.Text ("LC_PuzzleHeader").Replace("{number}", puzzle.puzzleId.ToString());
            case Reward.RewardType.Jellies:
                return (service.Data.config as JelliesRewardConfigEntry).amount.ToString();
            case Reward.RewardType.Premium:
                return (service.Data.config as PremiumRewardConfigEntry).amount.ToString();
            case Reward.RewardType.Key:
                return (service.Data.config as KeyRewardConfigEntry).amount.ToString();
            case Reward.RewardType.Energy:
                return (service.Data.config as EnergyRewardConfigEntry).amount.ToString();
            case Reward.RewardType.MaxEnergyPlus1:
                return "+1 MAX";
        }

        return string.Empty;
    }
}
