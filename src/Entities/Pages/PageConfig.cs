/*
 * Holds a page size, defaulting to 20, and an initially empty list of page sizes to choose from.
 */
using System.Collections.Generic;

namespace Garretor.Dispenser.Entities.Pages
{
    public class PageConfig
    {
        /// <summary>
        /// 每页记录數
        /// </summary>
        public int PageSize { get; set; } = 20;

        /// <summary>
        /// 每页记录數列表
        /// </summary>
        public List<int> PageSizeList { get; set; } = new List<int>();
    }
}
