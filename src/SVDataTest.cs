/*
 * Test behaviour that logs the real time since startup every frame. CheckWord splits two texts on
 * the listed separator characters and logs every piece of the first that contains a non-empty
 * piece of the second, skipping tab pieces.
 */
using System;
using UnityEngine;

public class SVDataTest : MonoBehaviour
{
	public string uiname;

    void Start()
    {

    }

    void Update()
    {
        Debug.Log(Time.realtimeSinceStartup);
    }

    string txt1;
    string txt2;

    void CheckWord()
    {
        char[] chs = "【、】".ToCharArray();
        string[] strs1 = txt1.Split(chs);
        Debug.Log("游戏文本共：" + strs1.Length);
        chs = "、".ToCharArray();
        string[] strs2 = txt2.Split(chs);
        Debug.Log("敏感字词共：" + strs2.Length);

        foreach (var str1 in strs1)
        {
            foreach (var str2 in strs2)
            {
                if (!string.IsNullOrEmpty(str2) && str1 != "\t" && str1.Contains(str2))
                {
                    Debug.Log("游戏文本：" + str1 + "  敏感字：" + str2);
                }
            }
        }

        Debug.Log("比对完成!");
    }
}
