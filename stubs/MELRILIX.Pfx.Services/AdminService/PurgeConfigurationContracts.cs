// Stand-in for the admin service's purge, recycle bin and firm configuration contracts (namespace MELRILIX.Pfx.Document.Services.AdminService).
namespace MELRILIX.Pfx.Document.Services.AdminService
{
    using System;

    /// <summary>What the automatic purge removes.</summary>
    public enum PurgeType
    {
        RecycleBin,
        Expiration,
        /// <summary>Both user-deleted and expired files.</summary>
        Both,
    }

    /// <summary>How often something recurs, or a retention period's unit.</summary>
    public enum PeriodType
    {
        PeriodTypeDaily,
        PeriodTypeWeekly,
        PeriodTypeMonthly,
        Years,
        Permanent,
    }

    /// <summary>What a file's retention period counts from.</summary>
    public enum RetentionType
    {
        Calendar,
        Closing,
    }

    /// <summary>A day choice of a monthly or yearly recurrence ("the first weekday", "the last Friday", ...).</summary>
    public enum DaysOfWeek
    {
        Day,
        WeekDay,
        WeekEnd,
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
    }

    /// <summary>
    /// The firm's automatic purge schedule. The recurrence fields follow the pattern chosen by Recurrence:
    /// daily (every N days), weekly (every N weeks on WeekDays, one character per day), monthly (day N of every
    /// N months, or the Nth DaysOfWeek of every N months) or yearly (a month and day, or the Nth DaysOfWeek of a month).
    /// </summary>
    public class PurgeConfigure
    {
        public bool AutoPurgeFlg { get; set; }

        public PurgeType PurgeType { get; set; }

        /// <summary>For PurgeType.Expiration: the days after expiry a file is purged.</summary>
        public int? ExpiryDays { get; set; }

        public DateTime PurgeStartTime { get; set; }

        public DateTime BatchDeleteTime { get; set; }

        /// <summary>The user the purge runs as.</summary>
        public long? PurgeUserIntID { get; set; }

        public PeriodType Recurrence { get; set; }

        public int? DailyAEveryNDay { get; set; }

        public int? WeekEveryNDay { get; set; }

        public string WeekDays { get; set; }

        public int? MonADayN { get; set; }

        public int? MonAOfEveryNMonth { get; set; }

        public int? MonBDayN { get; set; }

        public DaysOfWeek MonBNDays { get; set; }

        public int? MonBOfEveryNMonth { get; set; }

        public int? YearADayN { get; set; }

        public int? YearAMonthN { get; set; }

        public int? YearBNth { get; set; }

        public DaysOfWeek YearBNDays { get; set; }

        public int? YearBOfNMonth { get; set; }
    }

    /// <summary>The firm's recycle bin settings; the sizes are in bytes.</summary>
    public class RecycleBinConfigure
    {
        public long MaxDiskSpace { get; set; }

        /// <summary>The space the files in the recycle bin take.</summary>
        public long UsedDiskSpace { get; set; }

        /// <summary>"T" when the oldest files are deleted once the recycle bin is full.</summary>
        public string DeleteOnFull { get; set; }

        /// <summary>The client-staff assignment whose staff the recycle bin lists as the files' partner.</summary>
        public Guid? FirmClientStaffAssignmentGUID { get; set; }
    }

    /// <summary>The firm's settings.</summary>
    public class FirmConfiguration
    {
        public bool CloudPurgeEnabledFlg { get; set; }

        public bool ExtendedStorageFlg { get; set; }

        /// <summary>True when files may be filed at an entity's root folder.</summary>
        public bool AllowAddToEntityRootFlg { get; set; }

        public RetentionType? RetentionType { get; set; }

        /// <summary>True when the quick search also searches the words inside the files.</summary>
        public bool AllowWordSearchFlg { get; set; }
    }
}
