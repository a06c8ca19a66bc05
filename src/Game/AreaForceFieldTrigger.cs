/*
 * Sits on each generated quad and, for each physics step a Character-layer collider stays inside
 * it, reports the quad's right axis to its AreaForceFieldCreator; the creator aligned that axis
 * with the segment.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

namespace Game
{
    public class AreaForceFieldTrigger : InitializationBehaviour
    {
        private AreaForceFieldCreator areaForceFieldCreator;
        private int characterLayer;

        protected override IEnumerable AwakeEx()
        {
            characterLayer = LayerMask.NameToLayer("Character");
            return base.AwakeEx();
        }

        public void RegisterCreator(AreaForceFieldCreator creator)
        {
            this.areaForceFieldCreator = creator;
        }

        private void OnTriggerStay2D(Collider2D coll)
        {
            if (coll.gameObject.layer == characterLayer)
            {
                areaForceFieldCreator.NotifyCollision(transform.right);
            }
        }
    }
}
