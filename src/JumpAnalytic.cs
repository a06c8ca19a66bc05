/*
 * Counts jumps in the current attempt and keeps one checkpoint copy of the count. Jump increments
 * through the property and then raises the static OnJump event. Checkpoint saves the count, and
 * ResetJumps restores it or sets it to zero.
 */
using System;
using TordeRel;

public class JumpAnalytic : DependencyObject
{
    public static event Action OnJump;

    int _jumpCount;
    int _jumpCountCP;
    public int JumpCount
    {
        get
        {
            return _jumpCount;
        }
        private set
        {
            if (_jumpCount == value)
                return;
            _jumpCount = value;
            SetChanged();
        }
    }
    public void ResetJumps(bool checkpoint)
    {
        if (checkpoint)
        {
            // Goes through the property, so restoring announces the change.
            JumpCount = _jumpCountCP;
        }
        else
            JumpCount = 0;
    }
    public void Checkpoint()
    {
        _jumpCountCP = _jumpCount;
    }
    public void Jump()
    {
        JumpCount++;
        if (OnJump != null)
        {
            OnJump();
        }
    }
}
