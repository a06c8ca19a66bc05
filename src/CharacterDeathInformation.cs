/*
 * Bundles the kind of death, the world position and the surface normal into one mutable object
 * that LevelStateManager.CharacterDied stores as the last death for listeners.
 */
using UnityEngine;

public class CharacterDeathInformation
{
    public enum TypeOfDeath
    {
        Default = 0,
        Buzzsaw = 1,
        Lazor = 2,
        Squashed = 3
    }

    public TypeOfDeath deathType { get; set; }
    public Vector2 deathPosition { get; set; }
    public Vector2 deathNormal { get; set; }

    public CharacterDeathInformation(TypeOfDeath deathType, Vector2 deathPosition, Vector2 deathNormal)
    {
        this.deathType = deathType;
        this.deathPosition = deathPosition;
        this.deathNormal = deathNormal;
    }
}
