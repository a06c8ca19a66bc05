using System;

/// <summary>
/// One tile of a PuzzleTreasure. tileLocation says where the tile can be won, with placeholders such as
/// "{Level} 12" or "{MapChest}" that PuzzleHintTextSetter localizes; PuzzleManager fills it in.
/// </summary>
[Serializable]
public class PuzzleTileInfo
{
    public int tileId;

    public string tileLocation { get; set; }

    public PuzzleTileInfo(int tileId)
    {
        this.tileId = tileId;
    }
}
