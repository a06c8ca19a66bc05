/*
 * Reads a level package row: its name and a semicolon-separated list of prerequisite package
 * names.
 */
using CsvHelper;

public class LevelPackageConfigEntry {
    public string name;
    public string[] prePackages;

    public LevelPackageConfigEntry(CsvReader reader) {
        reader.SafeTryGetField("name", out name);
        string prePackagesString;
        reader.SafeTryGetField("prePackages", out prePackagesString);
        // When the column is empty, prePackages stays null, unlike TargetConfigEntry.preLevels,
        // which gets an empty array.
        if(!string.IsNullOrEmpty(prePackagesString)) {
            prePackages = prePackagesString.Split(';');
        }
    }
}
