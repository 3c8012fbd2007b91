using System;
using System.Collections.Generic;

/// <summary>
/// 小店计划：剧情接下的店铺项目(GameData.gameProjectDA)。每天打烊结算时检查目标，
/// 完成则弹出完成界面、发完成事件并清除项目，否则弹出进度提示。
/// </summary>
public class ProjectManager : BaseSingle<ProjectManager>
{
    private GameManager gameMgr;

    public ProjectManager()
    {
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    /// <summary>
    /// 创建新的项目数据(替换当前项目)
    /// </summary>
    public void CreateNewProjectData(int pID)
    {
        GameProjectData proDA = gameMgr.GameProject;
        if (proDA != null)
        {
            proDA.CleanUp();
        }
        proDA = new GameProjectData();
        // Setting id also looks up the projectInfo row.
        proDA.id = pID;
        gameMgr.GameProject = proDA;
    }

    /// <summary>
    /// 添加项目完成时发送的事件
    /// </summary>
    public void AddProjectCompleteEvent(string str)
    {
        GameProjectData proDA = gameMgr.GameProject;
        // Ignored when no project is active.
        if (proDA != null)
        {
            proDA.completeEvent.Add(str);
        }
    }

    /// <summary>
    /// 当天结算项目
    /// </summary>
    public void SettlementProjectInThisDay()
    {
        GameProjectData proDA = gameMgr.GameProject;
        if (proDA == null || proDA.piVO == null)
        {
            return;
        }
        if (proDA.IsCompleteProject)
        {
            new GameFunctionBufferEventData()
            {
                buffName = "ProjectManager line:60",
                buffFun = fun =>
                {
                    // The done screen reads the current project and grants its reward as it opens.
                    ShowProjectDoneUI.ShowShowProjectDoneUI();
                    ShowProjectDoneUI.OnComplete.AddListener(e =>
                    {
                        ShowProjectDoneUI.OnComplete.RemoveAllListener();
                        CompleteProject();
                        fun();
                    });
                }
            }.Send();
        }
        else
        {
            new GameFunctionBufferEventData()
            {
                buffName = "ProjectManager line:76",
                buffFun = fun =>
                {
                    ShowProjectProcessUI.ShowShowProjectProcessUI();
                    ShowProjectProcessUI.OnComplete.AddListener(e =>
                    {
                        ShowProjectProcessUI.OnComplete.RemoveAllListener();
                        fun();
                    });
                }
            }.Send();
        }
    }

    /// <summary>
    /// 完成项目：发送完成事件后清除项目
    /// </summary>
    private void CompleteProject()
    {
        GameProjectData proDA = gameMgr.GameProject;
        if (proDA == null)
        {
            return;
        }
        // The handlers (the story) still read the project, so it is cleared only afterwards.
        foreach (string item in new List<string>(proDA.completeEvent))
        {
            BaseSingle<EventManager>.GetInstance().Send(item);
        }
        if (gameMgr.GameProject == proDA)
        {
            gameMgr.GameProject = null;
        }
        proDA.CleanUp();
    }
}
