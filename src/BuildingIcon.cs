/*
 * Turns mouse clicks on the sign's collider into an onClick dispatch with null data. The
 * dispatcher is created on first access and cleaned up when the object is destroyed.
 */
using UnityEngine;

/// <summary>
/// 城市建筑标识类（负责监听点击事件）
/// </summary>
public class BuildingIcon : MonoBehaviour
{
  private EventDispatcher<EventData> onClickDispatcher;

  public EventDispatcher<EventData> onClick
  {
    get
    {
      if (this.onClickDispatcher == null)
        this.onClickDispatcher = new EventDispatcher<EventData>();
      return this.onClickDispatcher;
    }
  }

  private void OnMouseDown()
  {
    // Clicks that happen before anything reads onClick are dropped, since no dispatcher exists
    // yet.
    if (this.onClickDispatcher == null)
      return;
    this.onClickDispatcher.Dispatcher((EventData) null);
  }

  private void OnDestroy()
  {
    if (this.onClickDispatcher == null)
      return;
    this.onClickDispatcher.CleanUp();
    this.onClickDispatcher = (EventDispatcher<EventData>) null;
  }
}
