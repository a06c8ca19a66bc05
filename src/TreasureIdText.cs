/*
 * Shows the bound treasure's id, optionally preceded by the localized LC_Treasure text and a
 * space.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TordeRel;

public class TreasureIdText : UIText<IBinding<Treasure>> {

	private Localizer localizer;
	public bool withTitle = true;

	/// <summary>
	/// Reused on every GetText call, so the text is built in one buffer.
	/// </summary>
	private GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder (16);

	protected override IEnumerable AwakeEx ()
	{
		yield return InitializationBehaviour.WaitAll (
			base.AwakeEx (),
			GetService (ref localizer)
		);
	}
	
	protected override string GetText (IBinding<Treasure> service)
	{
		// Clears the previous text before appending.
		sb.Length = 0;
		if(withTitle) {
			sb.Append(localizer.Text("LC_Treasure"));
			sb.Append(" ");
		}
		sb.Append(service.Data.treasureId);
		return sb.ToString ();
	}
	
}
