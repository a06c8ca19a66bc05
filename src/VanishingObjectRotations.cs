/*
 * Vanishes after the character passes through its own trigger collider a set number of times while
 * connected to one of its colliders. Update enables that counter collider only during a
 * connection. When the connection ends, Update refills the count and the fill image.
 * OnTriggerEnter2D counts down and hides the object at zero.
 */
using TordeRel;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Vanishing object counting rotations instead of time.
/// </summary>
[SerializeWithLevel]
public class VanishingObjectRotations : VanishingObject
{
    [SerializeFieldWithLevel(2)]
    public int vanishingRotations = 20;


    int curRotations;
    Collider2D counterCollider;

    public Image fillImage;


    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        
        this.counterCollider = GetComponent<Collider2D>();
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();

        // Starts full, with a fill of 1 and the counter collider off until the character connects.
        this.curRotations = this.vanishingRotations;
        this.fillImage.fillAmount = (float)this.curRotations / this.vanishingRotations;
        this.counterCollider.enabled = false;
    }

    void Update()
    {
        if (this.levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            if (this.charPhysics.ConnectedTo.HasValue
                && this.colls.Exists(x => this.charPhysics.ConnectedTo.Value.incomingCollider == x))
            {
                this.counterCollider.enabled = true;
                this.fillImage.fillAmount = (float)this.curRotations / this.vanishingRotations;
            }
            else
            {
                this.counterCollider.enabled = false;
                this.curRotations = this.vanishingRotations; // wieder zurücksetzen
                this.fillImage.fillAmount = (float)this.curRotations / this.vanishingRotations;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll == this.charPhysics.characterCollider)
        {
            // Example: with 20 rotations, five trigger entries leave 15, and the next Update shows
            // a fill of 0.75.
            this.curRotations--;

            if (this.curRotations <= 0)
            {
                this.IsVisible = false;
            }
        }
    }
}
