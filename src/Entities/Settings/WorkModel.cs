namespace Garretor.Dispenser.Entities.Settings
{
    /// <summary>
    /// Day and night shift periods, plus the Gradation setting.
    /// </summary>
    public class WorkModel
    {
        /// <summary>
        /// 白班工作周期
        /// </summary>
        public WorkTimeModel DayWork { get; set; }

        /// <summary>
        /// 夜班工作周期
        /// </summary>
        public WorkTimeModel NightWork { get; set; }

        /// <summary>
        /// 实绩單位
        /// </summary>
        public string Gradation { get; set; } = "00";
    }

    /// <summary>
    /// The start and end times are kept as strings, and no format is enforced here.
    /// </summary>
    public class WorkTimeModel
    {
        /// <summary>
        /// 上班时间
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 下班时间
        /// </summary>
        public string EndTime { get; set; }
    }
}
