/*
 * A story target reads only the base target fields and is reported as STORY.
 */
using CsvHelper;

public class StoryTargetConfigEntry : TargetConfigEntry {
    public StoryTargetConfigEntry(CsvReader reader) 
        : base(reader)
        {
    }

    public override TargetInfo.TargetType GetTargetType() {
        return TargetInfo.TargetType.STORY;
    }
}
