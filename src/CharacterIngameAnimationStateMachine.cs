/*
 * Keeps one static character visibility state that follows level state changes and goes back to
 * Invisible on level reset. AwakeEx stores the instance and subscribes to the level state manager.
 * The handler maps both start-animation states to EmergeAnimation, and SpecialAttack and Dead to
 * their own states; other level states leave it unchanged. Setting State calls SetChanged on the
 * instance only when the value differs.
 */
using UnityEngine;
using System.Collections;

public class CharacterIngameAnimationStateMachine : LevelStateListeningInitializationBehaviour {

	public static CharacterIngameAnimationStateMachine instance;
    
    public enum CharacterVisibilityState
    {
        Invisible,
        EmergeAnimation,
        Jumped,
        Normal,
        Sticky,
        Wall,
        Barrel,
        Falling,
        FinishAnim,
        Dead,
        SpecialAttack
    }

	private static CharacterVisibilityState _state;

	public static CharacterVisibilityState State
	{
		get
		{
			return _state;
		}
		set
		{
			if (_state == value)
				return;
			_state = value;
			// Requires AwakeEx to have set instance before State changes.
			instance.SetChanged();
		}
	}

	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		instance = this;
        levelStateManager.StateChanged += LevelStateManager_StateChanged;
    }

    void LevelStateManager_StateChanged(LevelStateManager.LevelState state)
    {
        switch (state)
        {
            case LevelStateManager.LevelState.ContinueFromCheckpointStartAnimations:
            case LevelStateManager.LevelState.StartAnimations:
                State = CharacterVisibilityState.EmergeAnimation;
                break;
            case LevelStateManager.LevelState.SpecialAttack:
                State = CharacterVisibilityState.SpecialAttack;
                break;
            case LevelStateManager.LevelState.Dead:
                State = CharacterVisibilityState.Dead;
                break;
        }
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();

        State = CharacterVisibilityState.Invisible;
    }
}
