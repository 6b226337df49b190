/*
 * Tracks paging for a record list. Callers set DataTotalCount, PageIndex and PageSize, and the
 * read-only properties derive the page count, the position of the page's first record and whether
 * the first and last buttons apply. Nothing derived is stored, so each value is recomputed from
 * those three on every read.
 */
using System;
using System.Collections.Generic;

namespace Garretor.Dispenser.Entities.Pages
{
    public class PageModel
    {
        /// <summary>
        /// 記錄總數
        /// </summary>
        public long DataTotalCount { get; set; } = 0;

        /// <summary>
        /// 當前頁碼
        /// </summary>
        public int PageIndex { get; set; } = 1;

        /// <summary>
        /// 頁總數
        /// </summary>
        public int PageCount
        {
            get
            {
                try
                {
                    // Ceiling division: 45 records at 20 per page leave remainder 5, so 2 + 1 = 3
                    // pages, while 40 records give exactly 2.
                    if (DataTotalCount % PageSize > 0)
                    {
                        return Convert.ToInt32(DataTotalCount / PageSize) + 1;
                    }
                    else
                    {
                        return Convert.ToInt32(DataTotalCount / PageSize);
                    }
                }
                catch (Exception)
                {
                    // Reached when PageSize is 0, which makes the division throw, or when the
                    // quotient does not fit in an int.
                    return 0;
                }
            }
        }

        /// <summary>
        /// 當前顯示記錄的初始位
        /// </summary>
        public int PreviousCount
        {
            get
            {
                try
                {
                    // One-based: page 3 at 20 per page starts at record 41.
                    return ((PageIndex - 1) * PageSize) + 1;
                }
                catch (Exception)
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// 第一頁按鈕是否啟用
        /// </summary>
        public bool FirstEnabled
        {
            get
            {
                if (PageIndex == 1)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// 最後一頁按鈕是否啟用
        /// </summary>
        public bool LastEnabled
        {
            get
            {
                // Disabled once the current page reaches the end: on page 3 of 45 records, 3 × 20
                // = 60 ≥ 45.
                if (PageIndex * PageSize >= DataTotalCount)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// 每頁筆數
        /// </summary>
        public int PageSize { get; set; } = 20;

        /// <summary>
        /// 每頁筆數【選擇】
        /// </summary>
        public List<int> PageSizeList { get; set; } = new List<int>();
    }
}
