using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

/// <summary>
/// 单例基类：每个类型只有一个实例，第一次访问时创建。
/// GetInstance() 和 Instance 是同一个实例。
/// </summary>
public class BaseSingle<T> where T : new()
{
    private static T instance;
    private static bool isCreating;

    public static T GetInstance()
    {
        if (instance == null)
        {
            // A constructor that asks for its own instance would otherwise recurse forever.
            if (isCreating)
            {
                throw new InvalidOperationException("BaseSingle Error : \"" + typeof(T).Name + "\" is asked for inside its own constructor");
            }
            isCreating = true;
            try
            {
                instance = new T();
            }
            catch (TargetInvocationException e)
            {
                // new T() wraps a constructor's exception; the constructor's own is thrown instead.
                ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
            }
            finally
            {
                isCreating = false;
            }
        }
        return instance;
    }

    public static T Instance
    {
        get { return GetInstance(); }
    }
}
