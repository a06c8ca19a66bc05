/*
 * Holds a single public flag shown in the Inspector; the component defines no methods of its own.
 */
using LevelEditor.Serialization;
using UnityEngine;

public class SerializedAttributeExplorer : MonoBehaviour
{
    [Tooltip("This field indicates whether changes should get saved immediately when the gameobject gets deselected in Editor or not!\nThis saves the whole Level-File!")]
    public bool autoSaveOnDeselectInInspector;
}
