// Stand-in for LoopScrollRect's vertical scroll view: a cell from the prefab named by prefabName for each row (nothing is drawn, so every row is visible), filled by the update-cell event.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class LoopVerticalScrollRect : ScrollRect
    {
        public string prefabName;
        public int totalCount;

        private Action<GameObject, int> m_updateCell;
        private readonly List<GameObject> m_cells = new List<GameObject>();
        private int m_offset;

        public void SetUpdateCellEvent(Action<GameObject, int> updateCell)
        {
            m_updateCell = updateCell;
        }

        public void RefillCells(int offset = 0)
        {
            foreach (var cell in m_cells)
            {
                Destroy(cell);
            }
            m_cells.Clear();
            m_offset = offset;
            RefreshCells();
        }

        public void RefreshCells()
        {
            int count = Math.Max(0, totalCount - m_offset);
            while (m_cells.Count > count)
            {
                Destroy(m_cells[m_cells.Count - 1]);
                m_cells.RemoveAt(m_cells.Count - 1);
            }
            while (m_cells.Count < count)
            {
                var cell = Instantiate(Resources.Load<GameObject>(prefabName), content != null ? content : transform);
                cell.name = prefabName + " " + m_cells.Count;
                m_cells.Add(cell);
            }
            for (int i = 0; i < count; ++i)
            {
                m_updateCell(m_cells[i], m_offset + i);
            }
        }
    }
}
