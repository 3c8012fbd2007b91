/*
 * A visitor on screen. It holds a pooled image with a hidden talk bubble, its data, store and
 * layer indices, and a current behavior from BaseFairVisitorBehavior's pool. It swaps behaviors
 * the same way the bus does: exit, pool, then get and enter. The manager calls Update every frame.
 * ChangeLayer goes through the manager, which reparents the visitor and writes storeIndex and
 * layerIndex back. CleanUp releases the behavior, bubble, image and data in that order.
 */
using System;
using UnityEngine;

/// <summary>
/// 游客图片实体类
/// </summary>
public class FairVisitorEntity
{
    public FairVisitorMgr mgr;

    public VisitorImageUI assets;
    private TalkUI talkUI;

    public FairVisitorEntityData fvEtyDA;
    private float talkTime;

    private BaseFairVisitorBehavior currBehavior;
    /// <summary>
    /// Written only by FairVisitorMgr.SetVisitorLayer. Shopping checks storeIndex against the
    /// target box's store and layerIndex against 0 (the front layer).
    /// </summary>
    public int storeIndex;
    public int layerIndex;

    private Action behaviorFun;
    private float _moveSpeed = 200f;

    public FairVisitorEntity(FairVisitorEntityData _data, FairVisitorMgr _mgr)
	{
        fvEtyDA = _data;
        mgr = _mgr;

        VisitorVO vVO = fvEtyDA.vVO;

        assets = VisitorImageUI.GetNewEntity();
        assets.SetImage(vVO.icon);

        talkUI = TalkUI.GetNewEntity();
        talkUI.SetParent(assets.transfrom);
        talkUI.transfrom.localScale = Vector3.one;
        // The bubble sits above and to the left of the visitor and stays hidden until shown.
        talkUI.transfrom.anchoredPosition = new Vector2(-50, 130);
        talkUI.HideUI();
	}

    /// <summary>
    /// 改变游客行为
    /// </summary>
    /// <param name="type"></param>
    public void ChangeBehavior(FairVisitorBehaviorType type)
    {
        if (currBehavior != null)
        {
            // Requesting the current type again does nothing.
            if (currBehavior.type == type)
                return;

            behaviorFun -= currBehavior.Update;
            currBehavior.ExitBehavior();
            BaseFairVisitorBehavior.RecoveryBehavior(currBehavior);
        }

        currBehavior = BaseFairVisitorBehavior.GetBehavior(type);
        behaviorFun += currBehavior.Update;
        currBehavior.EnterBehavior(this);
    }

    public BaseFairVisitorBehavior GetBehavior()
    {
        return currBehavior;
    }

    public FairVisitorBehaviorType GetCurrBehaviorType()
    {
        // Reports wait when no behavior has been set yet.
        if (currBehavior == null)
            return FairVisitorBehaviorType.wait;
        else
            return currBehavior.type;
    }

    public void Update()
    {
        if (currBehavior != null)
            currBehavior.Update();
    }

    public void Recovery()
    {
        mgr.RecoveryVisitor(this);
    }

    public void SetFlipX(bool boo)
    {
        // Only the sign of the x scale changes and its size is kept, so repeated calls with the
        // same flag give the same result.
        Vector3 vScale = assets.img_icon.transform.localScale;
        if (boo)
        {
            vScale.x = -Mathf.Abs(vScale.x);
        }
        else
        {
            vScale.x = Mathf.Abs(vScale.x);
        }
        assets.img_icon.transform.localScale = vScale;
    }

    /// <summary>
    /// 切换游客所在图层
    /// </summary>
    public void ChangeLayer(int _storeIndex, int _layerIndex)
    {
        mgr.SetVisitorLayer(this, _storeIndex, _layerIndex);
    }

    public void SetParent(RectTransform parent)
    {
        assets.SetParent(parent);
        // The scale is reset to 0.8 on every reparent, including layer changes made through
        // SetVisitorLayer.
        assets.transfrom.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    public RectTransform transform
    {
        get
        {
            return assets.transfrom;
        }
    }

    public float moveSpeed
    {
        get
        {
            return _moveSpeed;
        }
        set
        {
            _moveSpeed = value;
        }
    }

    public void CleanUp()
    {
        if (currBehavior != null)
        {
            currBehavior.ExitBehavior();
            BaseFairVisitorBehavior.RecoveryBehavior(currBehavior);
            currBehavior = null;
        }

        // The bubble is a child of the image and is recycled first.
        UITools.RecoveryUIEntity(talkUI);
        talkUI = null;

        UITools.RecoveryUIEntity(assets);
        assets = null;

        fvEtyDA.CleanUp();
        fvEtyDA = null;
        mgr = null;
    }
}
