/*
 * Deactivates its own GameObject as soon as the component wakes.
 */
using UnityEngine;

public class AreaForceFieldEditorVisualizer : MonoBehaviour {

   private void Awake(){
      // Children are deactivated along with it.
      gameObject.SetActive(false);
   }
}
