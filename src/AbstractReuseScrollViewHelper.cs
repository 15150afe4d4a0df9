/*
 * Recycles a small pool of cell objects inside a ScrollRect so that a long data list is shown with
 * only about a view's worth of instances. Subclasses supply the axis-specific geometry through the
 * abstract getters and setters, and the sign from GetDirectionValue decides which way cells are
 * laid out. Setup calls SetScrollRect, SetCellPrefab and SetMaxDataCount, and optionally
 * SetCellIndexChangedEvent or SetCellParent, before SetProperties, because SetProperties builds
 * the pool from the scroll view and the data count. After that, each scroll event moves at most
 * one cell from one end of the pool to the other. It then grows or shrinks the content by one
 * interval and reports the cell's new data index through CellIndexChanged. Each cell's GameObject
 * name holds its data index as text, and m_lastIndex is read back from the last cell's name.
 */
using PelbeLor.Library;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class AbstractReuseScrollViewHelper
{
    /// <summary>
    /// Receives a data index and the cell now showing it, so the caller can fill the cell;
    /// SendCellIndexChangedEvent never passes a negative index.
    /// </summary>
    public Action<int, GameObject> CellIndexChanged;

    GameObject m_cellPrefab;
    ScrollRect m_scrollView;
    Transform m_parent;

    /// <summary>
    /// Data index shown by the pool's last cell; the pool covers m_lastIndex - (Count - 1) through
    /// m_lastIndex, in list order.
    /// </summary>
    int m_lastIndex = 0;
    protected List<GameObject> m_cellObjects;

    /// <summary>
    /// Content length when the pool starts at index 0; updateBaseContentSize keeps it at least the
    /// view size.
    /// </summary>
    protected float m_baseContentSize;
    protected float m_cellInterval;
    int m_MaxDataCount = 0;

    /// <summary>
    /// Kept equal to m_MaxDataCount - 1, so it is -1 when there is no data.
    /// </summary>
    int m_LastDataIndex = 0;

    RectTransform m_scrollViewRect;

    protected RectTransform ScrollViewRect
    {
        get
        {
            if (null == m_scrollViewRect)
            {
                m_scrollViewRect = m_scrollView.GetComponent<RectTransform>();
            }
            return m_scrollViewRect;
        }
    }

    protected RectTransform ContentRect
    {
        get
        {
            return m_scrollView.content;
        }
    }

    #region abstract methods

    protected abstract float GetViewSize();
    protected abstract float GetContentSize();
    protected abstract float GetContentPos();
    protected abstract int GetDirectionValue();

    protected abstract void SetContentSize(float size);
    protected abstract void SetContentPos(float pos);
    protected abstract void SetCellPos(Transform cellTransform, float pos);

    protected abstract Vector3 GetFirstPosition();
    protected abstract Vector3 GetLastPosition();

    #endregion

    #region public methods

    public int GetCurrentMaxData()
    {
        return m_MaxDataCount;
    }

    #endregion

    #region protected methods

    protected void SetMaxDataCount(int dataCount)
    {
        // MoveAt and Refresh compare against this rather than m_MaxDataCount.
        m_LastDataIndex = dataCount - 1;
        m_MaxDataCount = dataCount;
    }

    protected void SetScrollRect(ScrollRect scrollView)
    {
        m_scrollView = scrollView;
        m_scrollView.onValueChanged.AddListener(onValueChanged);
    }

    protected void SetCellPrefab(GameObject cellPrefab)
    {
        m_cellPrefab = cellPrefab;
    }

    protected void SetCellIndexChangedEvent(Action<int, GameObject> cellIndexChanged)
    {
        CellIndexChanged = cellIndexChanged;
    }

    protected void SetProperties(int cellInterval)
    {
        // Distance between neighbouring cells along the scroll axis, used both for placement and
        // for each content-size step.
        m_cellInterval = cellInterval;

        m_cellObjects = new List<GameObject>();
        GenerateCellObjects();
        updateLastIndexValue();
        updateBaseContentSize();

        SetContentSize(m_baseContentSize);

        Refresh();
    }

    #endregion


    #region private methods

    int GenerateCellObjects()
    {
        // Pool size is the number of cells that fit in the view plus 4, but never more than the
        // data count; for example, view 800 and interval 100 give 12 cells, while only 5 data
        // items give 5.
        int count = Mathf.Clamp((int)(GetViewSize() / m_cellInterval) + 4, 0, m_MaxDataCount);
        int remainCount = count - m_cellObjects.Count;

        // When the target shrinks, surplus cells are destroyed from the end of the list.
        if (remainCount < 0)
        {
            remainCount = Mathf.Abs(remainCount);
            for (int i = 0; i < remainCount; i++)
            {
                if (m_cellObjects.Count > 0)
                {
                    GameObject.Destroy(m_cellObjects[m_cellObjects.Count - 1]);
                    m_cellObjects.RemoveAt(m_cellObjects.Count - 1);
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            Transform parent = null == m_parent ? m_scrollView.content.transform : m_parent;
            GameObject newObject;

            for (int i = 0; i < remainCount; i++)
            {
                newObject = InstantiationHelper.Instantiate(m_cellPrefab, parent, false);
                if (!newObject.activeSelf)
                {
                    newObject.SetActive(true);
                }

                // New cells follow the pool's last cell in the direction sign, one interval apart.
                SetCellPos(newObject.transform, GetDirectionValue() * (m_cellInterval * m_cellObjects.Count));
                m_cellObjects.Add(newObject);
                // The name records the cell's slot as an index so updateLastIndexValue can parse
                // it.
                m_cellObjects[m_cellObjects.Count - 1].name = (m_cellObjects.Count - 1).ToString();
            }
        }
        return m_cellObjects.Count;
    }

    void updateLastIndexValue()
    {
        // With an empty pool m_lastIndex keeps its old value; if the name does not parse, TryParse
        // sets it to 0.
        if(m_cellObjects.Count > 0)
            int.TryParse(m_cellObjects[m_cellObjects.Count - 1].name, out m_lastIndex);
    }

    void updateBaseContentSize()
    {
        // Because the value equals the clamp's upper bound, this works out to max(cells ×
        // interval, view size); for example, 3 × 100 against an 800 view gives 800.
        m_baseContentSize = Mathf.Clamp(m_cellObjects.Count * m_cellInterval, GetViewSize(), m_cellObjects.Count * m_cellInterval);
    }

    void onValueChanged(Vector2 vec2)
    {
        // Without cells there is nothing to recycle, and the index lookups below would fail.
        if (m_cellObjects.Count == 0)
            return;

        // Content size plus the direction-signed position is the content length still ahead of the
        // view's start; when it drops below the view size, the content end is visible and more
        // data remains after m_lastIndex.
        if (GetContentSize() + (GetDirectionValue() * GetContentPos()) < GetViewSize() && m_MaxDataCount > m_lastIndex + 1)
        {
            // The first cell jumps to the end, and the content grows one interval so the user can
            // keep scrolling.
            GameObject cellObject = ChangeFirstCellToLastCell();
            m_lastIndex += 1;
            cellObject.name = m_lastIndex.ToString();
            SetContentSize(GetContentSize() + m_cellInterval);
            SendCellIndexChangedEvent(m_lastIndex, cellObject);
        }
        else if (GetContentSize() > m_baseContentSize && (GetContentSize() + (GetDirectionValue() * GetContentPos()) > m_baseContentSize) && m_lastIndex - (m_cellObjects.Count) >= 0)
        {
            GameObject cellObject = ChangeLastCellToFirstCell();

            m_lastIndex -= 1;
            // The new first index after the shift; for example, Count 12 and m_lastIndex 20 become
            // 19, so the moved cell gets index 8.
            int index = m_lastIndex - (m_cellObjects.Count - 1);
            cellObject.name = index.ToString();
            SetContentSize(GetContentSize() - m_cellInterval);
            SendCellIndexChangedEvent(index, cellObject);
        }
    }

    GameObject ChangeLastCellToFirstCell()
    {
        GameObject lastCell = m_cellObjects[m_cellObjects.Count - 1];
        // Each subclass decides where the front and end slots are; only the list order and this
        // position change here.
        lastCell.transform.localPosition = GetFirstPosition();
        m_cellObjects.Remove(lastCell);
        m_cellObjects.Insert(0, lastCell);
        return lastCell;
    }

    GameObject ChangeFirstCellToLastCell()
    {
        GameObject firstCell = m_cellObjects[0];
        firstCell.transform.localPosition = GetLastPosition();
        m_cellObjects.Remove(firstCell);
        m_cellObjects.Add(firstCell);
        return firstCell;
    }

    void SendCellIndexChangedEvent(int index, GameObject cellObject)
    {
        // Negative indexes occur when the pool's computed first index falls below 0, as in Refresh
        // or Reset.
        if (index < 0)
            return;

        if (null != CellIndexChanged)
            CellIndexChanged(index, cellObject);
    }
    #endregion

    #region public methods

    //생성되는 auto cell들의 부모 지정. scrollview에서 content에 대한 설정이 다른 경우 필요함.
    public void SetCellParent(Transform parent)
    {
        m_parent = parent;
    }

    public void ChangeData(int dataCount)
    {
        // Data count changes, then Refresh resizes the pool and, if the data shrank, pulls the
        // window back.
        StopScrollView();
        SetMaxDataCount(dataCount);
        Refresh();
    }

    /// <summary>
    /// Lays the cells out again at their current indexes and resends each index, without touching
    /// content size or position.
    /// </summary>
    public void Reset()
	{
		StopScrollView();

		// Walks from the last index down through one pool's worth; the pool's first cell holds the
		// first index.
		int firstIndex = m_lastIndex - (m_cellObjects.Count - 1);
		for (int i = m_lastIndex; i >= firstIndex; i--)
		{
            // A cell's position is just its index times the interval, signed by direction.
            SetCellPos(m_cellObjects[i - firstIndex].transform, GetDirectionValue() * i * m_cellInterval);
			SendCellIndexChangedEvent(i, m_cellObjects[i - firstIndex]);
			m_cellObjects[i - firstIndex].name = i.ToString();
		}
		updateLastIndexValue();
	}
    //autocell들의 위치를 reset하고 scrollview또한 시작지점으로 위치시킴. 
    public void ResetPosition()
    {
        StopScrollView();
        // The pool is renumbered to 0..Count-1, matching the content reset below.
        for (int i = 0; i < m_cellObjects.Count; i++)
        {
            SetCellPos(m_cellObjects[i].transform, GetDirectionValue() * i * m_cellInterval);
            SendCellIndexChangedEvent(i, m_cellObjects[i]);
            m_cellObjects[i].name = i.ToString();
        }

        // Both normalized positions are zeroed, so the subclass does not need to say which axis it
        // uses.
        m_scrollView.horizontalNormalizedPosition = 0f;
        m_scrollView.verticalNormalizedPosition = 0f;
        SetContentSize(m_baseContentSize);
        SetContentPos(0);

        updateLastIndexValue();
    }

	public void Refresh()
    {
        StopScrollView();

        // The pool is regenerated first so the data-count clamp applies before the indexes are
        // checked.
        GenerateCellObjects();
        updateLastIndexValue();
        updateBaseContentSize();

        // Data shrank below the current window; for example, with 12 cells ending at 30 and data
        // now 20, MoveAt(8) places cells 8..19. With zero data, MoveAt returns at once.
        if (m_lastIndex > m_LastDataIndex)
        {
            MoveAt(m_MaxDataCount - m_cellObjects.Count);
        }
        else
        {
            int minIndex = (m_lastIndex - (m_cellObjects.Count - 1));

            for (int i = 0; i < m_cellObjects.Count; i++)
            {
                // Cells keep their positions and are only asked to redraw their current indexes.
                SendCellIndexChangedEvent(minIndex + i, m_cellObjects[i]);
            }
        }
    }

    public void MoveAt(int index)
    {
        // Out-of-range requests are ignored, including every request when there is no data.
        if (index > m_LastDataIndex || index < 0)
            return;

        StopScrollView();

        //m_lastIndex가 m_MaxDataCount를 초과할 경우가 있어 필요
        int lastIndex = Mathf.Clamp(index + (m_cellObjects.Count - 1), 0, m_LastDataIndex);

        for (int i = 0; i < m_cellObjects.Count; i++)
        {
            // Runs from lastIndex - (Count - 1) for the first cell up to lastIndex for the last.
            var cellIndex = lastIndex + (i - (m_cellObjects.Count - 1));
            SetCellPos(m_cellObjects[i].transform, GetDirectionValue() * (cellIndex * m_cellInterval));
            m_cellObjects[i].name = cellIndex.ToString();
            SendCellIndexChangedEvent(cellIndex, m_cellObjects[i]);
        }
        // Content is sized to end exactly after lastIndex, and the position, against the direction,
        // shows its last view-length.
        SetContentSize(((lastIndex + 1) * m_cellInterval));
        SetContentPos(-GetDirectionValue() * (GetContentSize() - m_baseContentSize));

        // Re-reads m_lastIndex from the last cell's name just set above.
        updateLastIndexValue();
    }

    public void StopScrollView()
    {
        // Every repositioning method calls this first, so leftover scroll velocity does not move
        // the content after the cells have been re-laid.
        m_scrollView.StopMovement();
    }
    #endregion
}
