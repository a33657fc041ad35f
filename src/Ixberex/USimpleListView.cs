using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// Scroll list that makes only the cells in view. Cells are made from the item view, all of
    /// one size, laid out in a row or a column under content, and reused as the list scrolls: the
    /// cell renderer gets (cell, data index) for every index in view.
    /// </summary>
    public class USimpleListView : MonoBehaviour
    {
        public enum Layout
        {
            Horizontal,
            Vertical,
        }

        #region Serialized
        [SerializeField]
        protected Layout layout = Layout.Vertical;
        [SerializeField]
        protected Vector2 spacing;
        [SerializeField]
        protected ScrollRect m_ScrollRect;
        /// <summary>
        /// Parent of the cells; it moves as the list scrolls.
        /// </summary>
        [SerializeField]
        protected RectTransform content;
        /// <summary>
        /// The cell every entry is made from; its size is the size of every cell.
        /// </summary>
        [SerializeField]
        private GameObject m_ItemPrefab;
        #endregion

        #region Private Variable
        /// <summary>
        /// Size of the visible area, read from the scroll rect at Init.
        /// </summary>
        protected Vector2 scrollRectSize;
        protected int lstCount;

        private Action<Transform, int> m_CellRenderer;
        private List<RectTransform> m_CellList = new List<RectTransform>();
        private bool m_IsInit;
        #endregion

        #region Public
        /// <summary>
        /// Reads the view size and follows scrolling. SetDataCount calls it when it has not run.
        /// </summary>
        public virtual void Init()
        {
            m_IsInit = true;
            scrollRectSize = ((RectTransform)m_ScrollRect.transform).rect.size;
            m_ItemPrefab.SetActive(false);
            m_ScrollRect.onValueChanged.AddListener(OnScrollValueChanged);
        }

        public void SetCellRenderer(Action<Transform, int> render)
        {
            m_CellRenderer = render;
        }

        /// <summary>
        /// Sets the number of entries, sizes content to hold them and renders the cells in view.
        /// </summary>
        public void SetDataCount(int count)
        {
            if (!m_IsInit)
            {
                Init();
            }
            lstCount = count;
            content.sizeDelta = GetContentSize();
            RefreshCells();
        }

        public int GetDataCount()
        {
            return lstCount;
        }

        public virtual Vector2 GetContentSize()
        {
            Vector2 size = scrollRectSize;
            Vector2 itemSize = GetItemSize(0);
            switch (layout)
            {
                case Layout.Horizontal:
                    size.x = itemSize.x * lstCount + spacing.x * Mathf.Max(lstCount - 1, 0);
                    break;
                case Layout.Vertical:
                    size.y = itemSize.y * lstCount + spacing.y * Mathf.Max(lstCount - 1, 0);
                    break;
            }
            return size;
        }

        /// <summary>
        /// Cells needed to fill the view, plus one for a cell cut at the edge.
        /// </summary>
        public virtual int GetMaxShowItemNum()
        {
            Vector2 itemSize = GetItemSize(0);
            if (layout == Layout.Horizontal)
            {
                return Mathf.CeilToInt(scrollRectSize.x / (itemSize.x + spacing.x)) + 1;
            }
            return Mathf.CeilToInt(scrollRectSize.y / (itemSize.y + spacing.y)) + 1;
        }

        /// <summary>
        /// First data index in view, from how far content has scrolled.
        /// </summary>
        public virtual int GetStartIndex()
        {
            Vector2 itemSize = GetItemSize(0);
            int start;
            if (layout == Layout.Horizontal)
            {
                start = (int)(-content.anchoredPosition.x / (itemSize.x + spacing.x));
            }
            else
            {
                start = (int)(content.anchoredPosition.y / (itemSize.y + spacing.y));
            }
            return Mathf.Clamp(start, 0, Mathf.Max(lstCount - 1, 0));
        }

        /// <summary>
        /// Every cell has the item view's size.
        /// </summary>
        public Vector2 GetItemSize(int index)
        {
            return ((RectTransform)m_ItemPrefab.transform).rect.size;
        }

        /// <summary>
        /// Scrolls to a normalised position: 0 is the start of the list, 1 its end. The scroll
        /// rect's listeners hear the move, as they would a drag.
        /// </summary>
        public void MoveToTarget(float target)
        {
            Vector2 overflow = content.sizeDelta - scrollRectSize;
            Vector2 pos = content.anchoredPosition;
            Vector2 normalized;
            if (layout == Layout.Horizontal)
            {
                pos.x = -Mathf.Max(overflow.x, 0) * target;
                normalized = new Vector2(target, 0);
            }
            else
            {
                pos.y = Mathf.Max(overflow.y, 0) * target;
                normalized = new Vector2(0, 1 - target);
            }
            content.anchoredPosition = pos;
            m_ScrollRect.onValueChanged.Invoke(normalized);
        }
        #endregion

        #region Private
        private void OnScrollValueChanged(Vector2 pos)
        {
            RefreshCells();
        }

        private void RefreshCells()
        {
            int start = GetStartIndex();
            int end = Mathf.Min(start + GetMaxShowItemNum(), lstCount);
            int cellIndex = 0;
            for (int i = start; i < end; i++)
            {
                RectTransform cell = GetCell(cellIndex++);
                cell.anchoredPosition = GetItemPos(i);
                m_CellRenderer(cell, i);
            }
            for (; cellIndex < m_CellList.Count; cellIndex++)
            {
                m_CellList[cellIndex].gameObject.SetActive(false);
            }
        }

        private Vector2 GetItemPos(int index)
        {
            Vector2 itemSize = GetItemSize(index);
            if (layout == Layout.Horizontal)
            {
                return new Vector2(index * (itemSize.x + spacing.x), 0);
            }
            return new Vector2(0, -index * (itemSize.y + spacing.y));
        }

        private RectTransform GetCell(int cellIndex)
        {
            if (cellIndex < m_CellList.Count)
            {
                m_CellList[cellIndex].gameObject.SetActive(true);
                return m_CellList[cellIndex];
            }
            GameObject cellObj = Instantiate(m_ItemPrefab, content);
            cellObj.SetActive(true);
            RectTransform cell = (RectTransform)cellObj.transform;
            m_CellList.Add(cell);
            return cell;
        }
        #endregion
    }
}
