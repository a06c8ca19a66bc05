/*
 * Shows its object only while the level state manager reports one of the states listed in
 * visibleOn; the default empty array keeps it hidden.
 */
using System.Collections;

using TordeRel;


public class LevelStateVisibility : Visibility
{
    LevelStateManager levelStateManager;

    public LevelStateManager.LevelState[] visibleOn = new LevelStateManager.LevelState[0];
	
    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out levelStateManager));
    }
	
    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // This is recomputed on every service change, not only when the state manager changed.
        bool isVisible = false;

        for (int i = 0; i < visibleOn.Length; i++)
        {
            if(visibleOn[i] == levelStateManager.State)
            {
                isVisible = true;
                break;
            }
        }

        SetVisible (isVisible);
    }
}
