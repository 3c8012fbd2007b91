/*
 * Base for illustration list entries; each subclass renders one BaseVO subtype in SetData.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class GameIllustrationsListItemUI : BaseCustomUI
{
    public GameIllustrationsListItemUI(GameObject _assets):base(_assets)
    {
    }
    public abstract void SetData(BaseVO vo);
}
