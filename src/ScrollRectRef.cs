/*
 * ScrollRect of the paged lists. Pulling the list down past its top by more than pullDistance and
 * letting go asks for a refresh (UpUpdateEvent); pulling it up past its bottom and letting go asks
 * for the next page (DownUpdateEvent). Once pulled that far, ShowMoreObjEvent shows the top
 * (type 1) or bottom (type 2) "release" hint, and on release hides it as the loading starts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectRef : ScrollRect
{
    public delegate void ShowMoreCallBackEvent(int type, bool flag, string str);
    public delegate void UpdateCallBackEvent();

    public ShowMoreCallBackEvent ShowMoreObjEvent;
    public UpdateCallBackEvent UpUpdateEvent;
    public UpdateCallBackEvent DownUpdateEvent;

    public float pullDistance = 100f;

    // 0 not pulled far enough, 1 pulled down past the top, 2 pulled up past the bottom.
    int pullType;

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (pullType != 0)
        {
            return;
        }
        // The content sits at y 0 when its top shows and at bottomY when its bottom shows.
        float y = content.anchoredPosition.y;
        RectTransform view = viewport != null ? viewport : (RectTransform)transform;
        float bottomY = Mathf.Max(0, content.rect.height - view.rect.height);
        if (y < -pullDistance)
        {
            pullType = 1;
        }
        else if (y > bottomY + pullDistance)
        {
            pullType = 2;
        }
        else
        {
            return;
        }
        if (ShowMoreObjEvent != null)
        {
            ShowMoreObjEvent(pullType, true, pullType == 1 ? "释放刷新" : "释放加载更多");
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        int type = pullType;
        pullType = 0;
        if (type == 0)
        {
            return;
        }
        if (ShowMoreObjEvent != null)
        {
            ShowMoreObjEvent(type, false, string.Empty);
        }
        UpdateCallBackEvent update = type == 1 ? UpUpdateEvent : DownUpdateEvent;
        if (update != null)
        {
            update();
        }
    }
}
