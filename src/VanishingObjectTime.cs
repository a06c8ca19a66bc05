/*
 * Vanishes after the character stays connected to one of its colliders for vanishingTime seconds
 * without a break. Update drains the remaining time by frame time while connected and mirrors it
 * in the fill image. It refills both as soon as the connection ends.
 */
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Vanishing object.
/// Vanishing objects can be deactivated by colliding for x seconds.
/// </summary>
[SerializeWithLevel]
public class VanishingObjectTime : VanishingObject
{
    [SerializeFieldWithLevel(2)]
    public float vanishingTime = 1.0f;

    private float curTime;

    public Image fillImage;

    public override void OnLevelReset()
    {
        base.OnLevelReset();
        this.curTime = this.vanishingTime;
        this.fillImage.fillAmount = this.curTime / this.vanishingTime;
    }

    void Update()
    {
        if (this.levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            bool collisionOccurs = false;
            // Searches this object's colliders for the one the character is connected to; one
            // match is enough.
            for (int i = 0; i < this.colls.Count; i++)
            {
                Collider2D c = this.colls[i];
                if (this.charPhysics.ConnectedTo.HasValue)
                {
                    if (this.charPhysics.ConnectedTo.Value.incomingCollider == c)
                    {
                        collisionOccurs = true;
                        break;
                    }
                }
            }
            // Example: with 1.0 s at 60 frames per second, about 30 connected frames leave 0.5 and
            // a half fill. Leaving earlier refills to 1.0.
            if (this.charPhysics.ConnectedTo.HasValue && collisionOccurs)
            {
                this.curTime -= Time.deltaTime;
                this.fillImage.fillAmount = this.curTime / this.vanishingTime;

                if (this.curTime <= 0.0f)
                {
                    this.curTime = 0.0f;
                    this.IsVisible = false;
                }
            }
            else
            {
                this.curTime = this.vanishingTime; // wieder zurücksetzen
                this.fillImage.fillAmount = this.curTime / this.vanishingTime;
            }
        }
    }
}
