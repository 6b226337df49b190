using System;

namespace Garretor.Dispenser.Entities
{
    /// <summary>
    /// One configurable item. Its decimal places and format are kept as strings.
    /// </summary>
    public class DispNumEntity : Garretor.Entities.Entity
    {
        /// <summary>
        /// 项目名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 项目英文名称
        /// </summary>
        public string ItemName_en { get; set; }

        /// <summary>
        /// 项目小数位
        /// </summary>
        public string ItemDecimal { get; set; }

        /// <summary>
        /// 项目格式
        /// </summary>
        public string ItemFormat { get; set; }

        /// <summary>
        /// 项目备注
        /// </summary>
        public string ItemRemarks { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime RefreshTime { get; set; } = DateTime.Now;
    }
}
