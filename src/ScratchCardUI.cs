/*
 * Shows a product card on the tips layer under a white 444×178 mask, slides it down into place,
 * then lets the player erase the mask with a brush shape while holding the mouse button. A
 * GameRunner calls OnRunnerHandle, which runs whichever step fun holds: MoveFun for the slide,
 * then ScratchFun, then null, which stops the runner. Scratched pixels inside a central region are
 * counted in maskDic. Once more than 10900 have been recorded, OnComplete is dispatched. The mask
 * sprite, its texture and maskDic are built once and reset by InitInfo for each card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScratchCardUI : BaseCustomUI
{
    public const string UIName = "ScratchCardUI";
    private static ScratchCardUI Instance;
    private RectTransform Stamp;
    private RectTransform item;
    private Image img_icon;
    private Text txt_name;
    private Image mask;
    private Text txt_tip;
    private float tarPosY;
    private Sprite maskSP;
    /// <summary>
    /// Brush pixel offsets from the brush centre, taken from every pixel of Image/scratch whose
    /// alpha is above 0.5.
    /// </summary>
    private List<Vector2> scratchList;
    /// <summary>
    /// Set of scratched centre-region cells keyed as "x_y". Using string keys means a cell
    /// scratched repeatedly counts once.
    /// </summary>
    private Dictionary<string, int> maskDic;

    private GameRunner runner;
    /// <summary>
    /// Current per-tick step. Replacing it switches phase, and null makes the next tick stop the
    /// runner.
    /// </summary>
    private Action fun;
    private float startTime;
    /// <summary>
    /// Factor that converts screen pixels to canvas reference units, chosen in InitInfo.
    /// </summary>
    private float pointerRti;

    private static EventDispatcher<EventData> onCompleteDispatcher;

    public ScratchCardUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        Stamp = GetComponentByChild<RectTransform>("Stamp");
        txt_tip = Stamp.Find("txt_tip").GetComponent<Text>();
        item = Stamp.GetComponentByChild<RectTransform>("item");
        txt_name = item.GetComponentByChild<Text>("txt_name");
        img_icon = item.GetComponentByChild<Image>("img_icon");
        mask = Stamp.GetComponentByChild<Image>("mask");
        // Mask texture painted fully white and wrapped in a sprite pivoted at its centre.
        Texture2D maskTex = new Texture2D(444, 178);
        maskTex.wrapMode = TextureWrapMode.Clamp;
        for(int i = 0; i < 444; i++)
        {
            for (int j = 0; j < 178; j++)
            {
                maskTex.SetPixel(i,j, Color.white);
            }
        }
        maskTex.Apply();
        maskSP = Sprite.Create(maskTex, new Rect(0f, 0f, 444f, 178f), Vector2.one * 0.5f);

        mask.sprite = maskSP;

        scratchList = new List<Vector2>();
        Texture2D scTex = Resources.Load<Texture2D>("Image/scratch");
        // Offsets are relative to the integer half size. For a 32×32 brush, pixel (0, 0) becomes
        // (-16, -16).
        int wx = (int)(scTex.width * 0.5f);
        int hy = (int)(scTex.height * 0.5f);
        for(int i = 0; i < scTex.width; i++)
        {
            for (int j = 0; j < scTex.height; j++)
            {
                if(scTex.GetPixel(i, j).a > 0.5f)
                {
                    scratchList.Add(new Vector2(i - wx,j - hy));
                }
            }
        }

        maskDic = new Dictionary<string, int>();

        runner = new GameRunner(OnRunnerHandle);

        Instance = this;
    }

    protected override void RenderUIText()
    {
        txt_tip.text = configMgr.gameTextDic["29_8"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
    }

    /// <summary>
    /// Called on each runner tick. Runs the active step, or stops the runner once fun is null.
    /// </summary>
    private void OnRunnerHandle(float t)
    {
        if(fun != null)
        {
            fun();
        }
        else
        {
            runner.Stop();
        }
    }

    public static void ShowScratchCardUI(StoreProductData spDA)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.TipsLayer);
        // Runs after ShowUI, so the card and mask are reset on the panel being displayed.
        Instance.InitInfo(spDA);
    }

    public void InitInfo(StoreProductData spDA)
    {
        img_icon.sprite = Resources.Load<Sprite>(spDA.ProductIconUrl);
        img_icon.SetNativeSize();
        txt_name.text = spDA.ProductName;

        Stamp.anchoredPosition = new Vector2(0f, 150f);
        startTime = Time.unscaledTime;
        InitMaskSP();
        Vector2 scSize = BaseSingle<UIManager>.GetInstance().canvasScaler.referenceResolution;
        float transRti;
        // Pad screens scale by height and others by width. With a reference width of 1080 on a
        // 2160-pixel-wide screen, transRti is 0.5.
        if (UITools.IsPadScreen)
        {
            transRti = scSize.y / Screen.height;
        }
        else
        {
            transRti = scSize.x / Screen.width;
        }
        // Target is half the screen height below centre in canvas units. A 1080-pixel-high screen
        // with transRti 0.5 gives -270.
        tarPosY = -(Screen.height * 0.5f * transRti);
        pointerRti = transRti;
        fun = MoveFun;
        runner.Start();
    }

    private void InitMaskSP()
    {
        // Repaints the same texture white and clears the scratch record, so a card shown again
        // starts fully covered.
        Texture2D maskTex = maskSP.texture;
        for (int i = 0; i < 444; i++)
        {
            for (int j = 0; j < 178; j++)
            {
                maskTex.SetPixel(i, j, Color.white);
            }
        }
        maskTex.Apply();
        maskDic.Clear();
    }

    private void MoveFun()
    {
        Vector2 anchoredPosition = Stamp.anchoredPosition;
        // The clamped lerp lands exactly on tarPosY after 0.25 s, which makes the equality test
        // switch to scratching.
        anchoredPosition.y = Mathf.Lerp(150f, tarPosY, (Time.unscaledTime - startTime) / 0.25f);

        Stamp.anchoredPosition = anchoredPosition;
        if(anchoredPosition.y == tarPosY)
        {
            fun = ScratchFun;
        }
    }

    private void ScratchFun()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 mousePPS = Input.mousePosition;
            // Converts the mouse position to canvas units with the origin at screen centre,
            // matching the coordinates of the rectangle below.
            float _mouX = mousePPS.x * pointerRti;
            float _mouY = mousePPS.y * pointerRti;
            _mouX -= Screen.width * 0.5f * pointerRti;
            _mouY -= Screen.height * 0.5f * pointerRti;
            // Scratching is accepted only inside this 644×378 area centred on the screen.
            Rect rect = new Rect(-322f, -189f, 644f, 378f);

            if (rect.Contains(new Vector2(_mouX, _mouY)))
            {
                // Adding half the mask size moves the centre-origin point to texture pixel
                // coordinates, which start at the bottom-left.
                _mouX += 222f;
                _mouY += 89f;
                Texture2D maskTex = maskSP.texture;
                foreach(Vector2 pos in scratchList)
                {
                    int tX = (int)(_mouX + pos.x);
                    int tY = (int)(_mouY + pos.y);
                    maskTex.SetPixel(tX, tY, Color.clear);
                    tX -= 222;
                    tY -= 89;
                    // Only cells with |x| < 70 and |y| < 40 count. That region is 139 × 79 = 10981
                    // cells around the mask centre.
                    if(Mathf.Abs(tX) < 70 && Mathf.Abs(tY) < 40)
                    {
                        maskDic[tX + "_" + tY] = 1;
                    }
                }

                maskTex.Apply();
            }

            // More than 10900 of the 10981 counted cells must be scratched. The check runs on
            // every tick while the button is held, even outside the rectangle.
            if(maskDic.Count > 10900)
            {
                if (onCompleteDispatcher != null)
                {
                    onCompleteDispatcher.Dispatcher();
                }
                // Clearing fun makes the next runner tick stop the runner, so completion is
                // dispatched once per card.
                fun = null;
            }
        }
    }

    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }
}
