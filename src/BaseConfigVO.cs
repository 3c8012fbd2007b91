/*
 * Base for config rows whose text fields can be re-read later.
 */
using UnityEngine;

public class BaseConfigVO : BaseVO
{
    public virtual void ResfrshConfigText(LitJson.JsonData jsonData)
    { }
}
