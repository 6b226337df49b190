using System.ComponentModel;

namespace Garretor.Dispenser.Enums
{
    /// <summary>
    /// The shift selector. CurrentWork is listed alongside the day and night shifts.
    /// </summary>
    public enum WorkType
    {
        /// <summary>
        /// 当班
        /// </summary>
        [Description("当班")]
        CurrentWork,

        /// <summary>
        /// 白班
        /// </summary>
        [Description("白班")]
        DayWork,

        /// <summary>
        /// 夜班
        /// </summary>
        [Description("夜班")]
        NightWork,
    }
}
