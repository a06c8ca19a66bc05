/*
 * Reports the character's death whenever it touches a lethal-layer collider. It also owns one
 * spawned death effect, which is removed on level reset.
 */
using UnityEngine;
using System.Collections;
using TordeRel;





public class LethalCollisionHandler : AbstractCollisionHandler
{
    private GameObject deathPrefabInstance;
    private int lethalLayer;

    protected override SurfaceType Surface {
        get { return SurfaceType.Lethal; }
    }

    protected override IEnumerable AwakeEx()
    {
        lethalLayer = LayerMask.NameToLayer("Lethal");

        return base.AwakeEx();
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();

        if(deathPrefabInstance != null) {
            Destroy(deathPrefabInstance);
        }
    }

    public override void CollisionEnterOrStay(CollisionInfo collision)
    {
            // The death type comes from an IDeath component on the hit collider, falling back to
            // Default. No connection is made, so this runs on every enter or stay event.
            IDeath death = collision.incomingCollider.GetComponent<IDeath>();
            levelStateManager.CharacterDied(
                new CharacterDeathInformation(
                    death == null ? CharacterDeathInformation.TypeOfDeath.Default
                                  : death.getTypeOfDeath(),
                    collision.position,
                    collision.normal));
    }

    public void InstantiateDeathPrefab(GameObject prefab, Collision2D coll)
    {
        if(prefab != null) {
            // Uses the first contact point, so the collision must have at least one contact.
            Vector3 position = coll.contacts[0].point;
            // Forward is world right and up is the contact normal, which aligns the effect with
            // the surface.
            Quaternion rotation = Quaternion.LookRotation(Vector3.right, coll.contacts[0].normal);
            
            deathPrefabInstance = prefab.Instantiate(null, position, rotation);
        }
    }

    protected override bool ResponsibleForCollisionHandling(CollisionInfo coll)
    {
        return coll.colliderLayer == lethalLayer;
    }
}
