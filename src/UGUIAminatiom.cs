/*
 * Sprite-sequence animation on one Image, driven by a GameRunner. Frames come from a sprite list
 * or from every asset of an AssetBundle. Play resets to frame 0 and starts ticking, and each tick
 * advances by the whole frame intervals elapsed since the last step. At the end the sequence wraps
 * when looping; otherwise it stops on the last frame and dispatches OnComplete with an event
 * carrying the animation as obj.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UGUIAminatiom
{
	public bool IsPlaying;
	public Image image;

	private List<Sprite> spList;

	private GameRunner runner;

	private int currFrame;//当前帧
	private int totalFrame;//总贞

	private int frameRate;

	private float frameInterval;

	private bool loop;
	private bool unscaledTime;
	private float time;
	private float delay;

	private EventData eda;

	private EventDispatcher<EventData> _onComplete;
	public EventDispatcher<EventData> OnComplete
	{
		get
		{
			if (_onComplete == null)
			{
				// The event data is built together with the dispatcher, so completion is reported
				// only to callers who read OnComplete first.
				eda = new EventData();
				eda.SetParameter("obj", this);
				_onComplete = new EventDispatcher<EventData>();
			}
			return _onComplete;
		}
	}
	public UGUIAminatiom(Image img)
	{
		image = img;

		IsPlaying = false;
		this.runner = new GameRunner(RunnerHandle, 0, 0);
	}

	/// <summary>
	/// 设置动画的数据，以资源包中的图片来表示。
	/// </summary>
	/// <param name="bundle"></param>
	public void SetAnimAtionData(AssetBundle bundle)
	{
		this.spList = new List<Sprite>();

		var names = bundle.GetAllAssetNames();
		Sprite s;
		foreach (var item in names)
		{
			s = bundle.LoadAsset<Sprite>(item);
			spList.Add(s);
		}
		currFrame = 0;
		// totalFrame is the last valid index; for an empty bundle it is -1, and SetFrame then
		// ignores every index.
		totalFrame = spList.Count - 1;

		// Unload(false) releases the bundle but keeps the sprites already loaded into spList.
		bundle.Unload(false);
	}

	/// <summary>
	/// 设置动画的数据，以图片列表来表示。
	/// </summary>
	/// <param name="list"></param>
	public void SetAnimAtionData(List<Sprite> list)
	{
		this.spList = list;
		currFrame = 0;
		totalFrame = spList.Count - 1;
	}


	/// <summary>
	/// 播放动画序列
	/// </summary>
	/// <param name="framerate">帧速率 每秒播放的帧数量.</param>
	/// <param name="loop">是否循环.</param>
	/// <param name="unscaledTime">是否不受时间缩放影响.</param>
	/// <param name="delay">延迟播放时间.</param>
	public void Play(int framerate, bool loop = false, bool unscaledTime = false, float delay = 0f)
	{
		if (image == null)
		{
			return;
		}

		this.delay = delay;
		frameRate = Mathf.Max(0, framerate);

		//每帧的 时间间隔
		frameInterval = 1f / frameRate;

		this.loop = loop;
		this.unscaledTime = unscaledTime;

		if (unscaledTime)
		{
			time = Time.unscaledTime;
		}
		else
		{
			time = Time.time;
		}

		currFrame = 0;
		SetFrame(currFrame);

		IsPlaying = true;

		//当 播放速率为 0 的时候意味着动画停，不再播放.
		if (framerate != 0)
		{
			runner.Start();
		}
	}

	/// <summary>
	/// 停止动画的播放。
	/// </summary>
	public void Stop()
	{
		IsPlaying = false;
		runner.Stop();
	}

	//帧动画控制器 主要 控制 播放到 第几帧。
	private void RunnerHandle(float deltaTime)
	{

		float currTime;

		if (unscaledTime)
		{
			currTime = Time.unscaledTime;
		}
		else
		{
			currTime = Time.time;
		}

		// While a delay remains, only the delay is consumed and time tracks the clock, so frame
		// timing starts from the tick on which the delay runs out.
		if (delay > 0)
		{
			delay -= currTime - time;
			time = currTime;
			return;
		}

		float deltaT = currTime - time;

		//每次update只切换一帧，如果采样率过高则按间隔时间切换帧
		int loopIndex = 0;
		// Counts the whole intervals elapsed and keeps the remainder. At 10 fps (0.1 s) with 0.25
		// s elapsed, loopIndex is 2 and time is set 0.05 s back from now, so that part carries
		// over.
		while (deltaT - frameInterval > 0)
		{
			loopIndex++;
			deltaT -= frameInterval;
		}

		time = currTime - deltaT;

		currFrame += loopIndex;

		if (currFrame > totalFrame)
		{
			if (loop)
			{
				// Wraps by the sequence length: with totalFrame 9, frame 11 becomes 1.
				currFrame -= (totalFrame + 1);
			}
			else
			{
				currFrame = totalFrame;
				IsPlaying = false;
				runner.Stop();
				if (_onComplete != null)
				{
					_onComplete.Dispatcher(eda);
				}
				return;
			}
		}
		SetFrame(currFrame);
	}

	/// <summary>
	/// 设置动画播放到第几帧。
	/// </summary>
	/// <param name="i"></param>
	private void SetFrame(int i)
	{
		if (i < 0 || i > totalFrame)
		{
			return;
		}
		image.sprite = spList[i];
		image.SetNativeSize();
	}


	/// <summary>
	/// 回收 释放 动画 资源。
	/// </summary>
	public void CleanUp()
	{

		this.image = null;
		this.spList = null;

		runner.CleanUp();
		runner = null;

		if (_onComplete != null)
		{
			eda.CleanUp();
			_onComplete.CleanUp();
			_onComplete = null;
			eda = null;
		}

	}
}
