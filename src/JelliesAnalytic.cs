/*
 * Tracks which jelly objects were collected in the current attempt, a checkpoint copy of that
 * list, and how many jellies the level holds. CollectJelly records each jelly once and raises a
 * static event. Checkpoint and ResetJellies copy the list between the live and saved state, and
 * GetJelliesCount sums the jellies' own counts.
 */
using System;
using TordeRel;
using System.Collections.Generic;

public class JelliesAnalytic : DependencyObject
{
    public static event Action<int> OnJelliesCollected;

    int _jelliesInLevel;
    public int JelliesInLevel
    {
        get
        {
            return _jelliesInLevel;
        }
        set
        {
            if (_jelliesInLevel == value)
                return;
            _jelliesInLevel = value;
            SetChanged();
        }
    }

    List<Jelly> _collectedJelliesObjects = new List<Jelly>();
    List<Jelly> _collectedJelliesObjectsCP = new List<Jelly>();
    public List<Jelly> CollectedJelliesObjects
    {
        get
        {
            return _collectedJelliesObjects;
        }
        private set
        {
            if (_collectedJelliesObjects == value)
                return;
            _collectedJelliesObjects = value;
            SetChanged();
            
        }
    }
    public void CollectJelly(Jelly jelly)
    {
        // A jelly already in the list is ignored, so it is never counted or announced twice.
        if (!CollectedJelliesObjects.Contains(jelly))
        {
            CollectedJelliesObjects.Add(jelly);
            if (OnJelliesCollected != null)
            {
                // The event carries only this jelly's JellyCount, not the running total.
                OnJelliesCollected(jelly.JellyCount);
            }
            SetChanged();
        }
    }

    public void ResetJellies(bool checkpoint)
    {
        if (checkpoint)
        {
            // The snapshot is copied element by element into the existing list, so the live and
            // saved lists stay separate objects and later collections leave the snapshot
            // unchanged.
            _collectedJelliesObjects.Clear();
            for (int i = 0; i < _collectedJelliesObjectsCP.Count; i++)
            {
                _collectedJelliesObjects.Add(_collectedJelliesObjectsCP[i]);
            }
        } else
        CollectedJelliesObjects.Clear();
        SetChanged();
    }
    public void Checkpoint()
    {
        _collectedJelliesObjectsCP.Clear();
        for (int i = 0; i < CollectedJelliesObjects.Count; i++)
        {
            _collectedJelliesObjectsCP.Add(CollectedJelliesObjects[i]);
        }
    }

    public int GetJelliesCount()
    {
        int count = 0;
        for (int i = 0; i < CollectedJelliesObjects.Count; i++)
        {
            count += CollectedJelliesObjects[i].JellyCount;
        }
        return count;
    }
}
