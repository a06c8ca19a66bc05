/*
 * Counts barrel shots during a level attempt and keeps one checkpoint copy of the count. Shoot
 * increments through the property and then raises the static OnShoot event. Checkpoint snapshots
 * the live count, and ResetShoots either restores that snapshot or zeroes it.
 */
using System;
using TordeRel;

public class BarrelAnalytic : DependencyObject
{
    public static event Action OnShoot;

    int _barrelShootCount;
    int _barrelShootCountCP;
    public int BarrelShootCount
    {
        get
        {
            return _barrelShootCount;
        }
        private set
        {
            if (_barrelShootCount == value)
                return;
            _barrelShootCount = value;
            SetChanged();
        }
    }
    public void ResetShoots(bool checkpoint)
    {
        if (checkpoint)
        {
            // Goes through the property, so restoring announces the change.
            BarrelShootCount = _barrelShootCountCP;
        }
        else
            BarrelShootCount = 0;
    }
    public void Checkpoint()
    {
        // Only this single snapshot survives a checkpoint reset, and calling Checkpoint again
        // overwrites it.
        _barrelShootCountCP = _barrelShootCount;
    }
    public void Shoot()
    {
        BarrelShootCount++;
        if (OnShoot != null)
        {
            OnShoot();
        }
    }
}
