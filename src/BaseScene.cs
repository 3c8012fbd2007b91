using System;
using System.Collections.Generic;

/// <summary>
/// 场景基类：SceneController 按名字创建一次，切换时先 ExitScene 旧场景再 EnterScene 新场景。
/// 场景内容由子类在这两个方法里显示/隐藏。
/// </summary>
public class BaseScene
{
    //进入场景（子类重写）
    public virtual void EnterScene()
    {
    }

    //离开场景（子类重写）
    public virtual void ExitScene()
    {
    }
}
