/*
 * Builds and pools the floating tips shown over store entities: coin, cash, experience, rating,
 * completion, bought-prop and effect icons. Tips are prefabs loaded from UI/Tips by name and kept
 * in one queue per name. GetTipEntity dequeues a tip or instantiates one and names the object
 * after its prefab. RecoveryTipEntity reads that name back to pick the queue, so a tip's name must
 * stay unchanged while it is out. The delayed overload waits in a coroutine on the current main
 * GameRunner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class StoreEntityTipsUI
{
    /// <summary>
    /// Keyed by prefab name; each queue holds inactive tips parked under the pool layer.
    /// </summary>
    static Dictionary<string, Queue<RectTransform>> tipEntityDic = new Dictionary<string, Queue<RectTransform>>();

    public static RectTransform GetEffectTipSpriteEntity(string str)
    {
        // Unlike the other getters, this builds a bare GameObject with an Image on every call and
        // never draws from the pool. It turns off raycast targeting so the icon is not hit by UI
        // raycasts.
        GameObject obj = new GameObject();
        var img = obj.AddComponent<Image>();
        img.sprite = Resources.Load<Sprite>("Image/EffTips/" + str);
        img.SetNativeSize();
        img.raycastTarget = false;
        return img.rectTransform;
    }

    public static RectTransform GetEffectTipAnimaEntity(string str)
    {
        var tipObj = GetTipEntity("EffTips");
        var popObj = UIUtility.GetComponentByChild<Image>(tipObj, "popup");
        popObj.sprite = Resources.Load<Sprite>("Image/EffTips/" + str);
        popObj.SetNativeSize();
        return tipObj;
    }

    public static RectTransform GetExpTipEntity()
    {
        return GetTipEntity("TipsXpUp");
    }

    public static RectTransform GetTipsCoinEntity(int num)
    {
        var tipObj = GetTipEntity("TipsCoin");
        Text numCom = UIUtility.GetComponentByChild<Text>(UIUtility.GetComponentByChild<RectTransform>(tipObj, "obj"), "txt_num");
        // A zero amount hides the number text. Otherwise 25, for example, shows "+25". The active
        // flag is set in both branches because a pooled tip keeps the state from its last use.
        if(num == 0)
        {
            numCom.gameObject.SetActive(false);
            return tipObj;
        }
        numCom.gameObject.SetActive(true);
        numCom.text = "+" + num;
        return tipObj;
    }

    public static RectTransform GetCompleteTipEntity()
    {
        return GetTipEntity("TipsDone");
    }

    public static RectTransform GetNewCashTipEntity(int num)
    {
        var tipObj = GetTipEntity("TipsCash");
        Text numCom = UIUtility.GetComponentByChild<Text>(UIUtility.GetComponentByChild<RectTransform>(tipObj, "obj"), "txt_num");
        // Same zero handling as the coin tip: 0 hides the number, and any other value is shown
        // with a leading "+".
        if(num == 0)
        {
            numCom.gameObject.SetActive(false);
            return tipObj;
        }
        numCom.gameObject.SetActive(true);
        numCom.text = "+" + num;
        return tipObj;
    }

    /// <summary>
    /// Positive values pick TipsRating, while zero and negative values both pick TipsDIslike.
    /// </summary>
    public static RectTransform GetNewRatingTipEntity(int num)
    {
        string str;
        if(num > 0)
        str = "TipsRating";
        else
        str = "TipsDIslike";
        
        return GetTipEntity(str);
    }

    public static RectTransform GetBuyPropsTipEntity(string icon)
    {
        var tipObj = GetTipEntity("TipsBuyProps");
        var imgCon = UIUtility.GetComponentByChild<Image>(UIUtility.GetComponentByChild<RectTransform>(tipObj,"obj"), "img_icon");
        imgCon.sprite = Resources.Load<Sprite>("Image/Props/" + icon);
        imgCon.SetNativeSize();
        return tipObj;
    }

    public static RectTransform GetTipEntity(string str)
    {
        Queue<RectTransform> queueRect;
        if(!tipEntityDic.TryGetValue(str,out queueRect))
        {
            queueRect = new Queue<RectTransform>();
            tipEntityDic.Add(str, queueRect);
        }
        RectTransform obj;
        if (queueRect.Count > 0)
        {
            obj = queueRect.Dequeue();
        }
        else
        {
            GameObject tmp = Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/Tips/" + str));
            obj = tmp.transform as RectTransform;
            // Naming the instance after its key lets RecoveryTipEntity return it to the same
            // queue, since Unity's clone name would carry a "(Clone)" suffix.
            obj.name = str;
        }
        obj.gameObject.SetActive(true);
        // Reactivated and set to unit scale so a reused tip starts the same way a fresh one does.
        obj.transform.localScale = Vector3.one;

        return obj;
    }

    public static void RecoveryTipEntity(RectTransform tip)
    {
        if (tip == null)
        {
            return;
        }
        string str = tip.name;
        Queue<RectTransform> queueRect;
        // A name with no queue yet gets one, so recovering a tip with an unseen name still pools
        // it.
        if (!tipEntityDic.TryGetValue(str, out queueRect))
        {
            queueRect = new Queue<RectTransform>();
            tipEntityDic.Add(str, queueRect);
        }
        if (tip != null)
        {
            tip.gameObject.SetActive(false);
            tip.SetParent(UITools.PoolLayer);
            queueRect.Enqueue(tip);
        }
    }

    public static void RecoveryTipEntity(RectTransform tip, float delay)
    {
        GameRunner.CurrMainRunner.StartCoroutine(RecoveryCoroutine(tip, delay));
    }
    static IEnumerator RecoveryCoroutine(RectTransform tip, float delay)
    {
        // WaitForSeconds uses scaled time, so the delay stretches or pauses with Time.timeScale.
        yield return new WaitForSeconds(delay);
        RecoveryTipEntity(tip);
    }
}
