/*
 * Drives a clerk that claims the first box in the store's emptyCaseBoxList, walks to it, then
 * plays an opening animation while OpenBox is advanced each frame. If the clerk is on another
 * store or layer, it first goes backstage and is relayered. The per-frame step lives in fun, which
 * is swapped from MoveToProps to WaitToDone as each leg finishes. The clerk is freed when the box
 * reports done, when its props change, or when a FAIR_DEFENSE_BOX event names the claimed box.
 * ExitBehavior hands an unfinished, still-stocked box back to the list.
 */
using UnityEngine;

public class FCShelvesBehavior : BaseFairClerkBehavior
{
    private FairStoreBoxItemUI occupyBox;
    private float openSp;
    private Animator openAnima;
    public FCShelvesBehavior()
    {
        type = FairClerkBehaviorType.shelves;
    }
    public override void EnterBehavior(FairClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        BaseSingle<EventManager>.GetInstance().AddListener("FAIR_DEFENSE_BOX", OnStartDefenseBoxHandle);
        // The list must be non-empty here; removing the claimed box keeps other clerks from taking
        // it too.
        var list = clerkEty.storeEty.data.emptyCaseBoxList;
        occupyBox = list[0];
        list.Remove(occupyBox);
        // Boxes are reached from layer 0 of their own store, so a clerk elsewhere first goes
        // backstage and is relayered in the callback.
        if (clerkEty.storeIndex != occupyBox.boxEtyDA.storeIndex || clerkEty.layerIndex != 0)
        {
            MoveToBackstage(MoveToCasePropsLayerCallBack);
        }
        else
        {
            fun = MoveToProps;
        }
        occupyBox.boxEtyDA.OnPropsChange.AddListener(OnPropsChangeHandle);
    }
    public override void ExitBehavior()
    {
        if (occupyBox != null)
        {
            // A box is returned only if it still holds props, is in its box and is not already
            // listed, so another clerk can claim it again.
            if (occupyBox.boxEtyDA.HasProps() && occupyBox.boxEtyDA.IsInBox && !clerkEty.storeEty.data.emptyCaseBoxList.Contains(occupyBox))
            {
                clerkEty.storeEty.data.emptyCaseBoxList.Add(occupyBox);
            }
            occupyBox.boxEtyDA.OnPropsChange.RemoveListener(OnPropsChangeHandle);
            occupyBox = null;
        }
        if(openAnima != null)
        {
            RectTransform rt = UIUtility.GetComponentByChild<RectTransform>(openAnima.transform, "img_box");
            rt.localEulerAngles = Vector3.zero;
            rt.anchoredPosition = Vector2.zero;
            MonoBehaviour.DestroyImmediate(openAnima);
            openAnima = null;
        }
        BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_DEFENSE_BOX", OnStartDefenseBoxHandle);
        base.ExitBehavior();
    }
    private void OnPropsChangeHandle(EventData e)
    {
        ClerkFree();
    }

    /// <summary>
    /// 开始守护商品处理
    /// </summary>
    private void OnStartDefenseBoxHandle(EventData e)
    {
        FairStoreBoxEntityData boxDA = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
        // The box is dropped without being returned to the list, because occupyBox is cleared
        // before ExitBehavior runs.
        if(occupyBox != null && occupyBox.boxEtyDA == boxDA)
        {
            occupyBox.boxEtyDA.OnPropsChange.RemoveListener(OnPropsChangeHandle);
            occupyBox = null;
            ClerkFree();
        }
    }
    private void MoveToCasePropsLayerCallBack()
    {
        clerkEty.ChangeLayer(occupyBox.boxEtyDA.storeIndex, 0);
        fun = MoveToProps;
    }
    private void MoveToProps()
    {
        float posX = clerkEty.storeEty.mgr.GetStoreBoxPos(occupyBox.boxEtyDA.storeIndex, occupyBox.boxEtyDA.boxIndex);
        MoveToPos(posX, MoveToCasePropsCallBack);
    }
    private void MoveToCasePropsCallBack()
    {
        openSp = ClerkFormulaUtility.StoreClerkShelvesOpenBoxTime(clerkEty.clerkDA);
        fun = WaitToDone;
        openAnima = occupyBox.box.GetComponent<Animator>();
        if(openAnima == null)
        {
            openAnima = occupyBox.box.AddComponent<Animator>();
        }
        openAnima.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/OpenBox");
    }
    private void WaitToDone()
    {
        // OpenBox is given frame time scaled by openSp, so a 0.02 s frame at rate 2 passes 0.04; a
        // true result ends the task.
        if(occupyBox.OpenBox(Time.deltaTime * openSp))
        {
            ClerkFree();
        }
    }
}
