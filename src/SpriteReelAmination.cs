/*
 * Endless horizontal image scroller. The constructor clones the given sprite object side by side
 * as its children until the copies span twice the computed screen width, then removes the
 * original's renderer so only the copies draw. Play picks a left or right step from the sign of
 * moveSpeed and starts a GameRunner that calls it every tick. Each step moves every copy. A copy
 * that leaves the screen is placed after the last copy (moving left) or before the first (moving
 * right), and itemList is reordered so its ends stay the outermost copies. Changing MoveSpeed
 * while playing switches the step, or stops at zero.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图片滚轮动画
/// </summary>
public class SpriteReelAmination
{
    /// <summary>
    /// 是否在播放中
    /// </summary>
    private bool isPlaying;
    /// <summary>
    /// When set, the step uses unscaledDeltaTime, so scrolling continues while time scale is zero.
    /// </summary>
    private bool unscaledTime;
    /// <summary>
    /// 实体列表
    /// </summary>
    private List<Transform> itemList;
    /// <summary>
    /// 元素个数
    /// </summary>
    private int itemCount;
    /// <summary>
    /// 图片的宽度
    /// </summary>
    private float itemWidth;
    /// <summary>
    /// 屏幕的宽度（世界坐标的宽度）
    /// </summary>
    private float screenWidth;
    /// <summary>
    /// X轴偏量 图片本体偏移
    /// </summary>
    private float offseX;
    /// <summary>
    /// 间隙
    /// </summary>
    private float grap;
    private float moveSpeed;
    private GameRunner runner;
    /// <summary>
    /// The left or right step that the runner calls each tick. It is null while stopped.
    /// </summary>
    private System.Action runnerFun;


    /// <summary>
    /// 创建滚动图片属性
    /// 移动方式：向左移，待图片中间线越过左边界 则将图片继续向右移动
    /// 
    /// ------|       |--------
    ///       |       |
    ///       |-------|--------
    ///       |
    ///       | <---  
    ///       |              ------|       |--------
    ///       |                     |       |
    ///       |---------------------|-------|--------
    /// 
    /// </summary>
    /// <param name="assets">图片资源</param>
    /// <param name="_moveSpeed">移动速度</param>
    /// <param name="_grap">间隙</param>
    /// <param name="_unscaledTime">是否使用弱时间</param>
    public SpriteReelAmination(Transform assets, float _moveSpeed, float _grap, bool _unscaledTime = false)
    {
        moveSpeed = _moveSpeed;
        grap = _grap;
        unscaledTime = _unscaledTime;

        SpriteRenderer spriteRenderer = assets.GetComponent<SpriteRenderer>();

        // Aspect ratio times orthographicSize, which is half of the visible world width. Example:
        // 1920x1080 with size 5 gives about 8.89.
        screenWidth = Screen.width / (float)Screen.height * Camera.main.orthographicSize;

        itemList = new List<Transform>();

        // Multiplying by 0.01 converts sprite pixels to world units at 100 pixels per unit.
        itemWidth = spriteRenderer.sprite.rect.width * 0.01f;
        offseX = spriteRenderer.sprite.pivot.x * 0.01f;

        //左侧间距计数器，偏移量位置开始
        float widthCounter = -itemWidth;

        Transform item = assets;
        while (true)
        {
            widthCounter += itemWidth;
            // Each copy is cloned from the previous one, the first from assets, before the
            // original's renderer is removed, so every copy keeps a renderer.
            item = GameObject.Instantiate(item.gameObject).transform;
            item.SetParent(assets);
            // Copies sit at 0, w+g, 2(w+g) and so on. Example: w 4, g 1 and screenWidth 8.89 give
            // copies at 0, 5, 10, 15 and 20. The loop stops at 20 because 20 >= 17.78, giving 5
            // copies.
            item.localPosition = new Vector2(widthCounter, 0);
            itemList.Add(item);

            //因为第一个图加上offseX偏移量，所以第一个生成屏幕宽度*2即可，完全显示两个屏幕
            if (widthCounter >= screenWidth * 2)
                break;
            else
                widthCounter += grap;
        }
        itemCount = itemList.Count;

        // Created but not started. Play starts it.
        runner = new GameRunner(OnRunnerHandle, 0, 0);

        //移除掉本体图片
        GameObject.Destroy(spriteRenderer);

        isPlaying = false;
    }

    /// <summary>
    /// 播放
    /// </summary>
    public void Play()
    {
        if (isPlaying)
            return;

        if (moveSpeed > 0)
        {
            runnerFun = MoveRightFun;
        }
        else if (moveSpeed < 0)
        {
            runnerFun = MoveLeftFun;
        }
        else
        {
            // At zero speed, Play leaves the scroller stopped.
            Stop();
            return;
        }

        isPlaying = true;
        runner.Start();
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        isPlaying = false;
        runnerFun = null;
        runner.Stop();
    }

    private void OnRunnerHandle(float t)
    {
        // The runner only runs between Play and Stop, and runnerFun is set for that whole span.
        runnerFun();
    }

    #region 移动

    /// <summary>
    /// 向左移
    /// </summary>
    private void MoveLeftFun()
    {
        float dTime;
        if (unscaledTime)
            dTime = Time.unscaledDeltaTime;
        else
            dTime = Time.deltaTime;

        Vector3 vPos;
        Transform item;
        // moveSpeed is negative here, so the offset moves copies left.
        float moveOffset = moveSpeed * dTime;
        //元素从后往前计算，自带层层覆盖（k层先于k+1层，越到屏幕左边后，越先渲染）
        for (int i = itemCount - 1; i >= 0; i--)
        {
            item = itemList[i];
            vPos = item.position;
            vPos.x += moveOffset;
            // A copy is recycled once its world x passes -(itemWidth + screenWidth - offseX). It
            // is placed itemWidth + grap to the right of the current last copy.
            if (vPos.x <= -(itemWidth + screenWidth - offseX))
            {
                // When the recycled copy is already last in the list, it jumps to x = itemWidth
                // and the order stays the same.
                if (i == itemCount - 1)
                    vPos.x = itemWidth;
                else
                {
                    vPos.x = itemList[itemCount - 1].position.x + itemWidth + grap;
                    //将此实体放到列表尾部
                    itemList.Remove(item);
                    // Moving an item from index i to the end leaves indices below i unchanged,
                    // which is why this loop runs backwards.
                    itemList.Add(item);
                }
            }
            item.position = vPos;
        }
    }
    /// <summary>
    /// 向右移
    /// </summary>
    private void MoveRightFun()
    {
        float dTime;
        if (unscaledTime)
            dTime = Time.unscaledDeltaTime;
        else
            dTime = Time.deltaTime;

        Vector2 vPos;
        Transform item;
        // Moving index i to the front shifts only indices up to i, so index i+1 is still the next
        // unvisited copy.
        for (int i = 0; i < itemCount; i++)
        {
            item = itemList[i];
            vPos = item.position;
            vPos.x += moveSpeed * dTime;
            // Moving right, a copy is recycled once its x reaches screenWidth. It is placed
            // itemWidth + grap to the left of the current first copy.
            if (vPos.x >= screenWidth)
            {
                if (i == 0)
                    vPos.x = -itemWidth;
                else
                {
                    vPos.x = itemList[0].position.x - itemWidth - grap;
                    //将此实体放到列表头部
                    itemList.Remove(item);
                    itemList.Insert(0, item);
                }
            }
            item.position = vPos;
        }
    }

    #endregion

    /// <summary>
    /// 速度属性
    /// </summary>
    public float MoveSpeed
    {
        get
        {
            return moveSpeed;
        }
        set
        {
            // When not playing, the setter only stores the value, and Play picks the direction
            // later.
            moveSpeed = value;
            if (isPlaying)
            {
                if (moveSpeed > 0)
                {
                    runnerFun = MoveRightFun;
                }
                else if (moveSpeed < 0)
                {
                    runnerFun = MoveLeftFun;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}
