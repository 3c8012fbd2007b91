/*
 * Drives a clerk through restocking one case box taken from MyStoreManager.emptyCaseBoxList. On
 * entry it claims the first box and walks the clerk to it, going via backstage when the floor or
 * layer differs. On arrival it sets fun to one per-frame routine. A box still packed (IsInBox) is
 * opened through an added Animator and OpenBox; otherwise Shelves or SpShelves moves stock onto
 * the case at timed steps, spawning icon images that float up. A props change on the box, or
 * running out of work, calls ClerkFree. ExitBehavior re-queues the box when it still has work,
 * unhooks the listener and destroys the spawned images and Animator.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SCShelvesBehavior : BaseStoreClerkBehavior
{
    /// <summary>
    /// Box claimed in EnterBehavior; stays null when the list was empty, which ExitBehavior checks
    /// before releasing anything.
    /// </summary>
    private StoreCaseBoxItemUI occupyBox;
    /// <summary>
    /// Opening speed from ClerkFormulaUtility; each frame OpenBox receives it multiplied by the
    /// frame time.
    /// </summary>
    private float openSp;
    /// <summary>
    /// Seconds of opening since the last check for waiting payments; WaitToDone resets it every 5
    /// seconds.
    /// </summary>
    private float openTime;
    /// <summary>
    /// Countdown between talk bubbles while shelving; Shelves resets it to 3 seconds.
    /// </summary>
    private float talkTime;
    private Animator openAnima;
    /// <summary>
    /// Countdown to the next shelving step: it drops by frame time every frame, a step runs once it
    /// goes below zero, and it is then reset from StoreClerkShelvesTime.
    /// </summary>
    private float pInterval;
    /// <summary>
    /// Floating icon images still alive; the shelving routines keep running until this empties,
    /// even after stock or space has run out.
    /// </summary>
    private List<RectTransform> imgList = new List<RectTransform>();

    public SCShelvesBehavior()
    {
        type = StoreClerkBehaviorType.shelves;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        MyStoreManager manager = BaseSingle<MyStoreManager>.GetInstance();
        if (manager.emptyCaseBoxList.Count > 0)
        {
            // Removing the box from the shared list stops another clerk entering this behavior
            // from claiming the same box.
            occupyBox = manager.emptyCaseBoxList[0];
            manager.emptyCaseBoxList.Remove(occupyBox);
            occupyBox.scbEtyDA.isClerkCatch = true;
            // A clerk on another floor or layer goes backstage first and changes layer in the
            // callback; otherwise the callback runs at once.
            if (clerkEty.layerIndex != occupyBox.scbEtyDA.GetCaseLayer() || clerkEty.floorIndex != occupyBox.scbEtyDA.floorIndex)
            {
                MoveToBackstage(MoveToCasePropsLayerCallBack);
            }
            else
            {
                MoveToCasePropsLayerCallBack();
            }
            // From here on, any props change on this box ends the behavior through
            // OnPropsChangeHandle.
            occupyBox.scbEtyDA.OnPropsChange.AddListener(OnPropsChangeHandle);
        }
        else
        {
            ClerkFree();
        }
    }

    public override void ExitBehavior()
    {
        if (occupyBox != null)
        {
            // The box goes back on the list only if it has props and is either still packed or has
            // stock; a box without props is not re-queued and keeps isClerkCatch as set.
            if (occupyBox.scbEtyDA.HasProps())
            {
                if (occupyBox.scbEtyDA.IsInBox || occupyBox.scbEtyDA.HasStock())
                {
                    // The Contains check keeps the box from being listed twice.
                    if (!BaseSingle<MyStoreManager>.GetInstance().emptyCaseBoxList.Contains(occupyBox))
                    {
                        BaseSingle<MyStoreManager>.GetInstance().emptyCaseBoxList.Add(occupyBox);
                    }
                }
                occupyBox.scbEtyDA.isClerkCatch = false;
            }
            occupyBox.scbEtyDA.OnPropsChange.RemoveListener(OnPropsChangeHandle);
            occupyBox = null;
        }
        // Walking backwards keeps the remaining indices valid while items are removed.
        for (int i = imgList.Count - 1; i >= 0; i--)
        {
            RectTransform rtf = imgList[i];
            imgList.Remove(rtf);
            GameObject.Destroy(rtf.gameObject);
        }
        if (openAnima != null)
        {
            // The box image's rotation and position are reset before the Animator goes, so the art
            // is not left at the pose the animation last wrote.
            RectTransform boxImg = UIUtility.GetComponentByChild<RectTransform>(openAnima.transform, "img_box");
            boxImg.localEulerAngles = Vector3.zero;
            boxImg.anchoredPosition = Vector2.zero;
            GameObject.DestroyImmediate(openAnima);
            openAnima = null;
        }
        base.ExitBehavior();
    }

    private void OnPropsChangeHandle(EventData e)
    {
        ClerkFree();
    }

    /// <summary>
    /// 移动到有东西的柜子的层数
    /// </summary>
    private void MoveToCasePropsLayerCallBack()
    {
        clerkEty.ChangeLayer(occupyBox.scbEtyDA.floorIndex, occupyBox.scbEtyDA.GetCaseLayer());
        float targetX = clerkEty.GetPropsPosX(occupyBox.scbEtyDA);
        MoveToPos(targetX, MoveToCasePropsCallBack);
    }

    /// <summary>
    /// 移动到有东西的柜子
    /// </summary>
    private void MoveToCasePropsCallBack()
    {
        // A packed box is only opened here; the return skips choosing a shelving routine, and
        // WaitToDone ends with ClerkFree, so no shelving follows in the same run.
        if (occupyBox.scbEtyDA.IsInBox)
        {
            fun = WaitToDone;
            openSp = ClerkFormulaUtility.StoreClerkShelvesOpenBoxTime(clerkEty.clerkDA);
            openTime = 0;
            BaseSingle<NoviceManager>.GetInstance().ShowNoviceConvSP(2);
            openAnima = occupyBox.box.AddComponent<Animator>();
            // The Animator is added to the box's own GameObject and updates in the physics loop.
            openAnima.updateMode = AnimatorUpdateMode.AnimatePhysics;
            openAnima.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/OpenBox");
            return;
        }
        else if (clerkEty.clerkDA.Has特殊癖好效果(StoreEffectType.癖好_神之手))
        {
            fun = SpShelves;
        }
        else
        {
            fun = Shelves;
        }
    }

    private void WaitToDone()
    {
        // OpenBox takes this frame's share of progress; a true result means opening is finished,
        // which gives experience, costs stamina only while not tired, shows talk 6 and frees the
        // clerk.
        if (occupyBox.OpenBox(Time.deltaTime * openSp))
        {
            clerkEty.AddExpWithId(2);
            if (!clerkEty.clerkDA.IsTired)
            {
                clerkEty.MinusHp(2);
            }
            clerkEty.ShowTalk(6);
            ClerkFree();
        }
        else
        {
            openTime += Time.deltaTime;
            // Every 5 seconds of opening, the clerk drops the box if a visitor is waiting to pay
            // and a counter is free; ExitBehavior re-queues the box because it is still packed.
            if (openTime > 5)
            {
                openTime = 0;
                if (BaseSingle<MyStoreManager>.GetInstance().waitToPaymentVisitorList.Count > 0
                    && BaseSingle<MyStoreManager>.GetInstance().freeCounterList.Count > 0)
                {
                    ClerkFree();
                }
            }
        }
    }

    /// <summary>
    /// 上架商品
    /// </summary>
    private void Shelves()
    {
        pInterval -= Time.deltaTime;
        StoreCaseBoxEntityData scbEtyDA = occupyBox.scbEtyDA;
        StorePropsInfoData spiDA = scbEtyDA.spiDA;
        if (scbEtyDA == null)
        {
            ClerkFree();
        }
        else
        {
            // Example: capacity 10, caseCount 7, storeCount 9 gives two steps of one item (8, then
            // 9). At the next step storeCount is not greater than caseCount, so the clerk is freed
            // once the icons have floated away.
            if (spiDA.caseCount < scbEtyDA.GetCapacity())
            {
                if (pInterval < 0)
                {
                    pInterval = ClerkFormulaUtility.StoreClerkShelvesTime(clerkEty.clerkDA);
                    if (spiDA.storeCount > spiDA.caseCount)
                    {
                        clerkEty.AddExpWithId(3);
                        if (!clerkEty.clerkDA.IsTired)
                        {
                            clerkEty.MinusHp(3);
                        }
                        scbEtyDA.itemUI.ShelvesProps(1);
                        PropsVO propsVO = spiDA.pVO;
                        Image img = (new GameObject()).AddComponent<Image>();
                        img.sprite = Resources.Load<Sprite>("Image/Props/" + propsVO.icon);
                        img.SetNativeSize();
                        img.transform.SetParent(clerkEty.transform);
                        img.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                        img.rectTransform.anchoredPosition = new Vector2(0, 60);
                        imgList.Add(img.rectTransform);
                    }
                    else
                    {
                        // Out of stock: wait for the floating icons to finish before ending.
                        if (imgList.Count <= 0)
                        {
                            ClerkFree();
                            return;
                        }
                    }
                }
            }
            else
            {
                // Case full: same wait for the icons before ending.
                if (imgList.Count <= 0)
                {
                    ClerkFree();
                    return;
                }
            }
            RectTransform rtf;
            Vector2 pos;
            //按给的值向上飘
            for (int i = imgList.Count - 1; i >= 0; i--)
            {
                rtf = imgList[i];
                pos = rtf.anchoredPosition;
                if (pos.y < 100)
                {
                    pos.y += Time.deltaTime * 100;
                    rtf.anchoredPosition = pos;
                }
                else
                {
                    imgList.Remove(rtf);
                    GameObject.Destroy(rtf.gameObject);
                }
            }
            talkTime -= Time.deltaTime;
            if (talkTime <= 0)
            {
                talkTime = 3;
                clerkEty.ShowTalk(5);
            }
        }
    }

    /// <summary>
    /// 神之手效果一次上满柜子
    /// </summary>
    private void SpShelves()
    {
        // Same flow as Shelves, but one step fills all remaining capacity and no talk bubbles are
        // shown.
        pInterval -= Time.deltaTime;
        StoreCaseBoxEntityData scbEtyDA = occupyBox.scbEtyDA;
        StorePropsInfoData spiDA = scbEtyDA.spiDA;
        if (spiDA.caseCount < scbEtyDA.GetCapacity())
        {
            if (pInterval < 0)
            {
                pInterval = ClerkFormulaUtility.StoreClerkShelvesTime(clerkEty.clerkDA);
                if (spiDA.storeCount > spiDA.caseCount)
                {
                    clerkEty.AddExpWithId(3);
                    if (!clerkEty.clerkDA.IsTired)
                    {
                        clerkEty.MinusHp(3);
                    }
                    // Example: capacity 10 and caseCount 3 gives ShelvesProps(7).
                    scbEtyDA.itemUI.ShelvesProps(scbEtyDA.GetCapacity() - spiDA.caseCount);
                    PropsVO propsVO = spiDA.pVO;
                    Image img = (new GameObject()).AddComponent<Image>();
                    img.sprite = Resources.Load<Sprite>("Image/Props/" + propsVO.icon);
                    img.SetNativeSize();
                    img.transform.SetParent(clerkEty.transform);
                    img.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                    img.rectTransform.anchoredPosition = new Vector2(0, 60);
                    imgList.Add(img.rectTransform);
                }
                else
                {
                    if (imgList.Count <= 0)
                    {
                        ClerkFree();
                        return;
                    }
                }
            }
        }
        else
        {
            if (imgList.Count <= 0)
            {
                ClerkFree();
                return;
            }
        }
        RectTransform rtf;
        Vector2 pos;
        //按给的值向上飘
        for (int i = imgList.Count - 1; i >= 0; i--)
        {
            rtf = imgList[i];
            pos = rtf.anchoredPosition;
            if (pos.y < 100)
            {
                pos.y += Time.deltaTime * 100;
                rtf.anchoredPosition = pos;
            }
            else
            {
                imgList.Remove(rtf);
                GameObject.Destroy(rtf.gameObject);
            }
        }
    }
}
