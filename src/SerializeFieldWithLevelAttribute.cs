using System;
using UnityEngine;

/// <summary>
/// Markieren Sie ein Feld mit diesem Attribut, wenn der übergeordnete SerializedComponent beim Speichern dieses Feld mit einberechnen soll.
/// (Falls Sie ein [SerializeField] hinzufügen und diesem Code möchlicherweise nicht hinzufügen, haben die Änderungen nur im Editor Wirkung)
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class SerializeFieldWithLevelAttribute : PropertyAttribute {
    public readonly int internalID;
    public readonly bool editorData;

    /// <summary>
    /// internalID identifies the field in saved level data, so it must stay unique within the class
    /// and unchanged once levels have been saved.
    /// </summary>
    public SerializeFieldWithLevelAttribute(int internalID, bool editorData = false) {
        this.internalID = internalID;
        this.editorData = editorData;
    }
}
