#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// The table name here must match the database schema, because LINQ to SQL builds its SQL from
	/// these attributes. Implementing both notification interfaces lets a DataContext rely on
	/// PropertyChanging to learn when to record an object's original values, instead of checking
	/// every tracked row itself.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DynamicStatsSkips")]
	public class DynamicStatsSkip : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared, read-only-in-practice instance is used for every PropertyChanging event from
		/// every entity, so no allocation happens per change; its property name is empty, so
		/// listeners only learn that this object is about to change, not which member.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Stays 0 on a new instance until the row is inserted and the database-generated value is
		/// synced back.
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// NewSkips and NewRoRos are the only long (BigInt) counters; all the other counters are
		/// int, so values above int.MaxValue (2147483647) fit only in these two.
		/// </summary>
		private System.Nullable<long> _NewSkips;
		
		private System.Nullable<long> _NewRoRos;
		
		private System.Nullable<int> _OutstandingRoRoDel;
		
		private System.Nullable<int> _OutstandingRoRoExc;
		
		private System.Nullable<int> _OutstandingRoRoCol;
		
		private System.Nullable<int> _OutstandingRoRoRep;
		
		private System.Nullable<int> _OutstandingRoRoWL;
		
		/// <summary>
		/// The RoRo Total column is held in its own field; nothing links it to the Del, Exc, Col,
		/// Rep and WL fields above, so 1+2+3+4+5 parts can sit beside any stored total.
		/// </summary>
		private System.Nullable<int> _OutstandingRoRoTotal;
		
		private System.Nullable<int> _OutstandingSkipDel;
		
		private System.Nullable<int> _OutstandingSkipExc;
		
		private System.Nullable<int> _OutstandingSkipCol;
		
		private System.Nullable<int> _OutstandingSkipRep;
		
		private System.Nullable<int> _OutstandingSkipWL;
		
		/// <summary>
		/// Like the RoRo total, the Skip total is stored independently of its parts.
		/// </summary>
		private System.Nullable<int> _OutstandingSkipTotal;
		
		private System.Nullable<int> _UnCompletedRoRoDel;
		
		private System.Nullable<int> _UnCompletedRoRoExc;
		
		private System.Nullable<int> _UnCompletedRoRoCol;
		
		private System.Nullable<int> _UnCompletedRoRoRep;
		
		private System.Nullable<int> _UnCompletedRoRoWL;
		
		private System.Nullable<int> _UnCompletedRoRoTotal;
		
		private System.Nullable<int> _UnCompletedSkipDel;
		
		private System.Nullable<int> _UnCompletedSkipExc;
		
		private System.Nullable<int> _UnCompletedSkipCol;
		
		private System.Nullable<int> _UnCompletedSkipRep;
		
		private System.Nullable<int> _UnCompletedSkipWL;
		
		private System.Nullable<int> _UnCompletedSkipTotal;
		
		private System.Nullable<int> _CompletedRoRoDel;
		
		private System.Nullable<int> _CompletedRoRoExc;
		
		private System.Nullable<int> _CompletedRoRoCol;
		
		private System.Nullable<int> _CompletedRoRoRep;
		
		private System.Nullable<int> _CompletedRoRoWL;
		
		private System.Nullable<int> _CompletedRoRoTotal;
		
		private System.Nullable<int> _CompletedSkipDel;
		
		private System.Nullable<int> _CompletedSkipExc;
		
		private System.Nullable<int> _CompletedSkipCol;
		
		private System.Nullable<int> _CompletedSkipRep;
		
		private System.Nullable<int> _CompletedSkipWL;
		
		private System.Nullable<int> _CompletedSkipTotal;

        
        /// <summary>
        /// Nullable so that a NULL in the database round-trips as null; no code here stamps it
        /// automatically when other columns change.
        /// </summary>
        private System.Nullable<System.DateTime> _LastUpdated;

        /// <summary>
        /// Leaves every nullable field null and _Id at 0, so a freshly built object represents a
        /// row with all counters unset rather than zero.
        /// </summary>
        public DynamicStatsSkip()
		{
		}

        /// <summary>
        /// IsDbGenerated with an IDENTITY column means the database assigns the key on insert, and
        /// AutoSync.OnInsert copies the generated value back into _Id after SubmitChanges inserts
        /// the row.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// The guard makes assigning the current value a no-op: setting Id from 5 to 5
				// raises no events, so the change tracker does not treat the object as modified.
				if ((this._Id != value))
				{
					// PropertyChanging must fire before the field is overwritten so a listener
					// such as the change tracker can still see the old value; PropertyChanged
					// fires only after the store.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Maps a nullable BigInt column; a database NULL becomes null here and null is written
		/// back as NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewSkips", DbType="BigInt")]
		public System.Nullable<long> NewSkips
		{
			get
			{
				return this._NewSkips;
			}
			set
			{
				// Lifted comparison on long?: null against 7 counts as different and raises both
				// events, while null against null counts as equal and does nothing.
				if ((this._NewSkips != value))
				{
					this.SendPropertyChanging();
					this._NewSkips = value;
					this.SendPropertyChanged("NewSkips");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewRoRos", DbType="BigInt")]
		public System.Nullable<long> NewRoRos
		{
			get
			{
				return this._NewRoRos;
			}
			set
			{
				if ((this._NewRoRos != value))
				{
					this.SendPropertyChanging();
					this._NewRoRos = value;
					this.SendPropertyChanged("NewRoRos");
				}
			}
		}
		
		/// <summary>
		/// This and the following Int columns are nullable, so null means the column holds NULL,
		/// which is not the same as a stored 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingRoRoDel", DbType="Int")]
		public System.Nullable<int> OutstandingRoRoDel
		{
			get
			{
				return this._OutstandingRoRoDel;
			}
			set
			{
				// With int? values, changing 0 to null is a real change and raises both events,
				// because null and 0 compare as not equal.
				if ((this._OutstandingRoRoDel != value))
				{
					this.SendPropertyChanging();
					this._OutstandingRoRoDel = value;
					this.SendPropertyChanged("OutstandingRoRoDel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingRoRoExc", DbType="Int")]
		public System.Nullable<int> OutstandingRoRoExc
		{
			get
			{
				return this._OutstandingRoRoExc;
			}
			set
			{
				if ((this._OutstandingRoRoExc != value))
				{
					this.SendPropertyChanging();
					this._OutstandingRoRoExc = value;
					this.SendPropertyChanged("OutstandingRoRoExc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingRoRoCol", DbType="Int")]
		public System.Nullable<int> OutstandingRoRoCol
		{
			get
			{
				return this._OutstandingRoRoCol;
			}
			set
			{
				if ((this._OutstandingRoRoCol != value))
				{
					this.SendPropertyChanging();
					this._OutstandingRoRoCol = value;
					this.SendPropertyChanged("OutstandingRoRoCol");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingRoRoRep", DbType="Int")]
		public System.Nullable<int> OutstandingRoRoRep
		{
			get
			{
				return this._OutstandingRoRoRep;
			}
			set
			{
				if ((this._OutstandingRoRoRep != value))
				{
					this.SendPropertyChanging();
					this._OutstandingRoRoRep = value;
					this.SendPropertyChanged("OutstandingRoRoRep");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingRoRoWL", DbType="Int")]
		public System.Nullable<int> OutstandingRoRoWL
		{
			get
			{
				return this._OutstandingRoRoWL;
			}
			set
			{
				if ((this._OutstandingRoRoWL != value))
				{
					this.SendPropertyChanging();
					this._OutstandingRoRoWL = value;
					this.SendPropertyChanged("OutstandingRoRoWL");
				}
			}
		}
		
		/// <summary>
		/// The setter accepts any value, including one that differs from the sum of the five RoRo
		/// Outstanding parts; no check is made here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingRoRoTotal", DbType="Int")]
		public System.Nullable<int> OutstandingRoRoTotal
		{
			get
			{
				return this._OutstandingRoRoTotal;
			}
			set
			{
				if ((this._OutstandingRoRoTotal != value))
				{
					this.SendPropertyChanging();
					this._OutstandingRoRoTotal = value;
					this.SendPropertyChanged("OutstandingRoRoTotal");
				}
			}
		}
		
		/// <summary>
		/// The Skip group mirrors the RoRo group column for column, so any column added to one
		/// group usually needs its twin in the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingSkipDel", DbType="Int")]
		public System.Nullable<int> OutstandingSkipDel
		{
			get
			{
				return this._OutstandingSkipDel;
			}
			set
			{
				if ((this._OutstandingSkipDel != value))
				{
					this.SendPropertyChanging();
					this._OutstandingSkipDel = value;
					this.SendPropertyChanged("OutstandingSkipDel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingSkipExc", DbType="Int")]
		public System.Nullable<int> OutstandingSkipExc
		{
			get
			{
				return this._OutstandingSkipExc;
			}
			set
			{
				if ((this._OutstandingSkipExc != value))
				{
					this.SendPropertyChanging();
					this._OutstandingSkipExc = value;
					this.SendPropertyChanged("OutstandingSkipExc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingSkipCol", DbType="Int")]
		public System.Nullable<int> OutstandingSkipCol
		{
			get
			{
				return this._OutstandingSkipCol;
			}
			set
			{
				if ((this._OutstandingSkipCol != value))
				{
					this.SendPropertyChanging();
					this._OutstandingSkipCol = value;
					this.SendPropertyChanged("OutstandingSkipCol");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingSkipRep", DbType="Int")]
		public System.Nullable<int> OutstandingSkipRep
		{
			get
			{
				return this._OutstandingSkipRep;
			}
			set
			{
				if ((this._OutstandingSkipRep != value))
				{
					this.SendPropertyChanging();
					this._OutstandingSkipRep = value;
					this.SendPropertyChanged("OutstandingSkipRep");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingSkipWL", DbType="Int")]
		public System.Nullable<int> OutstandingSkipWL
		{
			get
			{
				return this._OutstandingSkipWL;
			}
			set
			{
				if ((this._OutstandingSkipWL != value))
				{
					this.SendPropertyChanging();
					this._OutstandingSkipWL = value;
					this.SendPropertyChanged("OutstandingSkipWL");
				}
			}
		}
		
		/// <summary>
		/// Independent of the five Outstanding Skip parts above, just like the RoRo total.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingSkipTotal", DbType="Int")]
		public System.Nullable<int> OutstandingSkipTotal
		{
			get
			{
				return this._OutstandingSkipTotal;
			}
			set
			{
				if ((this._OutstandingSkipTotal != value))
				{
					this.SendPropertyChanging();
					this._OutstandingSkipTotal = value;
					this.SendPropertyChanged("OutstandingSkipTotal");
				}
			}
		}
		
		/// <summary>
		/// The UnCompleted group follows the same pattern, one nullable Int per RoRo or Skip
		/// suffix.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedRoRoDel", DbType="Int")]
		public System.Nullable<int> UnCompletedRoRoDel
		{
			get
			{
				return this._UnCompletedRoRoDel;
			}
			set
			{
				if ((this._UnCompletedRoRoDel != value))
				{
					this.SendPropertyChanging();
					this._UnCompletedRoRoDel = value;
					this.SendPropertyChanged("UnCompletedRoRoDel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedRoRoExc", DbType="Int")]
		public System.Nullable<int> UnCompletedRoRoExc
		{
			get
			{
				return this._UnCompletedRoRoExc;
			}
			set
			{
				if ((this._UnCompletedRoRoExc != value))
				{
					this.SendPropertyChanging();
					this._UnCompletedRoRoExc = value;
					this.SendPropertyChanged("UnCompletedRoRoExc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedRoRoCol", DbType="Int")]
		public System.Nullable<int> UnCompletedRoRoCol
		{
			get
			{
				return this._UnCompletedRoRoCol;
			}
			set
			{
				if ((this._UnCompletedRoRoCol != value))
				{
					this.SendPropertyChanging();
					this._UnCompletedRoRoCol = value;
					this.SendPropertyChanged("UnCompletedRoRoCol");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedRoRoRep", DbType="Int")]
		public System.Nullable<int> UnCompletedRoRoRep
		{
			get
			{
				return this._UnCompletedRoRoRep;
			}
			set
			{
				if ((this._UnCompletedRoRoRep != value))
				{
					this.SendPropertyChanging();
					this._UnCompletedRoRoRep = value;
					this.SendPropertyChanged("UnCompletedRoRoRep");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedRoRoWL", DbType="Int")]
		public System.Nullable<int> UnCompletedRoRoWL
		{
			get
			{
				return this._UnCompletedRoRoWL;
			}
			set
			{
				if ((this._UnCompletedRoRoWL != value))
				{
					this.SendPropertyChanging();
					this._UnCompletedRoRoWL = value;
					this.SendPropertyChanged("UnCompletedRoRoWL");
				}
			}
		}
		
		/// <summary>
		/// Stored, not derived; reading it gives exactly what was last assigned or loaded.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedRoRoTotal", DbType="Int")]
		public System.Nullable<int> UnCompletedRoRoTotal
		{
			get
			{
				return this._UnCompletedRoRoTotal;
			}
			set
			{
				if ((this._UnCompletedRoRoTotal != value))
				{
					this.SendPropertyChanging();
					this._UnCompletedRoRoTotal = value;
					this.SendPropertyChanged("UnCompletedRoRoTotal");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedSkipDel", DbType="Int")]
		public System.Nullable<int> UnCompletedSkipDel
		{
			get
			{
				return this._UnCompletedSkipDel;
			}
			set
			{
				if ((this._UnCompletedSkipDel != value))
				{
					this.SendPropertyChanging();
					this._UnCompletedSkipDel = value;
					this.SendPropertyChanged("UnCompletedSkipDel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedSkipExc", DbType="Int")]
		public System.Nullable<int> UnCompletedSkipExc
		{
			get
			{
				return this._UnCompletedSkipExc;
			}
			set
			{
				if ((this._UnCompletedSkipExc != value))
				{
					this.SendPropertyChanging();
					this._UnCompletedSkipExc = value;
					this.SendPropertyChanged("UnCompletedSkipExc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedSkipCol", DbType="Int")]
		public System.Nullable<int> UnCompletedSkipCol
		{
			get
			{
				return this._UnCompletedSkipCol;
			}
			set
			{
				if ((this._UnCompletedSkipCol != value))
				{
					this.SendPropertyChanging();
					this._UnCompletedSkipCol = value;
					this.SendPropertyChanged("UnCompletedSkipCol");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedSkipRep", DbType="Int")]
		public System.Nullable<int> UnCompletedSkipRep
		{
			get
			{
				return this._UnCompletedSkipRep;
			}
			set
			{
				if ((this._UnCompletedSkipRep != value))
				{
					this.SendPropertyChanging();
					this._UnCompletedSkipRep = value;
					this.SendPropertyChanged("UnCompletedSkipRep");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedSkipWL", DbType="Int")]
		public System.Nullable<int> UnCompletedSkipWL
		{
			get
			{
				return this._UnCompletedSkipWL;
			}
			set
			{
				if ((this._UnCompletedSkipWL != value))
				{
					this.SendPropertyChanging();
					this._UnCompletedSkipWL = value;
					this.SendPropertyChanged("UnCompletedSkipWL");
				}
			}
		}
		
		/// <summary>
		/// Another independent total: setting the parts does not update this value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedSkipTotal", DbType="Int")]
		public System.Nullable<int> UnCompletedSkipTotal
		{
			get
			{
				return this._UnCompletedSkipTotal;
			}
			set
			{
				if ((this._UnCompletedSkipTotal != value))
				{
					this.SendPropertyChanging();
					this._UnCompletedSkipTotal = value;
					this.SendPropertyChanged("UnCompletedSkipTotal");
				}
			}
		}
		
		/// <summary>
		/// The Completed group repeats the same layout a third time, giving six Total columns
		/// across the three groups.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedRoRoDel", DbType="Int")]
		public System.Nullable<int> CompletedRoRoDel
		{
			get
			{
				return this._CompletedRoRoDel;
			}
			set
			{
				if ((this._CompletedRoRoDel != value))
				{
					this.SendPropertyChanging();
					this._CompletedRoRoDel = value;
					this.SendPropertyChanged("CompletedRoRoDel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedRoRoExc", DbType="Int")]
		public System.Nullable<int> CompletedRoRoExc
		{
			get
			{
				return this._CompletedRoRoExc;
			}
			set
			{
				if ((this._CompletedRoRoExc != value))
				{
					this.SendPropertyChanging();
					this._CompletedRoRoExc = value;
					this.SendPropertyChanged("CompletedRoRoExc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedRoRoCol", DbType="Int")]
		public System.Nullable<int> CompletedRoRoCol
		{
			get
			{
				return this._CompletedRoRoCol;
			}
			set
			{
				if ((this._CompletedRoRoCol != value))
				{
					this.SendPropertyChanging();
					this._CompletedRoRoCol = value;
					this.SendPropertyChanged("CompletedRoRoCol");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedRoRoRep", DbType="Int")]
		public System.Nullable<int> CompletedRoRoRep
		{
			get
			{
				return this._CompletedRoRoRep;
			}
			set
			{
				if ((this._CompletedRoRoRep != value))
				{
					this.SendPropertyChanging();
					this._CompletedRoRoRep = value;
					this.SendPropertyChanged("CompletedRoRoRep");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedRoRoWL", DbType="Int")]
		public System.Nullable<int> CompletedRoRoWL
		{
			get
			{
				return this._CompletedRoRoWL;
			}
			set
			{
				if ((this._CompletedRoRoWL != value))
				{
					this.SendPropertyChanging();
					this._CompletedRoRoWL = value;
					this.SendPropertyChanged("CompletedRoRoWL");
				}
			}
		}
		
		/// <summary>
		/// As with the other totals, it changes only when assigned directly.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedRoRoTotal", DbType="Int")]
		public System.Nullable<int> CompletedRoRoTotal
		{
			get
			{
				return this._CompletedRoRoTotal;
			}
			set
			{
				if ((this._CompletedRoRoTotal != value))
				{
					this.SendPropertyChanging();
					this._CompletedRoRoTotal = value;
					this.SendPropertyChanged("CompletedRoRoTotal");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedSkipDel", DbType="Int")]
		public System.Nullable<int> CompletedSkipDel
		{
			get
			{
				return this._CompletedSkipDel;
			}
			set
			{
				if ((this._CompletedSkipDel != value))
				{
					this.SendPropertyChanging();
					this._CompletedSkipDel = value;
					this.SendPropertyChanged("CompletedSkipDel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedSkipExc", DbType="Int")]
		public System.Nullable<int> CompletedSkipExc
		{
			get
			{
				return this._CompletedSkipExc;
			}
			set
			{
				if ((this._CompletedSkipExc != value))
				{
					this.SendPropertyChanging();
					this._CompletedSkipExc = value;
					this.SendPropertyChanged("CompletedSkipExc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedSkipCol", DbType="Int")]
		public System.Nullable<int> CompletedSkipCol
		{
			get
			{
				return this._CompletedSkipCol;
			}
			set
			{
				if ((this._CompletedSkipCol != value))
				{
					this.SendPropertyChanging();
					this._CompletedSkipCol = value;
					this.SendPropertyChanged("CompletedSkipCol");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedSkipRep", DbType="Int")]
		public System.Nullable<int> CompletedSkipRep
		{
			get
			{
				return this._CompletedSkipRep;
			}
			set
			{
				if ((this._CompletedSkipRep != value))
				{
					this.SendPropertyChanging();
					this._CompletedSkipRep = value;
					this.SendPropertyChanged("CompletedSkipRep");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedSkipWL", DbType="Int")]
		public System.Nullable<int> CompletedSkipWL
		{
			get
			{
				return this._CompletedSkipWL;
			}
			set
			{
				if ((this._CompletedSkipWL != value))
				{
					this.SendPropertyChanging();
					this._CompletedSkipWL = value;
					this.SendPropertyChanged("CompletedSkipWL");
				}
			}
		}
		
		/// <summary>
		/// The last of the six independent Total columns; nothing keeps it equal to the sum of the
		/// five Skip parts above it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedSkipTotal", DbType="Int")]
		public System.Nullable<int> CompletedSkipTotal
		{
			get
			{
				return this._CompletedSkipTotal;
			}
			set
			{
				if ((this._CompletedSkipTotal != value))
				{
					this.SendPropertyChanging();
					this._CompletedSkipTotal = value;
					this.SendPropertyChanged("CompletedSkipTotal");
				}
			}
		}
		
		/// <summary>
		/// Maps to the SQL DateTime type; a null value is stored as NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUpdated", DbType="DateTime")]
		public System.Nullable<System.DateTime> LastUpdated
		{
			get
			{
				return this._LastUpdated;
			}
			set
			{
				// DateTime equality compares only the tick count, so re-assigning the same instant
				// with a different DateTimeKind counts as no change and raises no events.
				if ((this._LastUpdated != value))
				{
					this.SendPropertyChanging();
					this._LastUpdated = value;
					this.SendPropertyChanged("LastUpdated");
				}
			}
		}

        /// <summary>
        /// Raised before each stored value changes, always with the shared args whose property name
        /// is empty.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after each stored value changes, with the name of the property that changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual so a subclass can hook or replace the notification; when nobody has subscribed,
		/// nothing is raised and the setter simply stores the value.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Passes the static args object rather than a new one, which is why the changing
				// notification carries no property name.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// The name comes from a string literal in each setter, so renaming a property without
		/// updating its literal would make listeners receive a name that no longer exists.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new PropertyChangedEventArgs is created for each notification because each one
				// carries a different property name, unlike the shared changing args.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
	}
}
#pragma warning restore 1591
