/*
 * Abstract base for level-serialized behaviours, holding two settings: whether deselecting the
 * object in the Inspector saves the whole level file, and a name postfix.
 */
using UnityEngine;
using ProtoBuf;

public abstract class ASerializeWithLevelBase : LevelStateListeningInitializationBehaviour
{
    [Tooltip("This field indicates whether changes should get saved immediately when the gameobject gets deselected in Editor or not!\nThis saves the whole Level-File!")]
    public bool autoSaveOnDeselectInInspector = false;

    [Tooltip("This field is for a postfix for serialization if there is the same script on the same object a second time!")]
    public string optPostFix = string.Empty;
}
