/*
 * Fills a group of child LevelItem components from a list of level rows and passes item clicks to
 * the callback given to Init. Init must run before Refresh or OnLevelItemClick, since both use the
 * fields it sets. If the phase is still locked, the whole group is hidden and no item is filled.
 * ResetItemState shows every item again, undoing what Refresh hid.
 */
using BralaVik;
using static BralaVik.Logic;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelItemGroup : MonoBehaviour
{
    private Action<DRLevels> onLevelItemClick;
    private ProcedureMain procedureOwner;

    public LevelItem[] items { get; private set; }
    private List<DRLevels> levels;

    public void Init(int phase, List<DRLevels> levels, Action<DRLevels> onItemClick)
    {
        this.items = GetComponentsInChildren<LevelItem>();
        this.onLevelItemClick = onItemClick;

        if (this.items == null)
            return;

        this.levels = levels;
        // 阶段没有解锁的隐藏
        if (Logic.Level.IsUnlockPhase(phase))
        {
            Refresh();
        }
        else
        {
            this.gameObject.SetActive(false);
        }

    }

    public void ResetItemState()
    {
        if (this.items != null)
        {
            foreach (var item in items)
            {
                item.gameObject.SetActive(true);
            }
        }
    }

    public void Refresh()
    {
        for (var i = 0; i < items.Length; i++)
        {
            // Items past the end of the level list are hidden: with 5 items and 3 levels, items 3
            // and 4 are hidden and stay hidden until ResetItemState.
            if (i > levels.Count - 1)
            {
                items[i].gameObject.SetActive(false);
            }
            else
            {
                var level = levels[i];
                items[i].Init(level);
            }

        }

    }

    public void OnLevelItemClick(DRLevels l)
    {
        if (this.onLevelItemClick != null)
        {
            this.onLevelItemClick(l);
        }
    }
}
