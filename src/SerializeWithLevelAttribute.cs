using System;


/// <summary>
/// Markieren Sie die Klasse mit diesem Attribut, wenn das attachte Object mit in den Level gespeichert werden soll
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SerializeWithLevelAttribute : Attribute {
}
