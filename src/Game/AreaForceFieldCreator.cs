/*
 * Builds trigger quads along a Path, one for each pair of neighbouring nodes, and pushes the
 * character while it overlaps them. Each quad's AreaForceFieldTrigger reports its segment
 * direction to NotifyCollision. Those directions pile up between physics steps, and FixedUpdate
 * applies their average, scaled by magnitude, to the character's rigidbody and then clears the
 * sum. The quads are built only once the CharacterPhysics service is available.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

namespace Game
{
    [RequireComponent(typeof(Path)),
    SerializeWithLevel]
    [ExecuteInEditMode]
    public class AreaForceFieldCreator : InitializationBehaviour
    {
        [SerializeEx]
        public float fieldWidth = 0.5f;
        [SerializeEx]
        public float magnitude = 5f;
        [SerializeEx]
        public float normalOffset;

        private Path path;
        private CharacterPhysics characterPhysics;

        /// <summary>
        /// Holds the sum of the unit directions reported since the last push, and count holds how
        /// many reports went in, so forceDir/count is their mean.
        /// </summary>
        private Vector2 forceDir = Vector2.zero;
        private int count;

        protected override IEnumerable AwakeEx()
        {
            yield return WaitForServiceAlive<CharacterPhysics>();
            yield return WaitAll(base.AwakeEx(), GetService(out characterPhysics));

            path = GetComponent<Path>();
            GenerateForceAreas();
        }

        private void GenerateForceAreas()
        {
            // Removing the previous container first keeps repeated generation, as in edit mode,
            // from stacking duplicate quads.
            Transform existing = base.transform.Find("ForceFieldsCreated");
            if (existing != null)
            {
                DestroyImmediate(existing.gameObject);
            }

            Transform forceFieldsContainer = new GameObject("ForceFieldsCreated").transform;
            forceFieldsContainer.transform.parent = base.transform;

            int forceFieldLayer = LayerMask.NameToLayer("AreaForceField");
            // There is one quad per segment, so n nodes give n-1 quads, and none when the path has
            // fewer than two nodes.
            for (int i = 0; i < path.nodes.Count - 1; i++)
            {
                GameObject child = new GameObject();
                child.layer = forceFieldLayer;
                child.transform.parent = forceFieldsContainer;
                PolygonCollider2D polyCollider = child.AddComponent<PolygonCollider2D>();
                polyCollider.isTrigger = true;
                AreaForceFieldTrigger trigger = child.AddComponent<AreaForceFieldTrigger>();
                trigger.RegisterCreator(this);

                Vector2 to = path.GetPathPointWorldPosition(path.nodes[i + 1].localPosition) -
                             path.GetPathPointWorldPosition(path.nodes[i].localPosition);

                child.transform.position = path.GetPathPointWorldPosition(path.nodes[i].localPosition);
                // The up axis is the segment vector turned 90 degrees, which leaves the child's
                // right axis pointing from node i to node i+1; the trigger reports that axis as
                // the push direction.
                child.transform.rotation = Quaternion.LookRotation(Vector3.forward, Quaternion.Euler(0f, 0f, 90f)*to);
                // The corners are world offsets from the start node, turned by the inverse
                // rotation into the child's local frame. Each end uses the normal at its own node,
                // so neighbouring quads meet at bends. Across the normal the band runs from
                // -(fieldWidth/2 + normalOffset) to fieldWidth/2 - normalOffset; for example,
                // width 0.5 and offset 0.1 give -0.35 to 0.15.
                polyCollider.points =
                    new Vector2[4]
                    {
                        Quaternion.Inverse(child.transform.rotation)*
                        (path.GetNormalOfPathPosition(path.nodes[i].distanceFromStart)*
                         -(fieldWidth/2f + normalOffset)),
                        Quaternion.Inverse(child.transform.rotation)*
                        (to +
                         path.GetNormalOfPathPosition(path.nodes[i + 1].distanceFromStart)*
                         -(fieldWidth/2f + normalOffset)),
                        Quaternion.Inverse(child.transform.rotation)*
                        (to +
                         path.GetNormalOfPathPosition(path.nodes[i + 1].distanceFromStart)*
                         (fieldWidth/2f - normalOffset)),
                        Quaternion.Inverse(child.transform.rotation)*
                        (path.GetNormalOfPathPosition(path.nodes[i].distanceFromStart)*
                         (fieldWidth/2f - normalOffset))
                    };
            }
        }

        private void FixedUpdate()
        {
            // No overlap this step. Directions that cancelled out push with zero and are cleared too.
            if (count == 0)
                return;

            // Averaging keeps the push at magnitude or less however many segments overlap: reports
            // (1,0) and (0,1) with magnitude 5 give (1,1)/2*5 = (2.5, 2.5).
            characterPhysics.RigidBody2D.AddForce(forceDir/count*magnitude, ForceMode2D.Force);
            forceDir = Vector2.zero;
            count = 0;
        }

        internal void NotifyCollision(Vector2 forward)
        {
            this.forceDir += forward.normalized;
            this.count += 1;
        }
    }
}
