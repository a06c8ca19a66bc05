using System.Collections;
using System.Collections.Generic;
using TordeRel;
using ProtoBuf;
using UnityEngine;

/// <summary>
/// Define the region that is covered by the camera. Has to be placed in each maze so that
/// the camera does the correct calculations when walking around
/// </summary>
[ExecuteInEditMode]
[SerializeWithLevel]
public class LevelRect : InitializationBehaviour
{
    // Don't change to enum, since we have to hard code the ids in xml and so on
    [SerializeFieldWithLevel(0)]
    public string id;

    /// Region the camera should cover
    [SerializeFieldWithLevel(1)]
    public Rect Rect;

    /// <summary>
    /// Defines if this is a secret level and shows a counter on the level select wall 
    /// if the player has unlocked the secret for this screen
    /// </summary>
    [SerializeFieldWithLevel(2)]
    public bool secret = false;
    
    CameraMover cameraMover;
    /// Character object we use to check if we are currently in a new camera zone
    CharacterPhysics charPhysics;
    
    IBinding<LevelTargetInfo> selectedLevelBinding;

    /// <summary>
    /// LayerManager of the walls object.
    /// </summary>
    LayerManager layerManager;

    bool secretHintAvailable;

    LayerState secretRoomOpenedState = new LayerState("Windows", "SecretRoomOpened");
    protected override IEnumerable AwakeEx()
    {
        // The services are awaited together; CharacterPhysics is awaited on its own before Update
        // can read charPhysics.
        yield return WaitAll(base.AwakeEx(), GetService(ref cameraMover), GetService(ref selectedLevelBinding),
                             GetService(ref layerManager));

        yield return WaitForServiceAlive<CharacterPhysics>();
        yield return GetService(ref charPhysics);

        // Only secret rects register; the same condition guards UnRegisterSecret in OnDestroyEx.
        if (selectedLevelBinding.Data != null && secret)
        {
            // Since layers are disabled, we need to search in inactive children, too
            secretHintAvailable = GetComponentInChildren<IsSecretLevelRectHintUnlockedVisibility>(true) != null;

            selectedLevelBinding.Data.RegisterSecret(id, secretHintAvailable);
        }
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();

        if (secret && selectedLevelBinding.Data != null)
        {
            selectedLevelBinding.Data.UnRegisterSecret(id);
        }
    }
    
    void Update()
    {
        // The active rect skips the test, so the unlock logic runs once per entry, not every frame
        // inside it.
        if ( cameraMover.ActiveRect == this )
            return;

        // When rects overlap, the active one keeps the character until it leaves that rect, so two
        // rects never take it from each other in turns.
        if ( overlapRect( charPhysics.gameObject.transform.position ) && ( cameraMover.ActiveRect == null || !cameraMover.ActiveRect.overlapRect( charPhysics.gameObject.transform.position ) ) )
        {
            cameraMover.ActiveRect = this;

            if (secret)
            {
                if (!selectedLevelBinding.Data.IsLevelSecretRoomUnlocked(id))
                {
                    selectedLevelBinding.Data.UnlockLevelSecretRoom(id);

                    // Opening the secret room layer only happens on the first unlock, not on later
                    // entries.
                    layerManager.Set(secretRoomOpenedState.layer, secretRoomOpenedState.state);
                }

                if (secretHintAvailable && !selectedLevelBinding.Data.IsLevelSecretHintUnlocked(id))
                {
                    selectedLevelBinding.Data.UnlockLevelSecretHint(id);
                }
            }
        }
    }
	
	bool overlapRect( Vector2 vec )
	{
		// The edges are inclusive on all four sides, so a point on a shared border is inside both
		// rects.
		return ( vec.x <= transform.position.x + Rect.x + Rect.width && vec.x >= transform.position.x + Rect.x &&
		         vec.y <= transform.position.y + Rect.y + Rect.height && vec.y >= transform.position.y + Rect.y );
	}
}
