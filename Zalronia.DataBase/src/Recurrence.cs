/*
 * Maps dbo.Recurrence rows for LINQ to SQL, holding one schedule entry. It stores start, end and
 * generation dates, an execution time kept as text, a flag for each weekday, daily and monthly
 * settings, recurrence factors, To and Cc text, and several id columns such as
 * GeneratorTemplateId, ScheduleJobId and ScheduleItemTypeId. The class only stores and announces
 * these values; no method here interprets them or works out when anything runs. Each setter
 * compares the new value with its field and, only when they differ, raises PropertyChanging before
 * the write and PropertyChanged after it. Most columns carry UpdateCheck.Never. FileFormat,
 * TimespanPeriod, TimespanPeriodCustomFrom, TimespanPeriodCustomTo and GenerationStartDate do not,
 * so those five take part in optimistic concurrency checks when a changed row is submitted.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Recurrence")]
	public partial class Recurrence : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Every changing notification reuses this empty-name argument, so listeners cannot tell
		/// from it which of the many columns is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Cc;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _DailyDay;
		
		private System.Nullable<int> _DailyFrequencyType;
		
		private System.Nullable<int> _DailyInterval;
		
		private bool _Deleted;
		
		private bool _Enabled;
		
		private System.Nullable<System.DateTime> _EndDate;
		
		private string _ExecutionTime;
		
		private bool _Friday;
		
		private System.Nullable<int> _GeneratorTemplateId;
		
		private bool _Internal;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Monday;
		
		private System.Nullable<int> _MonthlyDay;
		
		private System.Nullable<bool> _MonthlyRelative;
		
		private System.Nullable<int> _MonthlyRelativeInterval;
		
		private string _Name;
		
		private System.Nullable<int> _RecurrenceFactor;
		
		private System.Nullable<short> _RecurrenceType;
		
		private string _ReportIdName;
		
		private bool _Saturday;
		
		private bool _SaveToNetwork;
		
		private System.Nullable<int> _ScheduleItemTypeId;
		
		private System.Nullable<int> _ScheduleJobId;
		
		private System.Nullable<System.DateTime> _StartDate;
		
		private bool _Sunday;
		
		private bool _Thursday;
		
		private string _To;
		
		private bool _Tuesday;
		
		private bool _Wednesday;
		
		private System.Nullable<int> _DayOffset;
		
		private System.Nullable<int> _RecurrenceMultiplier;
		
		private System.Nullable<int> _FileFormat;
		
		private System.Nullable<int> _TimespanPeriod;
		
		private System.Nullable<int> _TimespanPeriodCustomFrom;
		
		private System.Nullable<int> _TimespanPeriodCustomTo;
		
		private System.Nullable<System.DateTime> _GenerationStartDate;
		
		/// <summary>
		/// The constructor sets nothing, so a new instance starts with default values: nulls for
		/// the nullable columns and false for every bool column, including Enabled and all seven
		/// weekdays.
		/// </summary>
		public Recurrence()
		{
		}
		
		/// <summary>
		/// The database generates this key and AutoSync.OnInsert reads it back after insert. A new
		/// object holds 0 until it is submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// The same early return appears in every setter. Assigning the current value
				// leaves the row unmodified in the change tracker.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Cc and To are NVarChar(MAX) strings stored as given. No format or separator is enforced
		/// when they are set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cc", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Cc
		{
			get
			{
				return this._Cc;
			}
			set
			{
				if ((this._Cc != value))
				{
					this.SendPropertyChanging();
					this._Cc = value;
					this.SendPropertyChanged("Cc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Created
		{
			get
			{
				return this._Created;
			}
			set
			{
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreatedBy
		{
			get
			{
				return this._CreatedBy;
			}
			set
			{
				if ((this._CreatedBy != value))
				{
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}
		
		/// <summary>
		/// DailyDay, DailyFrequencyType and DailyInterval are independent nullable ints. Nothing
		/// here requires them to be set together or within any range.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DailyDay", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DailyDay
		{
			get
			{
				return this._DailyDay;
			}
			set
			{
				if ((this._DailyDay != value))
				{
					this.SendPropertyChanging();
					this._DailyDay = value;
					this.SendPropertyChanged("DailyDay");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DailyFrequencyType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DailyFrequencyType
		{
			get
			{
				return this._DailyFrequencyType;
			}
			set
			{
				if ((this._DailyFrequencyType != value))
				{
					this.SendPropertyChanging();
					this._DailyFrequencyType = value;
					this.SendPropertyChanged("DailyFrequencyType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DailyInterval", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DailyInterval
		{
			get
			{
				return this._DailyInterval;
			}
			set
			{
				if ((this._DailyInterval != value))
				{
					this.SendPropertyChanging();
					this._DailyInterval = value;
					this.SendPropertyChanged("DailyInterval");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Deleted
		{
			get
			{
				return this._Deleted;
			}
			set
			{
				if ((this._Deleted != value))
				{
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
				}
			}
		}
		
		/// <summary>
		/// Enabled and Deleted are separate non-null flags. Setting one never changes the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Enabled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Enabled
		{
			get
			{
				return this._Enabled;
			}
			set
			{
				if ((this._Enabled != value))
				{
					this.SendPropertyChanging();
					this._Enabled = value;
					this.SendPropertyChanged("Enabled");
				}
			}
		}
		
		/// <summary>
		/// EndDate is nullable and is not compared with StartDate, so an end earlier than the start
		/// is accepted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> EndDate
		{
			get
			{
				return this._EndDate;
			}
			set
			{
				if ((this._EndDate != value))
				{
					this.SendPropertyChanging();
					this._EndDate = value;
					this.SendPropertyChanged("EndDate");
				}
			}
		}
		
		/// <summary>
		/// The execution time is held as text of up to 50 characters rather than as a time type.
		/// Assignment performs no parsing or validation.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExecutionTime", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string ExecutionTime
		{
			get
			{
				return this._ExecutionTime;
			}
			set
			{
				if ((this._ExecutionTime != value))
				{
					this.SendPropertyChanging();
					this._ExecutionTime = value;
					this.SendPropertyChanged("ExecutionTime");
				}
			}
		}
		
		/// <summary>
		/// Each weekday has its own non-null bit. All seven start false, so a new schedule selects
		/// no day until a flag is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Friday", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Friday
		{
			get
			{
				return this._Friday;
			}
			set
			{
				if ((this._Friday != value))
				{
					this.SendPropertyChanging();
					this._Friday = value;
					this.SendPropertyChanged("Friday");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GeneratorTemplateId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> GeneratorTemplateId
		{
			get
			{
				return this._GeneratorTemplateId;
			}
			set
			{
				if ((this._GeneratorTemplateId != value))
				{
					this.SendPropertyChanging();
					this._GeneratorTemplateId = value;
					this.SendPropertyChanged("GeneratorTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Internal", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Internal
		{
			get
			{
				return this._Internal;
			}
			set
			{
				if ((this._Internal != value))
				{
					this.SendPropertyChanging();
					this._Internal = value;
					this.SendPropertyChanged("Internal");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastModified
		{
			get
			{
				return this._LastModified;
			}
			set
			{
				if ((this._LastModified != value))
				{
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedBy
		{
			get
			{
				return this._LastModifiedBy;
			}
			set
			{
				if ((this._LastModifiedBy != value))
				{
					this.SendPropertyChanging();
					this._LastModifiedBy = value;
					this.SendPropertyChanged("LastModifiedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Monday", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Monday
		{
			get
			{
				return this._Monday;
			}
			set
			{
				if ((this._Monday != value))
				{
					this.SendPropertyChanging();
					this._Monday = value;
					this.SendPropertyChanged("Monday");
				}
			}
		}
		
		/// <summary>
		/// MonthlyDay is a plain nullable int with no range check, so any value, including 0 or a
		/// negative, is accepted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MonthlyDay", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MonthlyDay
		{
			get
			{
				return this._MonthlyDay;
			}
			set
			{
				if ((this._MonthlyDay != value))
				{
					this.SendPropertyChanging();
					this._MonthlyDay = value;
					this.SendPropertyChanged("MonthlyDay");
				}
			}
		}
		
		/// <summary>
		/// A nullable bool has three states: null, false and true. Assigning false over null counts
		/// as a change and raises both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MonthlyRelative", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> MonthlyRelative
		{
			get
			{
				return this._MonthlyRelative;
			}
			set
			{
				if ((this._MonthlyRelative != value))
				{
					this.SendPropertyChanging();
					this._MonthlyRelative = value;
					this.SendPropertyChanged("MonthlyRelative");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MonthlyRelativeInterval", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MonthlyRelativeInterval
		{
			get
			{
				return this._MonthlyRelativeInterval;
			}
			set
			{
				if ((this._MonthlyRelativeInterval != value))
				{
					this.SendPropertyChanging();
					this._MonthlyRelativeInterval = value;
					this.SendPropertyChanged("MonthlyRelativeInterval");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		/// <summary>
		/// RecurrenceFactor and RecurrenceMultiplier are stored as separate columns, and nothing in
		/// this class combines or checks them against each other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecurrenceFactor", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RecurrenceFactor
		{
			get
			{
				return this._RecurrenceFactor;
			}
			set
			{
				if ((this._RecurrenceFactor != value))
				{
					this.SendPropertyChanging();
					this._RecurrenceFactor = value;
					this.SendPropertyChanged("RecurrenceFactor");
				}
			}
		}
		
		/// <summary>
		/// The SmallInt column maps to short?, so callers holding an int must cast, and values
		/// outside -32768 to 32767 do not fit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecurrenceType", DbType="SmallInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<short> RecurrenceType
		{
			get
			{
				return this._RecurrenceType;
			}
			set
			{
				if ((this._RecurrenceType != value))
				{
					this.SendPropertyChanging();
					this._RecurrenceType = value;
					this.SendPropertyChanged("RecurrenceType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReportIdName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ReportIdName
		{
			get
			{
				return this._ReportIdName;
			}
			set
			{
				if ((this._ReportIdName != value))
				{
					this.SendPropertyChanging();
					this._ReportIdName = value;
					this.SendPropertyChanged("ReportIdName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Saturday", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Saturday
		{
			get
			{
				return this._Saturday;
			}
			set
			{
				if ((this._Saturday != value))
				{
					this.SendPropertyChanging();
					this._Saturday = value;
					this.SendPropertyChanged("Saturday");
				}
			}
		}
		
		/// <summary>
		/// A non-null bit that starts false on a new instance, like the other flags.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SaveToNetwork", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SaveToNetwork
		{
			get
			{
				return this._SaveToNetwork;
			}
			set
			{
				if ((this._SaveToNetwork != value))
				{
					this.SendPropertyChanging();
					this._SaveToNetwork = value;
					this.SendPropertyChanged("SaveToNetwork");
				}
			}
		}
		
		/// <summary>
		/// ScheduleItemTypeId and ScheduleJobId are plain nullable ints with no association, so no
		/// related object is kept in step with them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleItemTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ScheduleItemTypeId
		{
			get
			{
				return this._ScheduleItemTypeId;
			}
			set
			{
				if ((this._ScheduleItemTypeId != value))
				{
					this.SendPropertyChanging();
					this._ScheduleItemTypeId = value;
					this.SendPropertyChanged("ScheduleItemTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleJobId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ScheduleJobId
		{
			get
			{
				return this._ScheduleJobId;
			}
			set
			{
				if ((this._ScheduleJobId != value))
				{
					this.SendPropertyChanging();
					this._ScheduleJobId = value;
					this.SendPropertyChanged("ScheduleJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> StartDate
		{
			get
			{
				return this._StartDate;
			}
			set
			{
				if ((this._StartDate != value))
				{
					this.SendPropertyChanging();
					this._StartDate = value;
					this.SendPropertyChanged("StartDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Sunday", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Sunday
		{
			get
			{
				return this._Sunday;
			}
			set
			{
				if ((this._Sunday != value))
				{
					this.SendPropertyChanging();
					this._Sunday = value;
					this.SendPropertyChanged("Sunday");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Thursday", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Thursday
		{
			get
			{
				return this._Thursday;
			}
			set
			{
				if ((this._Thursday != value))
				{
					this.SendPropertyChanging();
					this._Thursday = value;
					this.SendPropertyChanged("Thursday");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_To", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string To
		{
			get
			{
				return this._To;
			}
			set
			{
				if ((this._To != value))
				{
					this.SendPropertyChanging();
					this._To = value;
					this.SendPropertyChanged("To");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Tuesday", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Tuesday
		{
			get
			{
				return this._Tuesday;
			}
			set
			{
				if ((this._Tuesday != value))
				{
					this.SendPropertyChanging();
					this._Tuesday = value;
					this.SendPropertyChanged("Tuesday");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Wednesday", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Wednesday
		{
			get
			{
				return this._Wednesday;
			}
			set
			{
				if ((this._Wednesday != value))
				{
					this.SendPropertyChanging();
					this._Wednesday = value;
					this.SendPropertyChanged("Wednesday");
				}
			}
		}
		
		/// <summary>
		/// DayOffset is a nullable int with no range check; negative values are accepted as
		/// written.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DayOffset", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DayOffset
		{
			get
			{
				return this._DayOffset;
			}
			set
			{
				if ((this._DayOffset != value))
				{
					this.SendPropertyChanging();
					this._DayOffset = value;
					this.SendPropertyChanged("DayOffset");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecurrenceMultiplier", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RecurrenceMultiplier
		{
			get
			{
				return this._RecurrenceMultiplier;
			}
			set
			{
				if ((this._RecurrenceMultiplier != value))
				{
					this.SendPropertyChanging();
					this._RecurrenceMultiplier = value;
					this.SendPropertyChanged("RecurrenceMultiplier");
				}
			}
		}
		
		/// <summary>
		/// No UpdateCheck is given here, so the default applies and this column's original value
		/// joins the update's concurrency comparison. If the stored value changed since the row was
		/// read, SubmitChanges reports a change conflict instead of writing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileFormat", DbType="Int")]
		public System.Nullable<int> FileFormat
		{
			get
			{
				return this._FileFormat;
			}
			set
			{
				if ((this._FileFormat != value))
				{
					this.SendPropertyChanging();
					this._FileFormat = value;
					this.SendPropertyChanged("FileFormat");
				}
			}
		}
		
		/// <summary>
		/// Takes part in the concurrency check the same way as FileFormat.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimespanPeriod", DbType="Int")]
		public System.Nullable<int> TimespanPeriod
		{
			get
			{
				return this._TimespanPeriod;
			}
			set
			{
				if ((this._TimespanPeriod != value))
				{
					this.SendPropertyChanging();
					this._TimespanPeriod = value;
					this.SendPropertyChanged("TimespanPeriod");
				}
			}
		}
		
		/// <summary>
		/// The custom from and to periods are independent nullable ints, both included in the
		/// concurrency check. Nothing orders them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimespanPeriodCustomFrom", DbType="Int")]
		public System.Nullable<int> TimespanPeriodCustomFrom
		{
			get
			{
				return this._TimespanPeriodCustomFrom;
			}
			set
			{
				if ((this._TimespanPeriodCustomFrom != value))
				{
					this.SendPropertyChanging();
					this._TimespanPeriodCustomFrom = value;
					this.SendPropertyChanged("TimespanPeriodCustomFrom");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimespanPeriodCustomTo", DbType="Int")]
		public System.Nullable<int> TimespanPeriodCustomTo
		{
			get
			{
				return this._TimespanPeriodCustomTo;
			}
			set
			{
				if ((this._TimespanPeriodCustomTo != value))
				{
					this.SendPropertyChanging();
					this._TimespanPeriodCustomTo = value;
					this.SendPropertyChanged("TimespanPeriodCustomTo");
				}
			}
		}
		
		/// <summary>
		/// GenerationStartDate is the only date column included in the concurrency check. A
		/// concurrent change to it makes the update conflict.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GenerationStartDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> GenerationStartDate
		{
			get
			{
				return this._GenerationStartDate;
			}
			set
			{
				if ((this._GenerationStartDate != value))
				{
					this.SendPropertyChanging();
					this._GenerationStartDate = value;
					this.SendPropertyChanged("GenerationStartDate");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Passes the shared empty-name argument; the PropertyChanged call that follows the write
		/// is the one that names the column.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Creates a new argument per call with the column name the setter supplies, for example
		/// "StartDate".
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
