/*
 * Converts the public properties of an object to and from JSON with LitJson, using reflection over
 * its own runtime type. Decode builds a name-to-value dictionary and serializes it. Encode reads a
 * JSON object and writes its int, string and boolean values back into properties with the same
 * names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LitJson;

public class TestDA
{
    public Dictionary<int, int> dic { get; set; }

    public string Decode() 
    {
        Dictionary<string, object> jsonData = new Dictionary<string, object>();
        foreach (var item in this.GetType().GetProperties())
   
        {
            // Properties of BaseVO type are stored as the result of their own DecodeJson, not as
            // the object itself.
            if (typeof(BaseVO).IsAssignableFrom(item.PropertyType))
            {
                jsonData[item.Name] = (item.GetValue(this, null) as BaseVO).DecodeJson();
            }
            else if (typeof(IDictionary).IsAssignableFrom(item.PropertyType))
            {

            }
            else if (typeof(IList).IsAssignableFrom(item.PropertyType))
            {
                var type = item.PropertyType.GetGenericArguments()[0];
                if (type == typeof(BaseVO))
                {

                }
            }
            else
            {
                jsonData[item.Name] = item.GetValue(this, null);
            }
            var data =Activator.CreateInstance(item.PropertyType);
        }
        return JsonMapper.ToJson(jsonData);
    }

    public void Encode(string json) 
    {
        JsonData jsonData = JsonMapper.ToObject(json);
        // JsonData is read through IDictionary so that Contains can test whether the JSON has a
        // key for the property.
        IDictionary t = jsonData;
        foreach (var item in this.GetType().GetProperties())
        {
            if (t.Contains(item.Name))
            {
                // Values are reparsed from their text form: JSON 5 gives "5" and then int 5. Other
                // JSON kinds leave the property unchanged.
                if (jsonData[item.Name].IsInt) {
                    item.SetValue(this, int.Parse(jsonData[item.Name].ToString()), null);
                }
                else if (jsonData[item.Name].IsString)
                {
                    item.SetValue(this, jsonData[item.Name].ToString(), null);
                }
                else if (jsonData[item.Name].IsBoolean)
                {
                    item.SetValue(this, bool.Parse(jsonData[item.Name].ToString()), null);
                }
         
                UnityEngine.Debug.Log( typeof(BaseVO).IsAssignableFrom(item.PropertyType)  );

            }
        }
    }

}
