/*
 * Runs a linear chain of story steps kept in GameManager.GameStory. StartGameStory seeds step 1.
 * CheckStoryInScene plays a step's opening talk once, in that step's talkScene. CheckStoryFunction
 * then sets up the step's goal, and the Complete* checks call CompletesStory once the goal is met.
 * CompletesStory plays the closing talk, grants rewards, and either advances to nextId or clears
 * the story; a final step ends the game. Each UI sequence is wrapped in a
 * GameFunctionBufferEventData whose buffFun receives a continuation, fun, called after the last UI
 * in the chain reports completion.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class StoryManager : BaseSingle<StoryManager>
{
    /// <summary>
    /// Cached in the constructor; every method reads and replaces GameStory through this reference.
    /// </summary>
    GameManager gameMgr;

    public StoryManager()
    {
        // Fetched once, so this manager keeps working on the GameManager instance that existed
        // when it was built.
        gameMgr = GameManager.GetInstance();
    }

    //------------------------ 剧情相关
    /// <summary>
    /// 开始游戏时激活剧情
    /// </summary>
    public void StartGameStory()
    {
        // The chain always starts at step 1 with its opening talk unplayed; assigning GameStory
        // replaces any story already in progress.
        GameStoryData storyData = new GameStoryData();
        storyData.id = 1;
        storyData.IsStartTalked = false;
        gameMgr.GameStory = storyData;
    }
    /// <summary>
    /// 检查今日剧情开启情况
    /// </summary>
    public void CheckStoryInNewDay()
    {
        //强制开启商业街场景
        SceneVO enterStreetScene = ConfigManager.GetInstance().GetSceneVO(11);
        // Scene 11 is checked at the start of every day, so a step whose talkScene is 11 opens its
        // talk here without the player entering that scene first.
        CheckStoryInScene(enterStreetScene);

        // One-time rescue: needs money at or below zero, a difficulty other than 困难, and no
        // "insurance" pref. The pref is written before the dialog is queued, so the offer is made
        // at most once. Example: money is -500 on normal difficulty; confirming the dialog adds
        // 10000, leaving 9500.
        if (gameMgr.GetStoreCurrency(StoreCurrencyType.金钱) <= 0 && gameMgr.StoryDifficulty != StoryDifficultyType.困难 && gameMgr.HasGamePrefs("insurance") == false)
        {
            gameMgr.AddGamePrefs("insurance", 0);
            GameFunctionBufferEventData guideTask = new GameFunctionBufferEventData()
            {
                buffFun = (fun) =>
                {
                    GuideTalkSPUI.ShowGuideTalkSPUI(ConfigManager.GetInstance().GetGuideTalkSPVO(101), false);
                    GuideTalkSPUI.OnConfirm.AddListener(data =>
                    {
                        // Clearing the shared OnConfirm first keeps this handler from firing again
                        // on later guide dialogs that reuse the same static event.
                        GuideTalkSPUI.OnConfirm.RemoveAllListener();
                        //给予玩家10000资金
                        gameMgr.AddStoreCurrency(StoreCurrencyType.金钱, 10000);
                        // Calling the continuation handed to buffFun marks this buffered sequence
                        // as finished.
                        fun();
                    });
                },
                buffName = "NoviceManager line:54"
            };
            // The money is granted only inside the confirm handler, not when the task is sent.
            guideTask.Send();
        }
    }
    public void CheckStoryInScene(SceneVO sceneVO)
    {
        GameStoryData storyDA = gameMgr.GameStory;
        // A null GameStory means no step is active (before start or after the last step), so
        // nothing plays.
        if (storyDA != null && storyDA.storyVO.talkScene == sceneVO.id && !storyDA.IsStartTalked)
        {
            // The flag is set before the UI is queued, so checking the scene again while the talk
            // is pending or showing does not queue a second talk.
            storyDA.IsStartTalked = true;
            GameFunctionBufferEventData guideTask = new GameFunctionBufferEventData()
            {
                buffFun = (fun) =>
                {
                    // Order is fade in, opening talk, fade out, then goal setup. The cover's
                    // single OnComplete event serves both fades, so each handler must clear it
                    // before adding the next; otherwise fade-out completion would re-run the
                    // fade-in handler.
                    StoryTalkCoverUI.FadeIn();
                    StoryTalkCoverUI.OnComplete.AddListener(data1 =>
                    {
                        StoryTalkCoverUI.OnComplete.RemoveAllListener();
                        StoryTalkTalkUI.ShwoStoryTalkTalkUI(ConfigManager.GetInstance().GetStoryTalkVO(storyDA.storyVO.startTalk));
                        StoryTalkTalkUI.OnComplete.AddListener(data2 =>
                        {
                            StoryTalkTalkUI.OnComplete.RemoveAllListener();
                            StoryTalkCoverUI.FadeOut();
                            StoryTalkCoverUI.OnComplete.AddListener(data3 =>
                            {
                                StoryTalkCoverUI.OnComplete.RemoveAllListener();
                                // Goal setup runs only after the talk has fully faded out, so its
                                // popups appear after the talk, not over it.
                                CheckStoryFunction();
                                fun();
                            });
                        });
                    });
                },
                buffName = "StreetUI line:543"
            };
            guideTask.Send();
        }
    }
    /// <summary>
    /// 检查剧情的特殊作用
    /// </summary>
    void CheckStoryFunction()
    {
        // Handles the step's functionType. A 过场 step has no goal and completes at once. Goal steps
        // create their loan or project, register a completion event name, then show the task
        // popup.
        GameStoryData storyDA = gameMgr.GameStory;
        if (storyDA.storyVO.functionType == StoryFunctionType.过场)
        {
            // "-1" marks a step without clue text. With a clue, completion waits until the player
            // closes the clue popup.
            if (storyDA.storyVO.storyClueText != "-1")
            {
                GameFunctionBufferEventData guideTask = new GameFunctionBufferEventData()
                {
                    buffFun = (fun) =>
                    {
                        ShowGetStoryTaskUI.ShowGetStoryClue(storyDA.storyVO);
                        ShowGetStoryTaskUI.OnComplete.AddListener(data =>
                        {
                            ShowGetStoryTaskUI.OnComplete.RemoveAllListener();
                            CompletesStory();
                            fun();
                        });
                    },
                    buffName = "StreetUI line:543"
                };
                guideTask.Send();
            }
            else
            {
                CompletesStory();
            }
            // Returning here keeps 过场 steps from showing the task popup or sending the state
            // update below.
            return;
        }
        switch (storyDA.storyVO.functionType)
        {
            case StoryFunctionType.还钱:
                // The loan for loanID is created here. CompleteStoryLoan later accepts only the
                // loan whose id equals this loanID.
                StoryFunctionData_3 loanFun = storyDA.storyVO.functionData as StoryFunctionData_3;
                LoanManager loanMgr = LoanManager.GetInstance();
                loanMgr.CreateNewLoanData(loanFun.loanID);
                loanMgr.AddFairCompleteEvent("COMPLETE_STORY_LOAN");
                break;
            case StoryFunctionType.小店计划:
                StoryFunctionData_2 projFun = storyDA.storyVO.functionData as StoryFunctionData_2;
                ProjectManager projMgr = ProjectManager.GetInstance();
                projMgr.CreateNewProjectData(projFun.projectID);
                projMgr.AddProjectCompleteEvent("COMPLETE_STORY_PROJECT");
                break;
            // 剁手节 creates nothing here; its fair data is created from the JoinStoryFair action.
            // Types not listed fall through with no setup but still show the task popup.
            case StoryFunctionType.剁手节:
                break;
        }
        GameFunctionBufferEventData guideTask1 = new GameFunctionBufferEventData()
        {
            buffFun = (fun) =>
            {
                ShowGetStoryTaskUI.ShowGetStoryTask(storyDA.storyVO);
                ShowGetStoryTaskUI.OnComplete.AddListener(data =>
                {
                    ShowGetStoryTaskUI.OnComplete.RemoveAllListener();
                    // The state update is sent only after the task popup closes, so listeners see
                    // the goal already in place.
                    EventManager.GetInstance().Send("STORY_StATE_UPDATE");
                    fun();
                });
            },
            buffName = "StreetUI line:543"
        };
        guideTask1.Send();
    }

    #region 委托
    /// <summary>
    /// Each action is built lazily and cached, so every call to its getter returns the same
    /// delegate instance, which a UnityEvent needs to remove a listener it added.
    /// </summary>
    private UnityAction _JoinStoryFairAction;
    /// <summary>
    /// 外部委托动作
    /// </summary>
    public UnityAction JoinStoryFair
    {
        get
        {
            if (_JoinStoryFairAction == null)
            {
                _JoinStoryFairAction = delegate
                {
                    // functionData is read when the action runs, not when it is cached, so the one
                    // cached delegate follows whichever step is current. The current step must
                    // carry StoryFunctionData_1, or fairFun is null.
                    StoryFunctionData_1 fairFun = gameMgr.GameStory.storyVO.functionData as StoryFunctionData_1;
                    StoryFairUI.ShowStoryFairUI(fairFun.fairID);
                    StoryFairUI.OnConfirm.AddListener(data =>
                    {
                        FairManager fairMgr = FairManager.GetInstance();
                        fairMgr.CreateStoryFairData(fairFun.fairID);
                    });
                };
            }
            return _JoinStoryFairAction;
        }
    }
    private UnityAction _JoinStoryProjectAction;
    /// <summary>
    /// 外部委托动作
    /// </summary>
    public UnityAction JoinStoryProject
    {
        get
        {
            if (_JoinStoryProjectAction == null)
            {
                _JoinStoryProjectAction = delegate
                {
                    StoryFunctionData_2 fun = gameMgr.GameStory.storyVO.functionData as StoryFunctionData_2;
                    StoryProjectUI.ShowProjectSignInUI(fun.projectID);
                    StoryProjectUI.OnConfirm.AddListener(data =>
                    {
                        ProjectManager projMgr = ProjectManager.GetInstance();
                        // Registers the same completion event name as the 小店计划 setup in
                        // CheckStoryFunction, so either entry point leads to CompleteStoryProject.
                        projMgr.CreateNewProjectData(fun.projectID);
                        projMgr.AddProjectCompleteEvent("COMPLETE_STORY_PROJECT");
                    });
                };
            }
            return _JoinStoryProjectAction;
        }
    }
    private UnityAction _OpenStoryLoanAction;
    /// <summary>
    /// 外部委托动作
    /// </summary>
    public UnityAction OpenStoryLoan
    {
        get
        {
            if (_OpenStoryLoanAction == null)
            {
                _OpenStoryLoanAction = delegate
                {
                    // Only opens the loan screen; no story data is touched.
                    StoryLoanUI.ShowLoanUI();
                };
            }
            return _OpenStoryLoanAction;
        }
    }
    #endregion

    //------------------------ 剧情完成和数值获取
    /// <summary>
    /// 完成贷款剧情
    /// </summary>
    public void CompleteStoryLoan()
    {
        StoryVO storyVO = gameMgr.GameStory.storyVO;
        // Ending some other loan, or a step of another type, leaves the story unchanged.
        if (storyVO.functionType == StoryFunctionType.还钱)
        {
            StoryFunctionData_3 fun = storyVO.functionData as StoryFunctionData_3;
            if (gameMgr.CurrLoanData.id == fun.loanID)
            {
                CompletesStory();
            }
        }
    }
    /// <summary>
    /// 完成小店计划剧情
    /// </summary>
    public void CompleteStoryProject()
    {
        StoryFunctionData_2 fun = gameMgr.GameStory.storyVO.functionData as StoryFunctionData_2;
        // Completes when the current project's config id equals the step's projectID. The step
        // must carry StoryFunctionData_2, since fun is cast with as.
        if (gameMgr.GameProject.piVO.id == fun.projectID)
        {
            CompletesStory();
        }
    }
    /// <summary>
    /// 完成活动剧情
    /// </summary>
    public void CompleteStoryFair()
    {
        GameStoryData storyDA = gameMgr.GameStory;
        if (storyDA != null)
        {
            StoryFunctionData_1 fun = storyDA.storyVO.functionData as StoryFunctionData_1;
            // The fair is identified by its "StoryID" pref stored as text. Example: fairID 3
            // matches only the string "3".
            if (gameMgr.GameFair.GetFairPrefs("StoryID") == fun.fairID.ToString())
            {
                FairStoreEntityData self = FairManager.GetInstance().GetMyFairStoreData();
                // Condition 1 treats value as another store's ID. It completes when our sellRank
                // number is at or below that store's (self 2, other 5 completes); if that store is
                // not found, nothing happens. Condition 2 treats value as a rank limit: rank 3
                // against value 3 completes, rank 4 does not. Any other condition does nothing.
                switch (fun.condition)
                {
                    case 1:
                        {
                            FairStoreEntityData other = FairManager.GetInstance().GetFairStoreDataWithStoreID(fun.value);
                            if (other != null && self.sellRank <= other.sellRank)
                            {
                                CompletesStory();
                            }
                            break;
                        }
                    case 2:
                        {
                            if (self.sellRank <= fun.value)
                            {
                                CompletesStory();
                            }
                            break;
                        }
                }
            }
        }
    }
    /// <summary>
    /// 完成旅行剧情
    /// </summary>
    public void CompleteStoryTravle()
    {
        StoryFunctionData_4 stationFun = gameMgr.GameStory.storyVO.functionData as StoryFunctionData_4;
        TeamtravelData travelDA = gameMgr.GameStation.travelDA;
        // Both checks must pass: the travel must be at the step's station, and the travel data
        // must hold a pref keyed by eventID as a string.
        if (travelDA.siVO.id == stationFun.stationID)
        {
            if (travelDA.HasDataPrefs(stationFun.eventID.ToString()))
            {
                CompletesStory();
            }
        }
    }
    /// <summary>
    /// 完成剧情
    /// </summary>
    void CompletesStory()
    {
        GameStoryData storyDA = gameMgr.GameStory;
        // storyVO is captured before the step advances below. The queued closing talk and clue
        // therefore still show the finished step, even though storyDA.id changes before that UI
        // runs.
        StoryVO storyVO = storyDA.storyVO;
        if (storyVO.endTalk != -1)
        {
            // Only the talk is deferred. Rewards, advancing and the game-end check below run right
            // after Send, without waiting for the player.
            GameFunctionBufferEventData guideTask = new GameFunctionBufferEventData()
            {
                buffFun = (fun) =>
                {
                    StoryTalkCoverUI.FadeIn();
                    StoryTalkCoverUI.OnComplete.AddListener(data =>
                    {
                        StoryTalkCoverUI.OnComplete.RemoveAllListener();
                        StoryTalkTalkUI.ShwoStoryTalkTalkUI(ConfigManager.GetInstance().GetStoryTalkVO(storyVO.endTalk));
                        StoryTalkTalkUI.OnComplete.AddListener(data2 =>
                        {
                            StoryTalkTalkUI.OnComplete.RemoveAllListener();
                            StoryTalkCoverUI.FadeOut();
                            StoryTalkCoverUI.OnComplete.AddListener(data3 =>
                            {
                                StoryTalkCoverUI.OnComplete.RemoveAllListener();
                                // The clue popup comes after the closing talk. A step with endTalk
                                // -1 shows no clue from here.
                                if (storyVO.storyClueText != "-1")
                                {
                                    ShowGetStoryTaskUI.ShowGetStoryClue(storyVO);
                                    ShowGetStoryTaskUI.OnComplete.AddListener(data4 =>
                                    {
                                        ShowGetStoryTaskUI.OnComplete.RemoveAllListener();
                                        fun();
                                    });
                                }
                                else
                                {
                                    fun();
                                }
                            });
                        });
                    });
                },
                buffName = "StreetUI line:543"
            };
            guideTask.Send();
        }
        // "-1" means no reward.
        if (storyVO.reward != "-1")
        {
            DecodeStoryReward(storyVO.reward);
        }
        if (storyVO.nextId != -1)
        {
            // Resetting IsStartTalked lets the next step's opening talk play when its talkScene is
            // next checked.
            storyDA.id = storyVO.nextId;
            storyDA.IsStartTalked = false;
        }
        else
        {
            // Nulling GameStory ends the chain. The null checks in CheckStoryInScene and
            // CompleteStoryFair depend on this.
            storyDA.CleanUp();
            gameMgr.GameStory = null;
        }
        //检查游戏是否完结
        if (storyVO.isFin)
        {
            // A final step runs the ending sequence instead of sending STORY_StATE_UPDATE.
            FinGameStory();
        }
        else
        {
            EventManager.GetInstance().Send("STORY_StATE_UPDATE");
        }
    }
    void DecodeStoryReward(string str)
    {
        // The reward string holds '|'-separated entries, each "type,id". Example: "1,5|2,12" adds
        // scene NPC 5, then opens scene 12 and queues its announcement. Types other than 1, 2 and
        // 4 are ignored. A non-numeric id makes int.Parse throw.
        string[] rewardArray = str.Split('|');
        foreach (string item in rewardArray)
        {
            string[] rewardInfo = item.Split(',');
            switch (rewardInfo[0])
            {
                case "1":
                    BaseSingle<SceneManager>.GetInstance().AddSceneNpc(int.Parse(rewardInfo[1]));
                    break;
                case "2":
                    // Declared inside the loop body, so each type-2 entry's closure captures its
                    // own scene ID.
                    int sceneID = int.Parse(rewardInfo[1]);
                    // The scene opens at once; the queued popup only announces it.
                    gameMgr.OpenSceneList.Add(sceneID);
                    GameFunctionBufferEventData guideTask = new GameFunctionBufferEventData()
                    {
                        buffFun = (fun) =>
                        {
                            ShowNewSceneUI.ShowShowNewSceneUI(ConfigManager.GetInstance().GetSceneVO(sceneID));
                            ShowNewSceneUI.OnComplete.AddListener(data1 =>
                            {
                                ShowNewSceneUI.OnComplete.RemoveAllListener();
                                fun();
                            });
                        },
                        buffName = "ShowTipGuideDoneManager line:197"
                    };
                    guideTask.Send();
                    break;
                case "4":
                    // Type 4 tries to add a special clerk by id.
                    ClerkManager.GetInstance().TryAddSpClerk(int.Parse(rewardInfo[1]));
                    break;
                default:
                    break;
            }
        }
    }

    #region 结算相关
    /// <summary>
    /// 结束游戏剧情
    /// </summary>
    public void FinGameStory()
    {
        // The finGame flags are written to both game and global prefs before the ending sequence
        // is queued, so they are set even if that sequence never runs.
        gameMgr.AddGamePrefs("finGame", 0);
        //档案室解锁
        GlobalDataManager.GetInstance().AddGlobalPrefs("finGame", 0);
        GameFunctionBufferEventData guideTask = new GameFunctionBufferEventData()
        {
            buffFun = (fun) =>
            {
                //切换背景音乐
                MusicManager.GetInstance().StopBacksound();
                MusicManager.GetInstance().PlayFadeBacksound("bgm_07_normalModeFinalTheme", false);
                BlackUI.SetDefaultColor(Color.clear);
                BlackUI.FadeIn(1f);
                BlackUI.OnFadeComplete.AddListener(data =>
                {
                    BlackUI.OnFadeComplete.RemoveAllListener();
                    EventData enterSceneName = new EventData("ENTER_SCENE");
                    // Sends the text "null" as the scene name, not a null reference.
                    enterSceneName.SetParameter("name", "null");
                    enterSceneName.Send();
                    enterSceneName.CleanUp();
                    UIManager.GetInstance().HideAllUI();
                    //播放结局播片
                    ShowCutscenesUI.ShowFinScene();
                    ShowCutscenesUI.OnComplete.AddListener(data2 =>
                    {
                        ShowCutscenesUI.OnComplete.RemoveAllListener();
                        //切换背景音乐
                        MusicManager.GetInstance().PlayFadeBacksound("bgm_15_creaditsTheme", true);
                        FinalSceneUI.ShowFinalSceneUI();
                        // The final screen closing ends the sequence: the music stops, the save
                        // coroutine starts, and the FIN_GAME event carries type 1, the difficulty
                        // as an int, and the current day.
                        FinalSceneUI.OnComplete.AddListener(data3 =>
                        {
                            FinalSceneUI.OnComplete.RemoveAllListener();
                            MusicManager.GetInstance().StopFadeBacksound();

                            //保存存档并回到主菜单
                            GameRunner.CurrMainRunner.StartCoroutine(SaveGameAndBacktoMainMenu());

                            //标记成就
                            EventData eda = new EventData("FIN_GAME");
                            // Sent right after the coroutine starts, so this event does not wait
                            // for the save.
                            eda.SetParameter("type", 1);
                            eda.SetParameter("diff", (int)gameMgr.StoryDifficulty);
                            eda.SetParameter("day", gameMgr.GetCurrDay());
                            eda.Send();
                            eda.CleanUp();
                        });
                    });
                });
            },
            buffName = "StoryManager line:197"
        };
        guideTask.Send();
    }

    /// <summary>
    /// Shows the saving UI, waits 2 seconds of real time (unaffected by Time.timeScale), saves the
    /// finished game, hides the UI, and then asks to return to the main menu.
    /// </summary>
    IEnumerator SaveGameAndBacktoMainMenu()
    {
        //记录存档
        UIManager.GetInstance().ShowUI("SaveFilesProcessinsUI", UITools.BlackScreenLayer);

        yield return new WaitForSecondsRealtime(2f);

        gameMgr.FinGameAndSaveGame();
        UIManager.GetInstance().HideUI("SaveFilesProcessinsUI");

        //回到主菜单
        EventManager.GetInstance().Send("STOP_GAME_BACK_MAINMENU");
    }
    #endregion
}
