/*
 * Builds one clickable city-map sign per SceneVO, with hidden "new" and "story" badge children,
 * and decides what the sign shows. Show first calls CheckIsOpen, which activates the sign and
 * subscribes its click handler only when the scene is open. It then picks a badge from game state
 * by scene type. Hide deactivates the sign and unsubscribes. On a click that is not over UI, the
 * handler clears "new" prefs, applies per-type special cases, records the scene as current, sends
 * ENTER_BUILDING and, except for type 1, checks for a story.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 城市建筑萝卜实体类（缓存预制件）
/// </summary>
public class BuildingEntity
{
  private GameObject assets;
  private GameObject objNew;
  private GameObject objStory;
  public SceneVO sceneVO;
  private BuildingIcon icon;

  public BuildingEntity(SceneVO _sceneVO)
  {
    sceneVO = _sceneVO;
    this.assets = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/buildingTitle"));
    // The sprite is loaded by scene id.
    this.assets.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/BuildingTitle/" + (object) sceneVO.id);
    icon = assets.AddComponent<BuildingIcon>();
    // Type 1 signs get a wider collider shifted right: size 3 by 1.2, offset (1, 0).
    if (this.sceneVO.type == 1)
    {
      BoxCollider2D component = this.assets.GetComponent<BoxCollider2D>();
      component.offset = new Vector2(1f, 0.0f);
      component.size = new Vector2(3f, 1.2f);
    }
    this.objNew = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/ani_new"));
    this.objNew.transform.SetParent(this.assets.transform);
    this.objNew.transform.localPosition = new Vector3(0.0f, 0.4f, -0.1f);
    this.objNew.SetActive(false);
    // Type 1 uses the txtBack sprite in place of the default "new" art.
    if (this.sceneVO.type == 1)
      this.objNew.transform.Find("obj").Find("new").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/Icon/txtBack");
    this.objStory = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/ani_story"));
    this.objStory.transform.SetParent(this.assets.transform);
    this.objStory.transform.localPosition = new Vector3(0.0f, 0.4f, -0.1f);
    this.objStory.SetActive(false);
    // The sign stays hidden until Show, through CheckIsOpen, turns it on.
    this.assets.SetActive(false);
  }

  /// <summary>
  /// 外部显示接口
  /// </summary>
  public void Show()
  {
    this.CheckIsOpen();
    this.objNew.SetActive(false);
    // In story mode, a scene hosting the current talk shows only the story badge and returns
    // early, which skips every "new" check. Type 1 scenes never get the story badge.
    if (BaseSingle<GameManager>.GetInstance().GameMode == GameModeType.StoryMode)
    {
      GameStoryData gameStory = BaseSingle<GameManager>.GetInstance().GameStory;
      if (gameStory != null && gameStory.storyVO.talkScene == this.sceneVO.id && this.sceneVO.type != 1)
      {
        this.objStory.SetActive(true);
        return;
      }
    }
    this.objStory.SetActive(false);
    if (this.sceneVO.type == 3)
    {
      // Type 3 shows "new" when any open supplier located at this scene is new or has new items.
      foreach (SupplierData supplierData in BaseSingle<GameManager>.GetInstance().GetSupplierDic().Values)
      {
        if (supplierData.sVO.location == this.sceneVO.id && supplierData.IsOpen)
        {
          if (supplierData.IsNew)
          {
            this.objNew.SetActive(true);
            break;
          }
          if (supplierData.NewList.Count > 0)
          {
            this.objNew.SetActive(true);
            break;
          }
        }
      }
    }
    else if (this.sceneVO.type == 2)
    {
      // Type 2 shows "new" when any clerk in OutClerkDic's keys is flagged new.
      foreach (ClerkData clerkData in BaseSingle<GameManager>.GetInstance().OutClerkDic.Keys)
      {
        if (clerkData.isNew)
        {
          this.objNew.SetActive(true);
          break;
        }
      }
    }
    else if (this.sceneVO.type == 4)
    {
      // Type 4 shows "new" when any case supplier has new cases, whatever its location.
      foreach (CaseSupplierData caseSupplierData in BaseSingle<GameManager>.GetInstance().GetCaseSupplierDic().Values)
      {
        if (caseSupplierData.newCaseList.Count > 0)
        {
          this.objNew.SetActive(true);
          break;
        }
      }
    }
    else if (this.sceneVO.type == 5)
    {
      // Type 5 shows "new" while the newScene_<id> pref exists. The click handler removes that
      // pref.
      if (!BaseSingle<GameManager>.GetInstance().HasGamePrefs("newScene_" + this.sceneVO.id.ToString()))
        return;
      this.objNew.SetActive(true);
    }
    else
    {
      // Among the remaining types, only type 1 can show "new", and only when newOutCity is set and
      // no team travel is active. Other types, such as 6, return here.
      if (this.sceneVO.type != 1 || BaseSingle<GameManager>.GetInstance().GameStation.HasTeamtravel() || !BaseSingle<GameManager>.GetInstance().HasGamePrefs("newOutCity"))
        return;
      this.objNew.SetActive(true);
    }
  }

  /// <summary>
  /// 外部隐藏接口
  /// </summary>
  public void Hide()
  {
    this.assets.SetActive(false);
    this.RemoveListener();
  }

  public void CheckIsOpen()
  {
    // A condition of 0 means the scene is always open. Otherwise the scene id must be in
    // OpenSceneList, and closed signs stay hidden with no click listener.
    if (sceneVO.condition != 0 && BaseSingle<GameManager>.GetInstance().OpenSceneList.IndexOf(this.sceneVO.id) == -1)
      return;
    this.AddListener();
    this.assets.SetActive(true);
  }

  /// <summary>
  /// 添加监听
  /// </summary>
  private void AddListener()
  {
    icon.onClick.AddListener(OnClickHandle);
  }

  /// <summary>
  /// 移除监听
  /// </summary>
  private void RemoveListener()
  {
    icon.onClick.RemoveListener(OnClickHandle);
  }

  /// <summary>
  /// UI响应处理
  /// </summary>
  private void OnClickHandle(EventData e)
  {
    // Clicks that land on UI over the sign are ignored.
    if (EventSystem.current.IsPointerOverGameObject())
      return;

    if (this.sceneVO.type == 5)
    {
      // The pref is cleared even when entry is blocked just below.
      if (BaseSingle<GameManager>.GetInstance().HasGamePrefs("newScene_" + this.sceneVO.id.ToString()))
        BaseSingle<GameManager>.GetInstance().RemoveGamePrefs("newScene_" + this.sceneVO.id.ToString());
      
    // A news-driven station closure shows a dialog and returns before scene entry.
    if (BaseSingle<NewsManager>.GetInstance().Has新闻影响(StoreEffectType.新闻_火车站关闭))
      {
        DialogUI.ShowDialog("受新闻影响，火车站关闭中。");
        return;
      }

      // During team travel the station is not entered. Instead a conversation reports the days
      // left: 1 uses text 21_3, 2 uses 21_4, and a larger value such as 5 becomes "5" followed by
      // 21_5. Zero or fewer days shows conversation 171.
      if (BaseSingle<GameManager>.GetInstance().GameStation.HasTeamtravel())
      {
        int d = BaseSingle<GameManager>.GetInstance().GameStation.travelDA.StayDay;

        if (d > 0)
        {
          string value = "";
          if (d == 1)
          {
            value = BaseSingle<ConfigManager>.GetInstance().gameTextDic["21_3"];
          }
          else if (d == 2)
          {
            value = BaseSingle<ConfigManager>.GetInstance().gameTextDic["21_4"];
          }
          else
          {
            value = d + BaseSingle<ConfigManager>.GetInstance().gameTextDic["21_5"];
          }
          Dictionary<string, string> dic = new Dictionary<string, string>();
          dic["[leftDays]"] = value;
          ConversationUI.ShowConversationUI(null, 170, dic);
        }
        else
        {
          ConversationUI.ShowConversationUI(null, 171, null);
        }
        return;
      }
      else
      {
        // The music switches only when entry goes ahead.
        BaseSingle<MusicManager>.GetInstance().StopBacksound();
        BaseSingle<MusicManager>.GetInstance().PlayFadeBacksound("bgm_06_stationOptionsAndAllEventTheme", true);
      }
    }
    else if (sceneVO.type == 1)
    {
      if (BaseSingle<GameManager>.GetInstance().HasGamePrefs("newOutCity"))
      {
        BaseSingle<GameManager>.GetInstance().RemoveGamePrefs("newOutCity");
      }
      BaseSingle<MusicManager>.GetInstance().StopBacksound();
      BaseSingle<SceneManager>.GetInstance().PlayStoreBGM();
    }
    else
    {
      // Types 7 and 8 open their UI and return without setting currSceneVO or sending
      // ENTER_BUILDING.
      if (sceneVO.type == 7)
      {
        GameIllustrationsUI.ShowGameIllustrations();
        BlackUI.SetDefaultColor(Color.black);
        BlackUI.FadeOut(0.25f);
        // After the fade, every listener is removed from OnFadeComplete, including this one, and
        // BlackUI is hidden.
        BlackUI.OnFadeComplete.AddListener((eda3) =>{
          BlackUI.OnFadeComplete.RemoveAllListener();
          BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
        });
        return;
      }
      else if (sceneVO.type == 8)
      {
        BaseSingle<UIManager>.GetInstance().ShowUI("NewsstandUI", UITools.PopLayer);
        return;
      }
    }
    // Reached by an unblocked type 5, by type 1, and by every type other than 7 and 8.
    BaseSingle<SceneController>.GetInstance().currSceneVO = this.sceneVO;
    BaseSingle<EventManager>.GetInstance().Send("ENTER_BUILDING");

    // Type 1 skips the story check after entry.
    if (this.sceneVO.type == 1)
    {
      return;
    }

    BaseSingle<StoryManager>.GetInstance().CheckStoryInScene(this.sceneVO);
  }

  /// <summary>
  /// 获取预制体对象
  /// </summary>
  public GameObject gameObject
  {
    get
    {
      return this.assets;
    }
  }

  /// <summary>
  /// 获取预制件的变换组件
  /// </summary>
  public Transform transform{
    get{
      return this.assets.transform;
    }
  }

  /// <summary>
  /// 清理方法
  /// </summary>
  public void CleanUp()
  {
    // Destroys the sign together with its badge children and its BuildingIcon, whose OnDestroy
    // cleans up the click dispatcher.
    UnityEngine.Object.Destroy((UnityEngine.Object) this.assets);
    sceneVO = null;
  }
}
