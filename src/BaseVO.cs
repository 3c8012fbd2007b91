using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LitJson;

/// <summary>
/// 数据基类（配置行、存档数据）。
/// 约定：DecodeJson() 把对象写成 JSON 文本，EncodeJson(string) 读回；EncodeJson(JsonData) 读配置表的一行；
/// EncodeDic 读字符串字典；EncodeString/DecodeString 是效果、条件等的短字符串形式。
/// 子类按需重写；基类的默认实现按公共字段（数字、布尔、字符串、枚举）读写，保证能互相读回。
/// 列表存成“每项 DecodeJson 文本组成的 JSON 数组”，空列表存成 ""。
/// </summary>
public class BaseVO
{
    public int id;

    /// <summary>
    /// The text last handed to EncodeString, given back by DecodeString.
    /// </summary>
    private string encodeStr;

    #region 序列化（默认实现）
    /// <summary>
    /// A JSON object of the public number, bool, string and enum fields, each written as a string
    /// (enums as their int value).
    /// </summary>
    public virtual string DecodeJson()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (!IsSimpleType(field.FieldType)) continue;
            object value = field.GetValue(this);
            if (value == null) continue;
            dic[field.Name] = ValueToString(value);
        }
        return JsonMapper.ToJson(dic);
    }

    public virtual void EncodeJson(string jsonData)
    {
        if (string.IsNullOrEmpty(jsonData)) return;
        EncodeJson(JsonMapper.ToObject(jsonData));
    }

    /// <summary>
    /// Sets each public simple field whose name is a key of the object.
    /// </summary>
    public virtual void EncodeJson(JsonData jsonData)
    {
        if (jsonData == null || !jsonData.IsObject) return;
        foreach (string key in jsonData.Keys)
        {
            JsonData value = jsonData[key];
            SetField(key, value == null ? null : (value.IsString ? (string)value : value.ToJson()));
        }
    }

    public virtual void EncodeDic(Dictionary<string, string> data)
    {
        if (data == null) return;
        foreach (KeyValuePair<string, string> pair in data)
        {
            SetField(pair.Key, pair.Value);
        }
    }

    public virtual void EncodeString(string str)
    {
        encodeStr = str;
    }

    public virtual string DecodeString()
    {
        return encodeStr ?? "";
    }

    //清理（子类释放自己的引用）
    public virtual void CleanUp()
    {
        encodeStr = null;
    }
    #endregion

    #region 静态工具
    /// <summary>
    /// Reads a config table: a JSON array of objects, each read by a new T's EncodeJson(JsonData)
    /// and keyed by its id. "" or null gives an empty dictionary; a repeated id throws.
    /// </summary>
    public static Dictionary<int, T> EncodeJsonToDic<T>(string jsonStr) where T : BaseVO, new()
    {
        Dictionary<int, T> dataDic = new Dictionary<int, T>();
        if (string.IsNullOrEmpty(jsonStr)) return dataDic;
        JsonData data = JsonMapper.ToObject(jsonStr);
        for (int i = 0; i < data.Count; i++)
        {
            T vo = new T();
            vo.EncodeJson(data[i]);
            dataDic.Add(vo.id, vo);
        }
        return dataDic;
    }

    /// <summary>
    /// A JSON array of each item's DecodeJson text; an empty (or null) list gives "".
    /// GameDataUtility.EncodeJsonList reads it back.
    /// </summary>
    public static string DecodeJsonList<T>(List<T> dataList) where T : BaseVO
    {
        if (dataList == null || dataList.Count <= 0) return "";
        List<string> strList = new List<string>();
        foreach (T data in dataList)
        {
            strList.Add(data.DecodeJson());
        }
        return JsonMapper.ToJson(strList);
    }

    /// <summary>
    /// The items joined by sep: [2, 5] and "," give "2,5"; an empty or null list gives "".
    /// </summary>
    public static string ListToString<T>(List<T> list, string sep)
    {
        if (list == null || list.Count == 0) return "";
        List<string> strList = new List<string>();
        foreach (T item in list)
        {
            strList.Add(item is IFormattable ? ((IFormattable)item).ToString(null, CultureInfo.InvariantCulture) : item.ToString());
        }
        return string.Join(sep, strList.ToArray());
    }

    /// <summary>
    /// str split at sep, each part trimmed (spaces and line breaks); empty parts are dropped.
    /// </summary>
    public static List<string> StringToList(string str, string sep)
    {
        List<string> list = new List<string>();
        if (string.IsNullOrEmpty(str)) return list;
        foreach (string part in str.Split(new string[] { sep }, StringSplitOptions.None))
        {
            string s = part.Trim();
            if (s.Length > 0)
            {
                list.Add(s);
            }
        }
        return list;
    }
    #endregion

    #region 反射读写公共字段
    private static bool IsSimpleType(Type type)
    {
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
    }

    private static string ValueToString(object value)
    {
        if (value is Enum) return Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
        if (value is bool) return (bool)value ? "1" : "0";
        if (value is IFormattable) return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
        return value.ToString();
    }

    private void SetField(string name, string str)
    {
        FieldInfo field = GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
        if (field == null || field.IsInitOnly || !IsSimpleType(field.FieldType)) return;
        Type type = field.FieldType;
        if (str == null)
        {
            if (!type.IsValueType) field.SetValue(this, null);
            return;
        }
        if (type == typeof(string))
        {
            field.SetValue(this, str);
        }
        else if (type == typeof(bool))
        {
            field.SetValue(this, str == "1" || str.Equals("true", StringComparison.OrdinalIgnoreCase));
        }
        else if (type.IsEnum)
        {
            field.SetValue(this, Enum.ToObject(type, long.Parse(str, CultureInfo.InvariantCulture)));
        }
        else
        {
            field.SetValue(this, Convert.ChangeType(str, type, CultureInfo.InvariantCulture));
        }
    }
    #endregion
}
