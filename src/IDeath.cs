/// <summary>
/// The interface has to be implemented by each Script which takes place on deaths of the character.
/// </summary>
public interface IDeath
{
    /// <summary>
    /// Gets the type of the death of the character.
    /// </summary>
    /// <returns>Returns the type of death of the implementing class.</returns>
    CharacterDeathInformation.TypeOfDeath getTypeOfDeath();
}
