/// <summary>
/// Empty component, active in edit mode as well, whose presence tags a GameObject.
/// </summary>
[UnityEngine.ExecuteInEditMode]
public class LevelObjectsHierachyObject : UnityEngine.MonoBehaviour
{
}
