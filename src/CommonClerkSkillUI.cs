/*
 * Lists a clerk's skills as a pool of item widgets, with at most one selected. SetData fills items
 * from either a ClerkData's skill list or a list of skill ids, hides any extra items and clears
 * the selection. Clicking an item toggles it through SetSelectItem, which notifies OnSelect
 * listeners after every call. Setting Enable to false both blocks clicks and clears the current
 * selection.
 */
using System;
using System.Collections.Generic;

public class CommonClerkSkillUI: BaseUI
{
    EventDispatcher<EventData> onSelectDispatcher;

    List<ClerkSkillItemUI> skillList;
    ClerkSkillItemUI selectItem;
    bool enable;

    public CommonClerkSkillUI (UnityEngine.GameObject _assets) : base(_assets)
    {}

    /// <summary>
    /// Created on first access; until then SetSelectItem has no one to notify.
    /// </summary>
    public EventDispatcher<EventData> OnSelect {
        get {
            if (onSelectDispatcher == null) {
                onSelectDispatcher = new EventDispatcher<EventData> ();
            }
            return onSelectDispatcher;
        }
    }

    protected override void InitUI ()
    {
        base.InitUI ();
        skillList = new List<ClerkSkillItemUI> ();
        Enable = true;
    }

    /// <summary>
    /// Hiding the panel also clears the selection and notifies listeners.
    /// </summary>
    public override void HideUI ()
    {
        base.HideUI ();
        SetSelectItem (null);
    }

    public void SetData (ClerkData cDA)
    {  
        int index = 0;
        for (int j = 0; j < cDA.SkillVOList.Count; j++) {
            ClerkSkillItemUI item = GetSkillItem (index);
            item.ShowUI ();     
            item.setData (cDA.SkillVOList [j]);
            item.SetSelect (false);
            index++;
        }
        for (int j = index; j < skillList.Count; j++) {
            skillList [j].HideUI ();
        }
        SetSelectItem (null);
    }

    public void SetData (List<int> list)
    {
        ConfigManager cMgr = BaseSingle<ConfigManager>.GetInstance ();
        int index = 0;
        for (int j = 0; j < list.Count; j++) {
            ClerkSkillItemUI item = GetSkillItem (index);
            item.ShowUI ();     
            item.setData (cMgr.GetClerkSkillsVO (list [j]));
            item.SetSelect (false);
            index++;
        }
        for (int j = index; j < skillList.Count; j++) {
            skillList [j].HideUI ();
        }
        SetSelectItem (null);
    }
    
    public void SetSelectItem (ClerkSkillItemUI item)
    {
        // Choosing the item that is already selected deselects it, so a second click toggles it
        // off; passing null with nothing selected changes nothing.
        if (selectItem == item) {
            if (selectItem != null) {
                selectItem.SetSelect (false);
                selectItem = null;
            }
        } else {
            if (selectItem != null) {
                selectItem.SetSelect (false);
            }
            selectItem = item;
            if (selectItem != null) {
                selectItem.SetSelect (true);
            }
        }
        // Listeners get a null payload and are called even when the selection did not change, so
        // they must read GetSelectItem to learn the state.
        if (onSelectDispatcher != null) {
            onSelectDispatcher.Dispatcher (null);
        }
    }
    
    /// <summary>
    /// A new item gets its click listener exactly once, when it is created; reused items keep the
    /// listener they already have.
    /// </summary>
    private ClerkSkillItemUI GetSkillItem (int index)
    {
        ClerkSkillItemUI item;
        if (index >= skillList.Count) {
            item = ClerkSkillItemUI.GetNewEntity ();
            item.SetParent (transfrom);
            AddItemListener (item);
            skillList.Add (item);
        } else {
            item = skillList [index];
        }
        return item;
    }

    private void AddItemListener (ClerkSkillItemUI item)
    {
        item.OnClick.AddListener (delegate(EventData e) {
            // enable is read at click time, so changing Enable later affects items that already
            // exist.
            if (enable) {
                SetSelectItem (item);
            }
        });
    } 

    public ClerkSkillItemUI GetSelectItem ()
    {
        return selectItem;
    }

    public bool Enable {
        set {
            enable = value;
            if (!enable && selectItem != null) {
                SetSelectItem (null);
            }
        }
        get { 
            return enable;
        }
    }
}
