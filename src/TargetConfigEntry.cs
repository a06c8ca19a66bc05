/*
 * Base for target rows read from CSV. Its constructor fills the name, distance bias, spline path
 * name, level package and prerequisite levels. Subclass constructors run after it, so they can
 * read extra columns and use name, and each reports its TargetType.
 */
using CsvHelper;
using UnityEngine;

public abstract class TargetConfigEntry {
    public string name;
    public string levelPackage;
    public string[] preLevels;

    public string pathName;

    public float distanceBias;

    public abstract TargetInfo.TargetType GetTargetType();

    public TargetConfigEntry(CsvReader reader) {
        reader.SafeTryGetField("Name", out name);
        reader.SafeTryGetField("Bias", ref distanceBias);
        // Bias is clamped to the range -1 to 1; for example, 1.5 becomes 1.
        distanceBias = Mathf.Clamp(distanceBias, -1.0f, 1.0f);
        reader.SafeTryGetField("Spline", out pathName);
        reader.SafeTryGetField("LevelPackage", out levelPackage);
        string preLevelsString;
        reader.SafeTryGetField("PreLevels", out preLevelsString);
        // An empty PreLevels column gives an empty array, so preLevels is non-null after
        // construction.
        if(!string.IsNullOrEmpty(preLevelsString)) {
            preLevels = preLevelsString.Split(';');
        } else {
            preLevels = new string[0];
        }
    }
}
