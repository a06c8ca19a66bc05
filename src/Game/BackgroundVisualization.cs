/*
 * Shows or hides each renderer under this object, inactive ones included, to match the Background
 * service's visibility. The current state is applied once the service arrives, and each
 * VisibilityChanged event is then followed until destruction unsubscribes.
 */
using System.Collections;
using TordeRel;

namespace Game
{
    public class BackgroundVisualization : InitializationBehaviour
    {
        private Background background;
        private UnityEngine.Renderer[] renderers;

        protected override IEnumerable AwakeEx()
        {
            this.renderers = this.GetComponentsInChildren<UnityEngine.Renderer>(true);

            yield return WaitAll(base.AwakeEx(), GetService(out background));

            this.OnVisibilityChanged(background.isVisible);
            background.VisibilityChanged += this.OnVisibilityChanged;
        }

        protected override void OnDestroyEx()
        {
            // Stays null when the object is destroyed before the service was obtained, so there is
            // nothing to unsubscribe.
            if (background != null)
            {
                background.VisibilityChanged -= this.OnVisibilityChanged;
            }

            base.OnDestroyEx();
        }

        private void OnVisibilityChanged(bool isVisible)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                this.renderers[i].enabled = isVisible;
            }
        }
    }

}
