/*
 * Horizontal axis of the reusable scroll view. The base class drives cell reuse, and this class
 * supplies x-axis reads and writes of the content rect, the view width and cell positions. The
 * constructor hands the scroll rect, data count, prefab, index-changed callback and cell interval
 * to the base class, setting the interval last.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorizontalReuseScrollView : AbstractReuseScrollViewHelper
{
    public HorizontalReuseScrollView(int dataCount, ScrollRect scrollView, GameObject cellPrefab,
                                      int cellInterval, System.Action<int, GameObject> OnCellIndexChanged)
    {
        SetScrollRect(scrollView);
        SetMaxDataCount(dataCount);
        SetCellPrefab(cellPrefab);
        SetCellIndexChangedEvent(OnCellIndexChanged);
        SetProperties(cellInterval);
    }

    protected override void SetContentSize(float size)
    {
        var newSizeDelta = ContentRect.sizeDelta;

        newSizeDelta.x = size;       

        // A new width of zero or less is applied only if it is still at least m_baseContentSize.
        // Otherwise the content keeps its width.
        if (newSizeDelta.x >= m_baseContentSize || size > 0)
        {
            ContentRect.sizeDelta = newSizeDelta;
        }
    }

    protected override void SetContentPos(float pos)
    {
        var newPos = ContentRect.localPosition;

        newPos.x = pos;

        ContentRect.localPosition = newPos;
    }

    protected override void SetCellPos(Transform cellTransform, float cellPos)
    {
        cellTransform.localPosition = Vector3.right * cellPos;
    }

    protected override float GetContentSize()
    {
        return ContentRect.sizeDelta.x;
    }

    protected override float GetContentPos()
    {
        return ContentRect.localPosition.x;
    }

    protected override float GetViewSize()
    {
        return ScrollViewRect.sizeDelta.x;
    }

    protected override int GetDirectionValue()
    {
        // Horizontal content moves in the positive x direction, so the sign is 1.
        return 1;
    }

    protected override Vector3 GetFirstPosition()
    {
        // Returns the slot one interval left of the first cell, used when a cell is moved to the
        // front. It needs at least one cell.
        Vector3 newVector = m_cellObjects[0].transform.localPosition;

        newVector.x -= m_cellInterval;

        return newVector;
    }

    protected override Vector3 GetLastPosition()
    {
        Vector3 newVector = m_cellObjects[m_cellObjects.Count - 1].transform.localPosition;

        newVector.x += m_cellInterval;

        return newVector;
    }
}
