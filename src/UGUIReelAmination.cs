/*
 * Scrolls copies of an image horizontally in an endless loop, like a ticker strip. The constructor
 * tiles clones of the image across the canvas reference width. Play picks a left or right step
 * from the sign of the speed, and a GameRunner calls that step each tick. Any copy that leaves one
 * edge is moved to the far side of the row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UGUIReelAmination{
	
	private bool isPlaying;

	private bool unscaledTime;

	private float moveSpeed;

	private int itemCount;

	private float itemWidth;

	private float uiWidth;

	/// <summary>
	/// Gap added between neighbouring copies.
	/// </summary>
	private float grap;

	private List<RectTransform> itemList;

	private GameRunner runner;
	
	
	
	public UGUIReelAmination(Image img, float _moveSpeed, float _grap, bool _unscaledTime = false){
		
		moveSpeed = _moveSpeed;
		
		unscaledTime = _unscaledTime;
		
		grap = _grap;
		
		itemList = new List<RectTransform>();
		
		uiWidth = BaseSingle<UIManager>.GetInstance().canvasScaler.referenceResolution.x;
		
		itemWidth = img.rectTransform.sizeDelta.x;
		
		float posX = -itemWidth;
		
		RectTransform rect = img.rectTransform;
		
		// Copies are placed at 0, itemWidth + grap, and so on, until one starts at or beyond
		// uiWidth. With width 720, item 300 and gap 20, this gives copies at 0, 320, 640 and 960.
		while(true){
			
			posX += itemWidth;
			
			rect = MonoBehaviour.Instantiate(rect.gameObject).transform as RectTransform;
			
			rect.SetParent(img.transform, false);
			
			rect.anchoredPosition = new Vector2(posX, 0);
			
			itemList.Add(rect);
			
			if(posX >= uiWidth){
				
				break;
			}
			
			posX += grap;
		}
		
		itemCount = itemList.Count;
		
		runner = new GameRunner(OnRunnerHandle);
		
		// Only the Image component is destroyed. The template stops drawing, but its GameObject
		// still holds the copies.
		MonoBehaviour.Destroy(img);
		
		isPlaying = false;
	}
	
	public float MoveSpeed{
		
		get{
			
			return moveSpeed;
		}
		
		set{
			
			moveSpeed = value;
			
			if(isPlaying){
				
				if(moveSpeed > 0){
					
					runnerFun = MoveRightFun;
				}
				else if(moveSpeed < 0){
					
					runnerFun = MoveLeftFun;
				}
				else{
					
					// Setting the speed to zero while playing stops the animation.
					Stop();
				}
			}
		}
	}
	
	public void Play(){
		
		if(isPlaying){
			
			return;
		}
		
		if(moveSpeed > 0){
			
			runnerFun = MoveRightFun;
		}
		else if(moveSpeed < 0){
			
			runnerFun = MoveLeftFun;
		}
		else{
			
			Stop();
			
			return;
		}
		
		isPlaying = true;
		
		runner.Start();
	}
	
	public void Stop(){
		
		isPlaying = false;
		
		runnerFun = null;
		
		runner.Stop();
	}

	private Action runnerFun;
	private void OnRunnerHandle(float t){
		
		runnerFun();
	}

	
	private void MoveLeftFun(){
		
		float deltaTime;
		
		if(unscaledTime){
			 
			deltaTime = Time.unscaledDeltaTime;
		} 
		else {
			
			deltaTime = Time.deltaTime;
		}
		
		// Walks from the end because a wrapped copy is moved to the end of the list. Entries past
		// i have already been handled this tick.
		for(int i = itemCount - 1; i >= 0; i--){
					
			RectTransform rect = itemList[i];
					
			Vector2 pos = rect.anchoredPosition;
					
			pos.x += moveSpeed * deltaTime;
				
			// A copy that is fully past the left edge is placed one gap after the rightmost copy.
			// This keeps itemList ordered left to right.
			if(pos.x <= -itemWidth){
				
				if(i == itemCount - 1){
					
					pos.x = itemWidth;
				}
				else{
					
					pos.x = itemList[itemCount - 1].anchoredPosition.x + itemWidth + grap;

					itemList.Remove(rect);

					itemList.Add(rect);
				}
			}
					
			rect.anchoredPosition = pos;
		}
	}
	
	private void MoveRightFun(){
		
		float deltaTime;
		
		if(unscaledTime){
			 
			deltaTime = Time.unscaledDeltaTime;
		} 
		else {
			
			deltaTime = Time.deltaTime;
		}
		
		for(int i = 0; i < itemCount; i++){
					
			RectTransform rect = itemList[i];
					
			Vector2 pos = rect.anchoredPosition;
					
			pos.x += moveSpeed * deltaTime;
				
			if(pos.x >= uiWidth){
				
				if(i == 0){
					
					pos.x = -itemWidth;
				}
				else{
					
					pos.x = itemList[0].anchoredPosition.x - itemWidth - grap;

					itemList.Remove(rect);

					itemList.Insert(0, rect);
				}
			}
					
			rect.anchoredPosition = pos;
		}
	}
}
