/*
 * Reads a barrier target row: the base target fields plus a TrophyCost column, reported as
 * BARRIER.
 */
using CsvHelper;

public class BarrierTargetConfigEntry : TargetConfigEntry {
    public int trophyCost;

    public BarrierTargetConfigEntry(CsvReader reader) 
        : base(reader) {
        reader.SafeTryGetField("TrophyCost", ref trophyCost);
    }

    public override TargetInfo.TargetType GetTargetType() {
        return TargetInfo.TargetType.BARRIER;
    }
}
