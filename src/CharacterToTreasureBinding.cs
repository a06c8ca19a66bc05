/*
 * Binds a character to the puzzle treasure whose rewardId equals "CHAR_" followed by the
 * character's Id; for example, Id 7 gives "CHAR_7". With no match, the default value is returned.
 * The TreasureManager service is awaited during initialization.
 */
using TordeRel;
using System.Collections.Generic;
using System.Linq;


public class CharacterToTreasureBinding : BindingToBinding<Character, Treasure>
{
    private TreasureManager treasureManager;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out treasureManager)
        );
    }

    protected override Treasure GetData(Character character)
    {
      
        string charId = "CHAR_" + character.Id;

        return treasureManager.puzzleTreasures.FirstOrDefault(p => p.rewardId == charId);
        
       
    }

}
