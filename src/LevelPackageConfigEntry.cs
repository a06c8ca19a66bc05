using CsvHelper;

/// <summary>
/// Level package row; prePackages stays null when the cell is empty, unlike preLevels on targets.
/// </summary>
public class LevelPackageConfigEntry {
    public string name;
    public string[] prePackages;

    public LevelPackageConfigEntry(CsvReader reader) {
        reader.SafeTryGetField("name", out name);
        string tmp;
        reader.SafeTryGetField("prePackages", out tmp);
        if(!string.IsNullOrEmpty(tmp)) {
            prePackages = tmp.Split(';');
        }
    }
}
