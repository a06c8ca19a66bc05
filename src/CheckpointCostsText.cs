/*
 * Writes the cost of the configuration entry with id "Checkpoint" into this text once, after the
 * configuration arrives. First throws if no such entry exists.
 */
using System.Collections;
using System.Linq;
using TordeRel;
using TMPro;

public class CheckpointCostsText : InitializationBehaviour
{
    private OtherCostConfiguration checkpointCosts;

    protected override IEnumerable AwakeEx()
    {
        Configuration configuration = null;
        
        yield return WaitAll(base.AwakeEx(), GetService(ref configuration));

        checkpointCosts = configuration.otherCostConfigurations.First(c => c.id == "Checkpoint");

        GetComponent<TextMeshProUGUI>().text = checkpointCosts.cost.ToString();
    }
}
