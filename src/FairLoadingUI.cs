/*
 * Shows the fair loading screen: four background layers scroll as reels while up to three clerk
 * images play animations, one per clerk in FairManager's attend list. HideUI stops every animation
 * and reel and notifies the static OnHide listeners once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class FairLoadingUI : BaseUI
{
	private static FairLoadingUI Instance;

	public const string UIName = "FairLoadingUI";

	private  static EventDispatcher<EventData> onHideDispatcher;

	

	private List<UGUIReelAmination> reelList;

	private List<Image> clerkList;
	private List<UGUIAminatiom> animaList;


	public static void ShowFairLoadingUI()
	{
		UIManager.GetInstance().ShowUI(UIName);
	}

	
	public static EventDispatcher<EventData> OnHide
	{
		get
		{
			if (onHideDispatcher == null)
			{
				onHideDispatcher = new EventDispatcher<EventData>();
			}
			return onHideDispatcher;
		}
	}

	
	public FairLoadingUI(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();

		RectTransform bgCon = GetComponentByChild<RectTransform>("bg");

		reelList = new List<UGUIReelAmination>();
		UGUIReelAmination reel;
		for (int i = 2; i < 6; i++)
		{
			// Builds reels for layers layer2 to layer5. The number passed after the image grows
			// with the index, from 240 for layer2 up to 480 for layer5.
			reel =  new UGUIReelAmination(UIUtility.GetComponentByChild<Image>(bgCon, "layer"+i), 80+80*i, 0, false);
			reelList.Add(reel);
		}

		clerkList = new List<Image>();
		animaList = new List<UGUIAminatiom>();

		Image img;
		UGUIAminatiom anim;
		for (int i = 1; i <= 3; i++)
		{
			img = GetComponentByChild<Image>("clerk" + i);
			clerkList.Add(img);
			anim = new UGUIAminatiom(img);
			// The first clerk uses the clerk1 animation data; the second and third share clerk2.
			if(i==1)
			{
				anim.SetAnimAtionData(AssetsManager.animDic["clerk1"]);
			}
			else
			{
				anim.SetAnimAtionData(AssetsManager.animDic["clerk2"]);
			}
			
			animaList.Add(anim);
		}
	}

	public override void ShowUI()
	{
		base.ShowUI();
		// Shows one image per attending clerk, in list order. Two attending clerks show clerk1 and
		// clerk2 and hide and stop clerk3; more than three still shows only the three images.
		int attendCount = BaseSingle< FairManager>.GetInstance().attendClerkList.Count;
		for (int i = 0; i < clerkList.Count; i++)
		{
			if(i< attendCount)
			{
				clerkList[i].gameObject.SetActive(true);
				animaList[i].Play(12,true,false);
			}
			else
			{
				clerkList[i].gameObject.SetActive(false);
				animaList[i].Stop();
			}
		}
		foreach (UGUIReelAmination item in reelList)
		{
			item.Play();
		}

	}

	public override void HideUI()
	{
		base.HideUI();
		foreach (UGUIAminatiom item in animaList)
		{
			item.Stop();
		}
		foreach (UGUIReelAmination item in reelList)
		{
			item.Stop();
		}
		// Hide listeners are told once and then removed, as ConversationUI does.
		if (onHideDispatcher != null)
		{
			onHideDispatcher.Dispatcher(null);
			onHideDispatcher.RemoveAllListener();
		}

	}
}
