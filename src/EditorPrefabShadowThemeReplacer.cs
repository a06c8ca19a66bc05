/*
 * An empty component, marked to run in edit mode, that defines no members.
 */
using UnityEngine;
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;

[ExecuteInEditMode]
public class EditorPrefabShadowThemeReplacer : MonoBehaviour {
}
