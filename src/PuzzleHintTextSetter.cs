/*
 * Supplies the UI text from the bound tile's tileLocation. Placeholder tokens in it are replaced
 * with localized words fetched through Localizer.
 */
using TordeRel;
using System.Collections;

public class PuzzleHintTextSetter : UIText<IBinding<PuzzleTileInfo>>
{
    private Localizer localizer;
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService<Localizer>(ref this.localizer));
    }

    protected override string GetText(IBinding<PuzzleTileInfo> service)
    {
        // A missing tile or a missing location both give an empty string instead of null.
        if (service.Data == null)
        {
            return string.Empty;
        }
        string text = service.Data.tileLocation;
        if (text == null)
        {
            return string.Empty;
        }
        // Tokens are replaced one after another. For example, "{Treasure} 3" becomes the
        // LC_Treasure text followed by " 3". Tokens not listed here stay as written.
        text = text.Replace("{Level}", localizer.Text("LC_Level"));
        text = text.Replace("{MapChest}", localizer.Text("LC_MapChest"));
        text = text.Replace("{MiniGame}", localizer.Text("LC_MiniGame"));
        text = text.Replace("{Treasure}", localizer.Text("LC_Treasure"));
        text = text.Replace("{PlayerLevel}", localizer.Text("LC_PlayerLevel"));
        return text;
    }
}
