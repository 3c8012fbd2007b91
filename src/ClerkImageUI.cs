/*
 * Shows a clerk figure in one of two layouts. The normal layout uses separate head and body
 * textures, and the special layout uses one texture. Each SetData overload sets isSP, loads
 * textures under Image/Clerk through the matching RenderAssets overload, and then calls InitAnima
 * to give the walking controller to the Animator that overload picked. RenderSkin swaps body
 * textures and spawns an outfit pendant under the normal layout, and RecoveryPendant destroys that
 * pendant.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClerkImageUI : BaseUI
{
    public static ClerkImageUI GetNewEntity()
    {
        return UITools.GetUIEntity<ClerkImageUI>("ClerkImageUI");
    }

    public Button btn;
    /// <summary>
    /// Root of the normal layout; it carries the head image and the Animator that the normal layout
    /// uses.
    /// </summary>
    private GameObject norAssets;
    public RawImage img_head;
    public RawImage img_body;

    private GameObject spAssets;
    public RawImage img_sp;

    /// <summary>
    /// Picked by RenderAssets from the active layout and null until a SetData call, so SetAnima and
    /// StopAnima need SetData first.
    /// </summary>
    private Animator animator;
    /// <summary>
    /// True while the single-texture layout is shown; RenderSkin leaves the body texture alone when
    /// it is set.
    /// </summary>
    private bool isSP;
    private GameObject pendant;

    public ClerkImageUI(GameObject _assets) : base(_assets)
    {
        
    }

    protected override void InitUI()
    {
        base.InitUI();
        btn = transfrom.GetComponent<Button>();
        norAssets = transfrom.Find("norAssets").gameObject;
        img_head = norAssets.GetComponent<RawImage>();
        // The body image is a child of the head image, not of the root.
        img_body = img_head.transform.GetComponentByChild<RawImage>("img_body");

        spAssets = transfrom.Find("spAssets").gameObject;
        img_sp = spAssets.transform.GetComponentByChild<RawImage>("img_sp");
    }

    public override void HideUI()
    {
        base.HideUI();
    }

    public void SetData(ClerkData cDA)
    {
        isSP = cDA.IsSPClerk;
        RenderAssets(cDA);
        InitAnima();
    }

    public void SetData(ClerkSPInfoVO cVO)
    {
        isSP = true;
        RenderAssets(cVO);
        InitAnima();
    }

    public void SetData(FairClerkVO fcVO)
    {
        isSP = false;
        RenderAssets(fcVO);
        InitAnima();
    }

    private void RenderAssets(ClerkData cDA)
    {
        if (isSP)
        {
            spAssets.SetActive(true);
            norAssets.SetActive(false);
            // Special textures come from the SP subfolder and use only bodyAssets; headAssets is
            // not read in this branch.
            img_sp.texture = Resources.Load<Texture>("Image/Clerk/SP/" + cDA.bodyAssets);
            img_sp.SetNativeSize();
            animator = img_sp.GetComponent<Animator>();
        }
        else
        {
            spAssets.SetActive(false);
            norAssets.SetActive(true);
            img_head.texture = Resources.Load<Texture>("Image/Clerk/" + cDA.headAssets);
            img_head.SetNativeSize();
            img_body.texture = Resources.Load<Texture>("Image/Clerk/" + cDA.bodyAssets);
            img_body.SetNativeSize();
            animator = norAssets.GetComponent<Animator>();
        }
    }

    private void RenderAssets(ClerkSPInfoVO cVO)
    {
        spAssets.SetActive(true);
        norAssets.SetActive(false);
        img_sp.texture = Resources.Load<Texture>("Image/Clerk/SP/" + cVO.asset);
        img_sp.SetNativeSize();
        animator = img_sp.GetComponent<Animator>();
    }

    private void RenderAssets(FairClerkVO fcVO)
    {
        spAssets.SetActive(false);
        norAssets.SetActive(true);
        // Fair clerks share one image key, and the "fh" and "fb" prefixes choose head and body,
        // e.g. image "3" loads Image/Clerk/fh3 and Image/Clerk/fb3.
        img_head.texture = Resources.Load<Texture>("Image/Clerk/fh" + fcVO.image);
        img_head.SetNativeSize();
        img_body.texture = Resources.Load<Texture>("Image/Clerk/fb" + fcVO.image);
        img_body.SetNativeSize();
        animator = norAssets.GetComponent<Animator>();
    }

    /// <summary>
    /// Mode -1 restores the clerk's own body texture. Other modes up to 2 load a shared body
    /// texture, and higher modes keep the clerk's own body. Every mode except -1 spawns the pendant
    /// prefab UI/PD/Pd plus the mode. Under the special layout the only change is removal of the
    /// old pendant.
    /// </summary>
    public void RenderSkin(ClerkData cDA, int mode) {
        //换装默认重置挂件
        RecoveryPendant();
        //精细的clerkData是预制体的副本，无需变更图片，只需删除挂件即可
        if (!isSP) {
            if(mode ==-1)
                img_body.texture = Resources.Load<Texture>("Image/Clerk/" + cDA.bodyAssets);
            else {
                if(mode <=2){
                    // A body key containing "m" picks the msb set, otherwise wsb; e.g. mode 2 with
                    // such a key loads Image/Clerk/msb2.
                    if(cDA.bodyAssets.Contains("m"))
                        img_body.texture = Resources.Load<Texture>("Image/Clerk/msb"+mode);
                    else
                        img_body.texture = Resources.Load<Texture>("Image/Clerk/wsb"+mode);

                }else {
                    img_body.texture = Resources.Load<Texture>("Image/Clerk/" + cDA.bodyAssets);
                }
                // Parented under norAssets and kept in the field, so the next RenderSkin or
                // RecoveryPendant destroys it.
                pendant = MonoBehaviour.Instantiate(Resources.Load<GameObject>("UI/PD/Pd"+mode), norAssets.transform);
            }
        }
        // Runs in both layouts, including the special one where the body texture is unchanged.
        img_body.SetNativeSize();
    }

    public void InitAnima()
    {
        SetAnima(Resources.Load<RuntimeAnimatorController>("Anima/ani_clerkWalking"));
        InitImageColor();
    }

    public void SetAnima(RuntimeAnimatorController ctr)
    {
        // Setting speed back to 1 resumes an animator frozen by StopAnima.
        animator.runtimeAnimatorController = ctr;
        animator.speed = 1f;
    }

    public void StopAnima()
    {
        animator.speed = 0f;
    }

    public void InitImageColor()
    {
        img_sp.color = img_head.color = Color.white;
        // Clearing the materials undoes the gray material that SetGrayMat applies.
        img_body.material = img_head.material = img_sp.material = null;
    }
    public void SetGrayMat()
    {
        img_body.material = img_head.material = img_sp.material = AssetsManager.DefaultGray;
    }
    /// <summary>
    /// 回收挂件
    /// </summary>
    public void RecoveryPendant() {
        // The null check allows calls when no pendant exists, and clearing the field prevents a
        // second Destroy on the same object.
        if(pendant!=null) {
            UnityEngine.Object.Destroy(pendant);
            pendant = null;
        }
    }
}
