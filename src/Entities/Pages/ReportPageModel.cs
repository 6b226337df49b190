/*
 * Pages a time range by hours instead of by records. The span from StartDate plus StartTime to
 * EndDate plus EndTime is counted in hours, each page covers PageSize hours, and StartDateTime and
 * EndDateTime give the window for the current PageIndex. All values are recomputed on every read
 * from the stored dates, times, PageIndex and PageSize, so EndDateTime calls PageCount, which
 * calls DataTotalCount each time.
 */
using System;
using System.Collections.Generic;

namespace Garretor.Dispenser.Entities.Pages
{
    public class ReportPageModel
    {
        /// <summary>
        /// 開始日期
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// 結束日期
        /// </summary>
        public DateTime EndDate { get; set; } 

        /// <summary>
        /// 一日上下班時間-開始
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 一日上下班時間-結束
        /// </summary>
        public DateTime EndTime { get; set; } 

        /// <summary>
        /// 檢索開始日期
        /// </summary>
        public DateTime StartDateTime { 
            get
            {
                // Joins the date part of StartDate with the time-of-day part of StartTime into one
                // value; the other parts of each are ignored.
                DateTime dateTime = DateTime.Parse(string.Format("{0:yyyy-MM-dd} {1:HH:mm:ss}", StartDate, StartTime));
                if (PageIndex > 1)
                {
                    // Later pages begin PageSize hours per earlier page after the range start,
                    // then are cut back to the whole hour: start 08:15 with size 4 gives 12:15 for
                    // page 2, and then 12:00.
                    DateTime date = dateTime.AddHours((PageIndex - 1) * PageSize);
                    return DateTime.Parse(string.Format("{0:yyyy-MM-dd HH}:00:00", date));
                }
                return dateTime;
            } 
        }

        /// <summary>
        /// 檢索結束日期
        /// </summary>
        public DateTime EndDateTime
        {    
            get
            {
                DateTime dateTime = DateTime.Parse(string.Format("{0:yyyy-MM-dd} {1:HH:mm:ss}", EndDate, EndTime));
                // Only the last page ends at the real range end, and every other page ends
                // PageSize hours after its own start, cut to the hour. With 08:00 to 17:30 and
                // size 4, page 1 is 08:00–12:00, page 2 is 12:00–16:00 and page 3 is 16:00–17:30.
                if (PageIndex == PageCount)
                {
                    return dateTime; 
                }
                return DateTime.Parse(string.Format("{0:yyyy-MM-dd HH}:00:00", StartDateTime.AddHours(PageSize)));
            } 
        }

        /// <summary>
        /// 記錄總數
        /// </summary>
        public int DataTotalCount
        {
            get
            {
                // 計算開始日期與結束日期
                DateTime startDateTime = DateTime.Parse(string.Format("{0:yyyy-MM-dd} {1:HH:mm:ss}", StartDate, StartTime));
                DateTime endDateTime = DateTime.Parse(string.Format("{0:yyyy-MM-dd} {1:HH:mm:ss}", EndDate, EndTime));

                // 計算兩個時間相差的小時數
                int totalCount = (int)(endDateTime - startDateTime).TotalHours;

                if (endDateTime.Minute > 0)
                {
                    totalCount = totalCount + 1;
                }

                return totalCount;
            }
        }

        /// <summary>
        /// 頁總數
        /// </summary>
        public int PageCount
        {
            get
            {
                try
                {
                    if (DataTotalCount % PageSize > 0)
                    {
                        // Ceiling division of hours by page size: 10 hours at 4 per page give 2 +
                        // 1 = 3 pages.
                        return DataTotalCount / PageSize + 1;
                    }
                    else
                    {
                        return DataTotalCount / PageSize;
                    }
                }
                catch (Exception)
                {
                    // Reached when PageSize is 0, which makes the division throw.
                    return 1;
                }
            }
        }

        /// <summary>
        /// 當前頁碼
        /// </summary>
        public int PageIndex { get; set; } = 1;

        /// <summary>
        /// 當前顯示記錄的初始位
        /// </summary>
        public int PreviousCount
        {
            get
            {
                try
                {
                    // Zero-based, unlike PageModel: page 2 at size 4 gives 4.
                    return ((PageIndex - 1) * PageSize);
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
                if (PageIndex == PageCount)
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
        /// 每頁筆數選擇
        /// </summary>
        public List<int> PageSizeList { get; set; } = new List<int>();

        public ReportPageModel() { }
    }
}
