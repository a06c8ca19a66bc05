using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An entry per tip of the TipManager, made from the tip prefab under this object and bound to its tip. On every
/// change of the tips, tips added since get their entries and the existing entries are bound again, so that they show
/// whether their tip is read now.
/// </summary>
public class TipListManager : InitializationBehaviour
{
    public GameObject tipPrefab;

    public List<TipRootBinding> createdTips = new List<TipRootBinding>();

    private TipManager tipManager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref this.tipManager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(tipManager))
        {
            UpdateTips();
        }
    }

    /// <summary>
    /// Tips are only ever added to the profile, after those it has, so entry i stays the entry of tip i.
    /// </summary>
    public void UpdateTips()
    {
        List<SerializedTip> tips = this.tipManager.AllTips;
        for (int i = 0; i < tips.Count; i++)
        {
            if (i < this.createdTips.Count)
            {
                this.createdTips[i].SetImmediate(tips[i]);
                continue;
            }
            using (Initializer.Lock())
            {
                TipRootBinding tip = GameObjectHelper.Instantiate(this.tipPrefab, base.transform).GetComponent<TipRootBinding>();
                tip.SetImmediate(tips[i]);
                this.createdTips.Add(tip);
            }
        }
    }
}
