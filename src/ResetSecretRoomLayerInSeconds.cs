/*
 * While layer Windows is in state SecretRoomOpened, a real-time timer runs and then applies
 * toSet's layer and state through the layer manager. OnServiceChanged starts the timer when that
 * state appears and stops it when it goes. A level reset during the timer cancels it and applies
 * toSet at once.
 */
using UnityEngine;
using System.Collections;
using TordeRel.Coroutines.CustomCoroutines;
using TordeRel;

public class ResetSecretRoomLayerInSeconds : LevelStateListeningInitializationBehaviour {

	public float seconds;

	private LayerManager layerManager;
	/// <summary>
	/// Filled through StartCoroutine's ref argument; non-null marks a running timer.
	/// </summary>
	private CoroutineEx coroutine;
	
	public LayerState toSet;

	protected override IEnumerable AwakeEx ()
	{
		yield return InitializationBehaviour.WaitAll (
			base.AwakeEx (),
            GetService(ref layerManager)
		);
				
	}
	
	public override void OnLevelReset ()
	{
		base.OnLevelReset ();
		if(layerManager.IsSet("Windows","SecretRoomOpened") && coroutine != null) {
			coroutine.Stop();
			coroutine = null;
			layerManager.Set(toSet.layer, toSet.state, false);
		}
	}
	
	protected override void OnServiceChanged ()
	{
        base.OnServiceChanged();

        if(HasChanged(layerManager)) {
		    if(!layerManager.IsSet("Windows","SecretRoomOpened") && coroutine != null) {
			    coroutine.Stop();
			    coroutine = null;
		    }
		    if(layerManager.IsSet("Windows","SecretRoomOpened") && coroutine == null) {
			    StartCoroutine(InvokeInSeconds(), ref coroutine);
		    }
        }
	}
	
	private IEnumerable InvokeInSeconds() {
		// Real-time wait, so Time.timeScale does not slow or pause it.
		yield return new WaitForSecondsRealtime(seconds);
		if(layerManager.IsSet("Windows","SecretRoomOpened")) {
			layerManager.Set(toSet.layer, toSet.state, false);
		}
		// Clearing this lets a later opening start a fresh timer.
		coroutine = null;
	}
}
