/*
 * Holds an event name and a lazily created map of named values; senders fill it with SetParameter
 * and call Send, and handlers read values back through the typed getters, which go through
 * TryGetParameter's conversion rules.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 事件数据：事件名 + 按名字存取的参数。Send 通过 EventManager 派发。
/// </summary>
public class EventData
{
    public string eventName;

    /// <summary>
    /// Stays null until the first SetParameter, so every reader checks for null first.
    /// </summary>
    private Dictionary<string, object> parameters;

    public EventData()
    {
    }

    public EventData(string name)
    {
        eventName = name;
    }

    public void SetParameter<T>(string key, T value)
    {
        SetParameter(key, (object)value);
    }

    /// <summary>
    /// A repeated key replaces the earlier value.
    /// </summary>
    public void SetParameter(string key, object value)
    {
        if (parameters == null)
        {
            parameters = new Dictionary<string, object>();
        }
        parameters[key] = value;
    }

    public bool HasParameter(string key)
    {
        return parameters != null && parameters.ContainsKey(key);
    }

    /// <summary>
    /// A missing key (or a null value) gives default(T).
    /// </summary>
    public T GetParameter<T>(string key)
    {
        T value;
        // The bool result is dropped; on failure value is still default(T).
        TryGetParameter<T>(key, out value);
        return value;
    }

    public object GetParameter(string key)
    {
        object value;
        if (parameters != null && parameters.TryGetValue(key, out value))
        {
            return value;
        }
        // A key stored with a null value also gives null; HasParameter tells the two apart.
        return null;
    }

    /// <summary>
    /// True only when the key is set and its value is a T (numbers convert between their types,
    /// an int converts to an enum).
    /// </summary>
    public bool TryGetParameter<T>(string key, out T value)
    {
        value = default(T);
        object obj;
        if (parameters == null || !parameters.TryGetValue(key, out obj) || obj == null)
        {
            return false;
        }
        if (obj is T)
        {
            value = (T)obj;
            return true;
        }
        // For a Nullable<int> request the conversion targets int.
        Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        try
        {
            if (type.IsEnum && (obj is IConvertible))
            {
                // A stored int 2 read as an enum gives the member whose value is 2.
                value = (T)Enum.ToObject(type, Convert.ToInt64(obj));
                return true;
            }
            if ((obj is IConvertible) && typeof(IConvertible).IsAssignableFrom(type))
            {
                // A stored int 3 read as float gives 3f; a long too large for int throws
                // OverflowException, caught below.
                value = (T)Convert.ChangeType(obj, type);
                return true;
            }
        }
        catch (FormatException)
        {
        }
        catch (InvalidCastException)
        {
        }
        catch (OverflowException)
        {
        }
        return false;
    }

    //通过 EventManager 发送
    public void Send()
    {
        BaseSingle<EventManager>.GetInstance().Send(this);
    }

    public virtual void CleanUp()
    {
        // Keeps eventName and the dictionary itself, emptying only the values.
        if (parameters != null)
        {
            parameters.Clear();
        }
    }
}
