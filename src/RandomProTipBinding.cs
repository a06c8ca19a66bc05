/*
 * Supplies a single tip, fetched once from ProTipManager during startup and then returned
 * unchanged.
 */
using System.Collections;
using TordeRel;
using UnityEngine.SceneManagement;

public class RandomProTipBinding : Binding<ProTip>
{
	private ProTipManager proTipManager;
	private ProTip proTip;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref proTipManager));
		// A fresh tip is drawn only in the scene named QuickLoadingScene; other scenes reuse the
		// last drawn tip.
		bool random = SceneManager.GetActiveScene().name == "QuickLoadingScene";
		proTip = proTipManager.GetTip(random);
	}

	protected override ProTip GetData()
	{
		return proTip;
	}
}
