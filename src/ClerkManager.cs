/*
 * Runs the daily life cycle of store clerks on top of the GameManager singleton's hired-clerk
 * dictionary and its OutClerkDic, which maps hiring candidates to the day they expire.
 * InitGameClerkInfo seeds the first clerk, RefreshClerkStateInNewDay applies experience, mood
 * warnings, resignations, possible deaths and candidate expiry, and RefreshClerkStateOverThisDay
 * adjusts tiredness and sickness at day end. Dialogues and popups are not shown directly: each is
 * wrapped in a GameFunctionBufferEventData whose buffFun receives a continuation and calls it once
 * the UI closes. The remaining methods scan hired clerks by job, duty or level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClerkManager : BaseSingle<ClerkManager>
{
    private GameManager gameMgr;

    public ClerkManager()
    {
        // The GameManager singleton is fetched once here, so every method below works on that
        // cached instance.
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    /// <summary>
    /// 初始化店铺OR游戏模式 员工
    /// </summary>
    public void InitGameClerkInfo()
    {
        ClerkData cDA;

        //如果是剧情模式 根据对应店铺 会有员工初始化
        if (gameMgr.GameMode == GameModeType.StoryMode)
        {
            // Story and free mode add the same starter clerk; any other mode adds none, but
            // candidates are still topped up afterwards.
            cDA = ClerkFormulaUtility.Get李狗蛋Data();
            gameMgr.AddNewClerk(cDA);
        }
        //自由模式初始化内容
        else if (gameMgr.GameMode == GameModeType.FreeMode)
        {
            cDA = ClerkFormulaUtility.Get李狗蛋Data();
            gameMgr.AddNewClerk(cDA);
        }

        FillOutClerk();
    }

    /// <summary>
    /// 每天开始时刷新员工数据
    /// </summary>
    public void RefreshClerkStateInNewDay()
    {
        // The loop runs over a snapshot of the values, so it is not affected if firing or death
        // handling changes the clerk dictionary.
        List<ClerkData> dataList = new List<ClerkData>(gameMgr.GetClerkDic().Values);
        ClerkData cDA;
        //遍历员工列表
        for (int i = dataList.Count - 1; i >= 0; i--)
        {
            cDA = dataList[i];
            cDA.RefreshStateInNewDay();
            //是管理者
            if (cDA.IsMgr)
            {
                //当前是 5级 或 最大积分 则不继续
                if (cDA.CanAddExp() && cDA.AddExp(BaseSingle<ConfigManager>.GetInstance().GetClerkExpInfoVO(7).addExp))
                {
                    ShowClerkLevelUpTalk(cDA);
                }
            }
            else
            {
                // Clerks with the 癖好_老实人 effect and clerks who are traveling skip all mood checks.
                if (!cDA.Has特殊癖好效果(StoreEffectType.癖好_老实人) && !cDA.IsTravel)
                {
                    //心情反馈 为-3 警告
                    if (cDA.moodDA.moodFeedback == -3)
                    {
                        SubmitRGN(cDA);
                    }
                    //低于-3
                    else if (cDA.moodDA.moodFeedback < -3)
                    {
                        // Example: a mood of -5 triggers the resignation check in hard story mode
                        // (limit -4) but nothing in other modes (limit -6); exactly -3 only gives
                        // the warning talk.
                        int limit = -6;
                        if (gameMgr.GameMode == GameModeType.StoryMode && gameMgr.StoryDifficulty == StoryDifficultyType.困难)
                        {
                            limit = -4;
                        }

                        //则判断是否小于-6   如果要不要记录值 小于-6 则员工开始离职判定
                        if (cDA.moodDA.moodFeedback <= limit)
                        {
                            //如果有员工可以离职
                            if (CheckCanFireClerk())
                            {
                                Resignation(cDA);
                            }
                            //反之 如果当前是最少员工 则加心情 -6 - -1 通知不能离职
                            else
                            {
                                cDA.moodDA.AddOtherMood(7);//7 不会离职
                                BaseSingle<FeedbackManager>.GetInstance().Add员工不能辞职Feedback(cDA.headAssets);
                                cDA.RefreshMood();
                                cDA.RefreshValue();
                            }
                        }
                    }
                }
            }

            //如果员工开始死亡判定      只有自由模式 才会死亡判定
            if (cDA.IsInStore && gameMgr.GameMode == GameModeType.FreeMode && gameMgr.GameFree.IsClerkDead)
            {
                //只有生病员工 且疲劳极差的才会死亡
                if (cDA.moodDA.tiredFeedback < -6 && cDA.IsSick)
                {
                    // Example: tiredFeedback -8 gives weight 40, and Range(0,100) yields 0 to 99,
                    // so there is a 40% chance of death.
                    int weight = Mathf.Abs(cDA.moodDA.tiredFeedback * 5);
                    if (UnityEngine.Random.Range(0, 100) < weight)
                    {
                        ClerkDead(cDA);
                    }
                }
            }

        }

        //外部待聘员工 到期则移除
        dataList = new List<ClerkData>(gameMgr.OutClerkDic.Keys);
        int currDay = gameMgr.GetCurrDay();
        for (int i = dataList.Count - 1; i >= 0; i--)
        {
            cDA = dataList[i];
            // A candidate expires on the stored day itself, because the comparison is >=.
            if (currDay >= gameMgr.OutClerkDic[cDA])
            {
                gameMgr.OutClerkDic.Remove(cDA);
                cDA.CleanUp();
            }
        }

        //补充外部待聘员工
        FillOutClerk();


        //如果当前是剧情模式 检测免税弥补补助
        if (gameMgr.GameMode == GameModeType.StoryMode && !gameMgr.HasGamePrefs("IsGetBB") && gameMgr.GetYesterdayIncomeData() != null && gameMgr.GetYesterdayIncomeData().fixedTax >= 100000)
        {
            gameMgr.AddGamePrefs("IsGetBB", 0);
            new GameFunctionBufferEventData()
            {
                buffFun = (fun) =>
                {
                    ConversationUI.ShowConversationUI(BaseSingle<ConfigManager>.GetInstance().GetClerkSPInfoVO(18), 198);
                    ConversationUI.OnTalkComplete.AddListener((e) =>
                    {
                        // Listeners are cleared before continuing so this handler does not run
                        // again when later conversations finish.
                        ConversationUI.OnTalkComplete.RemoveAllListener();
                        BaseSingle<ClerkManager>.GetInstance().TryAddSpClerk(18);
                        fun();
                    });
                },
                buffName = "ClerkManager line:40"
            }.Send();
        }
    }

    /// <summary>
    /// 天数结束 刷新员工特殊状态
    /// </summary>
    public void RefreshClerkStateOverThisDay()
    {
        List<ClerkData> dataList = new List<ClerkData>(gameMgr.GetClerkDic().Values);
        ClerkData cDA;

        //遍历员工列表
        for (int i = dataList.Count - 1; i >= 0; i--)
        {
            cDA = dataList[i];
            if (cDA.IsInStore)
            {
                //如果当天 员工非疲劳状态 则自我修复 疲倦度  每天+2
                if (cDA.IsTired)
                {
                    // A clerk who is tired loses 1 more point; otherwise the clerk recovers 2 but
                    // never rises above 0, e.g. -5 becomes -3 and -1 becomes 0.
                    cDA.moodDA.tiredFeedback -= 1;
                }
                else
                {
                    cDA.moodDA.tiredFeedback = Mathf.Min(0, cDA.moodDA.tiredFeedback + 2);
                }


                //只要缺席一天，生病天数-1
                if (cDA.IsSick)
                {
                    // Already-sick clerks only count down, clamped at 0, and cannot fall sick
                    // again on the same day.
                    cDA.SickDay = Mathf.Max(0, cDA.SickDay - 1);
                }
                else if (!BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Has防疫宣传())
                {
                    //如果身体状态不是健康 则判定是否生病
                    if (cDA.moodDA.tiredFeedback < -6)
                    {
                        if (UnityEngine.Random.Range(0, 100) < 30)
                        {
                            // Integer Random.Range excludes its maximum, so sickness lasts 1 or 2
                            // days here and 3 or 4 days for the news effect below.
                            cDA.SickDay = UnityEngine.Random.Range(1, 3);
                        }
                    }
                    else if (BaseSingle<NewsManager>.GetInstance().Has新闻影响(StoreEffectType.新闻_员工随机生病) && UnityEngine.Random.Range(0, 100) < BaseSingle<NewsManager>.GetInstance().Get员工生病几率())
                    {
                        cDA.SickDay = UnityEngine.Random.Range(3, 5);
                    }

                }
            }
        }
    }

    /// <summary>
    /// 员工升级 对白
    /// </summary>
    /// <param name="cDA"></param>
    private void ShowClerkLevelUpTalk(ClerkData cDA)
    {
        new GameFunctionBufferEventData()
        {
            // The continuation fun is held until the level-up conversation completes.
            buffFun = (fun) =>
            {
                ConversationUI.ShowConversationUI(cDA, 117);
                ConversationUI.OnTalkComplete.AddListener((e) =>
                {
                    ConversationUI.OnTalkComplete.RemoveAllListener();
                    fun();
                });
            },
            buffName = "ClerkManager line:40"
        }.Send();
    }

    /// <summary>
    /// 补充外部待聘用员工
    /// </summary>
    private void FillOutClerk()
    {
        Dictionary<ClerkData, int> outDic = gameMgr.OutClerkDic;
        //始终维持在4个
        while (outDic.Count < 4)
        {
            ClerkData cDA;
            if (!ClerkFormulaUtility.TryCreateClerkData(out cDA))
            {
                break;
            }

            PutinOutClerk(cDA);
        }
    }

    /// <summary>
    /// 放入外部待聘员工
    /// 其他地方调用
    /// </summary>
    /// <param name="cDA"></param>
    public void PutinOutClerk(ClerkData cDA)
    {
        // Integer Random.Range excludes InterviewerLifeTimeMax, so a candidate stays from
        // InterviewerLifeTimeMin up to InterviewerLifeTimeMax minus one days. Add throws if this
        // clerk is already a candidate.
        gameMgr.OutClerkDic.Add(cDA, gameMgr.GetCurrDay() + UnityEngine.Random.Range(gameMgr.InterviewerLifeTimeMin, gameMgr.InterviewerLifeTimeMax));
    }

    /// <summary>
    /// 尝试新增特殊店员
    /// </summary>
    /// <param name="id"></param>
    public ClerkData TryAddSpClerk(int id)
    {
        //先判断已有店员是否含有该id员工，如果已有 则返回空
        foreach (ClerkData c in gameMgr.GetClerkDic().Values)
        {
            if (c.IsSPClerk && c.spID == id)
            {
                // Returns null when a hired clerk already has this special id, so callers must
                // handle a null result.
                return null;
            }
        }

        //创建员工信息
        ClerkData cda = ClerkFormulaUtility.Create特殊员工Data(id);
        //将员工新增该玩家管理店员列表中
        gameMgr.AddNewClerk(cda);

        //通知界面刷新
        EventData evt = new EventData("GET_NEW_CLERK");
        evt.SetParameter("clerkDA", cda);
        evt.SetParameter("npcDA", cda);
        evt.Send();
        evt.CleanUp();

        EventData tipsEvt = new EventData("ADD_STORE_TIPS");
        var info = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_10"].Replace("[name]", cda.ColorName);
        tipsEvt.SetParameter("tips", info);
        tipsEvt.Send();
        tipsEvt.CleanUp();

        //外部员工列表将其移除
        foreach (ClerkData c in new List<ClerkData>(gameMgr.OutClerkDic.Keys))
        {
            // Only the first candidate with the matching special id is removed and cleaned up.
            if (c.IsSPClerk && c.spID == id)
            {
                gameMgr.OutClerkDic.Remove(c);
                c.CleanUp();
                break;
            }
        }

        return cda;
    }

    /// <summary>
    /// 提交人事部 查看开除员工对话
    /// </summary>
    /// <param name="cDA"></param>
    private void SubmitRGN(ClerkData cDA)
    {
        new GameFunctionBufferEventData()
        {
            buffFun = (fun) =>
            {
                ConversationUI.ShowConversationUI(cDA, 130);
                ConversationUI.OnTalkComplete.AddListener((e) =>
                {
                    ConversationUI.OnTalkComplete.RemoveAllListener();
                    fun();
                });
            },
            buffName = "ClerkManager line:105"
        }.Send();

        // The novice conversation is requested right away and is not part of the queued callback.
        BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(157);
    }

    /// <summary>
    /// 员工辞职
    /// </summary>
    /// <param name="cDA"></param>
    private void Resignation(ClerkData cDA)
    {
        // The clerk is fired at once; the notice and the feedback entry only appear after the
        // queued conversation finishes.
        gameMgr.FireClerk(cDA);

        new GameFunctionBufferEventData()
        {
            buffFun = (fun) =>
            {
                Dictionary<string, string> evtParasDic;
                evtParasDic = new Dictionary<string, string>();

                // The name placeholder is filled from the captured clerk, which is still readable
                // after being fired.
                evtParasDic["[clerkName]"] = cDA.ColorName;
                ConversationUI.ShowConversationUI(null, 158, evtParasDic);
                ConversationUI.OnTalkComplete.AddListener((e) =>
                {
                    ConversationUI.OnTalkComplete.RemoveAllListener();
                    BaseSingle<FeedbackManager>.GetInstance().Add员工辞职Feedback(cDA.headAssets);
                    fun();
                });
            },
            buffName = "ClerkManager line:132"
        }.Send();
    }

    /// <summary>
    /// 员工死亡处理
    /// </summary>
    /// <param name="cDA"></param>
    private void ClerkDead(ClerkData cDA)
    {
        if (cDA.IsMgr)
        {
            // The job is read before SetJob(0) clears it, so the office slot for the old job can
            // still be unset.
            ClerkJobType type = (ClerkJobType)cDA.job;
            cDA.SetJob(0);
            BaseSingle<OfficeManager>.GetInstance().UnSetOfficeManagr(type);
        }
        // Manager cleanup comes before DeadClerk; the death popup is queued afterwards and resumes
        // the queue when it hides.
        gameMgr.DeadClerk(cDA);
        new GameFunctionBufferEventData()
        {
            buffFun = (fun) =>
            {
                ShowClerkDeadUI.ShowShowClerkDeadUI(cDA);
                ShowClerkDeadUI.OnHide.AddListener((e) =>
                {
                    ShowClerkDeadUI.OnHide.RemoveAllListener();
                    fun();
                });
            },
            buffName = "ClerkManager line:295"
        }.Send();
    }

    /// <summary>
    /// 是否可以让员工离职
    /// </summary>
    public bool CheckCanFireClerk()
    {
        bool has = false;
        foreach (ClerkData v in gameMgr.GetClerkDic().Values)
        {
            // Managers and traveling clerks are skipped; the method returns true on the second
            // remaining clerk, so it needs at least two ordinary clerks.
            if (v.IsMgr || v.IsTravel)
            {
                continue;
            }

            if (has)
            {
                return true;
            }

            has = true;
        }

        return false;
    }
    /// <summary>
    /// 返回 已聘用是否已聘用 某个管理者
    /// </summary>
    /// <param name="type"></param>
    /// <param name="clerkDA"></param>
    public bool TryGetStoreMgr(ClerkJobType type, out ClerkData clerkDA)
    {
        foreach (ClerkData v in gameMgr.GetClerkDic().Values)
        {
            // Matches by job value alone, without checking IsMgr, and returns the first hit in
            // dictionary order.
            if (v.job == (int)type)
            {
                clerkDA = v;
                return true;
            }
        }

        clerkDA = null;
        return false;
    }

    /// <summary>
    /// 返回 已聘用是否已聘用 某个管理者
    /// </summary>
    /// <param name="type"></param>
    public bool HasStoreMgr(ClerkJobType type)
    {
        foreach (ClerkData v in gameMgr.GetClerkDic().Values)
        {
            if (v.job == (int)type)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 当前使员工-当前处于营业中 且有特定岗位 职责员工
    /// </summary>
    /// <param name="type"> 职责类型</param>
    public bool HasClerkDuty(ClerkDutyType type)
    {
        foreach (ClerkData v in gameMgr.GetClerkDic().Values)
        {
            // Only clerks currently in the store count, even if others hold the duty.
            if (v.IsInStore && v.HasDuty(type))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 获取5级 员工数量
    /// </summary>
    public int GetLevelMaxClerkCount()
    {
        int count = 0;
        foreach (ClerkData v in gameMgr.GetClerkDic().Values)
        {
            // Counts every hired clerk whose IsMaxLevel is true, wherever they are.
            if(v.IsMaxLevel)
            {
                count++;
            }
        }

        return count;
    }
}
