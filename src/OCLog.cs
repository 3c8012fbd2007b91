/*
 * Unity component that keeps recent log lines in memory and reacts to errors and exceptions,
 * either by uploading a report or by opening the "OCLogUI" screen. Start registers HandleLog as
 * the log callback, so errors are only captured once the component has started. The static Log
 * keeps a short rolling list in mLines. UploadErrorLog writes a JSON report to persistent storage
 * and sends it over FTP.
 */
using UnityEngine;


using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using LitJson;


public class OCLog : MonoBehaviour 
{
	/// <summary>
	/// Static, so every instance shares this list; Log keeps it at 21 entries at most.
	/// </summary>
	public static List<string> mLines = new List<string>();
	private static List<string> mWriteTxt = new List<string>();
	private string outpath;
	private string preLogString;
	private string preStackTrace;
	private float preT;

	void Start()
	{
        //输出到本地目录
        outpath = Application.persistentDataPath + "/outLog.txt";

        // Clears any outLog.txt left from an earlier run.
        if (File.Exists(outpath))
        {
			File.Delete(outpath);
		}
		Application.RegisterLogCallback(HandleLog);
	}

	void Update()
	{
	}


	void HandleLog(string logString,string stackTrace,LogType type)
	{
        // Warnings and ordinary log messages are ignored here.
        if(type == LogType.Exception || type == LogType.Error)
		{
            OCLog.Log(logString);
            OCLog.Log(stackTrace);
            if (!GameConst.IsDebug)
            {
                UploadErrorLog(logString, stackTrace);
            }
            else
            {
                BaseSingle<UIManager>.GetInstance().ShowUI("OCLogUI", UITools.BlackScreenLayer);
            }
        }
	}




	/// <summary>
	/// Joins the arguments with ", ", e.g. Log("a", 3) → "a, 3". Lines are only kept while the
	/// application is playing.
	/// </summary>
	public static void Log(params object[] objs)
	{
		string text = "";
            for (int i = 0; i < objs.Length; ++i)
            {
                if (i == 0)
                {
                    text += objs[i].ToString();
                }
                else
                {
                    text += ", " + objs[i].ToString();
                }
            }
            if (Application.isPlaying)
            {
                // The oldest entry is dropped once the count passes 20, so the list tops out at
                // 21.
                if (mLines.Count > 20)
                    mLines.RemoveAt(0);
                mLines.Add(text);
            }
	}


	private void UploadErrorLog(string logString,string stackTrace)
	{
        // A message and stack trace identical to the last report are never uploaded again. preT is
        // only set for new errors, so the dialog appears for repeats within one second of the
        // first report; later repeats are dropped silently.
        if (preLogString == logString && preStackTrace == stackTrace)
        {
            if (Time.time - preT < 1f)
            {
                DialogUI.ShowDialog("游戏出现了未知错误v_v\n请重新启动游戏");
            }
            return;
        }
        preT = Time.time;
        preLogString = logString;
        preStackTrace = stackTrace;


		Dictionary<string,string> dataDic = new Dictionary<string,string>();
		dataDic.Add("logString",logString);
		dataDic.Add("stackTrace",stackTrace);
		if (BaseSingle<GameManager>.GetInstance().HasGameData())
		{
			// The day is added only when game data exists, since GetCurrDay is not called
			// otherwise.
			dataDic .Add("day",BaseSingle<GameManager>.GetInstance().GetCurrDay().ToString());
		}

		string jsonStr = LitJson.JsonMapper.ToJson(dataDic);
		byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(jsonStr);
        // Milliseconds since startup mod 10000, e.g. 123.4567 s → 123456 → "3456". Two reports
        // that land on the same index overwrite the same file.
        string logIndex = ((int)(Time.realtimeSinceStartup * 1000) % 10000).ToString();
        string logPath = GameConst.persistentDataPath + "/erroeLog_" + logIndex + ".txt";
		File.WriteAllBytes(logPath,strBytes);
		FtpClient.UploadFile(logPath,"gqxd_erroeLog_" + logIndex + ".txt","ftp://ftp.logs.example:21/erroeLog/","<FTP_USER>","<FTP_PASSWORD>");
	}
	/// <summary>
	/// Sends a plain message with no stack trace and no repeat check, using the sendLog_ file
	/// prefix.
	/// </summary>
	public static void UploadErrorLog(string logString)
	{
		
		Dictionary<string,string> dataDic = new Dictionary<string,string>();
		dataDic.Add("logString",logString);
		
		
		string jsonStr = LitJson.JsonMapper.ToJson(dataDic);
		byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(jsonStr);
        string logIndex = ((int)(Time.realtimeSinceStartup * 1000) % 10000).ToString();
        string logPath = GameConst.persistentDataPath + "/sendLog_" + logIndex + ".txt";
		File.WriteAllBytes(logPath,strBytes);
        FtpClient.UploadFile(logPath,"gqxd_sendLog_" + logIndex + ".txt","ftp://ftp.logs.example:21/erroeLog/","<FTP_USER>","<FTP_PASSWORD>");
	}
}
