/*
 * Maps a row of dbo.TradeImportReassignRun, which has creation, roll-back and modification stamps
 * and a Deleted flag. Each run owns a set of TradeImportReassignRunItem rows, joined on the items'
 * TradeImportReassignRunId. Scalar setters raise PropertyChanging, store the value and raise
 * PropertyChanged only when the value differs. The item set keeps both sides consistent: adding an
 * item to it sets that item's back reference to this run, and removing one clears it.
 */
#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TradeImportReassignRun")]
	public class TradeImportReassignRun : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _RollBack;
		
		private string _RollBackBy;
		
		private System.Nullable<System.DateTime> _LastMoodified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		/// <summary>
		/// The constructor creates the set once, and the property setter only refills it through
		/// Assign, so the attach and detach callbacks stay wired for the life of the object.
		/// </summary>
		private EntitySet<TradeImportReassignRunItem> _TradeImportReassignRunItems;
		
		public TradeImportReassignRun()
		{
			// With the callbacks wired here, code that only calls Add or Remove on the set still
			// updates each item's TradeImportReassignRun and its foreign key.
			this._TradeImportReassignRunItems = new EntitySet<TradeImportReassignRunItem>(new Action<TradeImportReassignRunItem>(this.attach_TradeImportReassignRunItems), new Action<TradeImportReassignRunItem>(this.detach_TradeImportReassignRunItems));
		}

		/// <summary>
		/// Id is a BigInt identity read back after insert; the items' TradeImportReassignRunId is a
		/// nullable long, so it can hold the same range.
		/// </summary>
		[Column(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[Column(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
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
		
		[Column(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		/// The column name is bracketed because ROLLBACK is a reserved word in T-SQL.
		/// </summary>
		[Column(Name="[RollBack]", Storage="_RollBack", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
    	public System.Nullable<System.DateTime> RollBack
		{
			get
			{
				return this._RollBack;
			}
			set
			{
				if ((this._RollBack != value))
				{
					this.SendPropertyChanging();
					this._RollBack = value;
					this.SendPropertyChanged("RollBack");
				}
			}
		}
		
		[Column(Storage="_RollBackBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string RollBackBy
		{
			get
			{
				return this._RollBackBy;
			}
			set
			{
				if ((this._RollBackBy != value))
				{
					this.SendPropertyChanging();
					this._RollBackBy = value;
					this.SendPropertyChanged("RollBackBy");
				}
			}
		}
		
		[Column(Storage="_LastMoodified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
    	public System.Nullable<System.DateTime> LastMoodified
		{
			get
			{
				return this._LastMoodified;
			}
			set
			{
				if ((this._LastMoodified != value))
				{
					this.SendPropertyChanging();
					this._LastMoodified = value;
					this.SendPropertyChanged("LastMoodified");
				}
			}
		}
		
		[Column(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[Column(Storage="_Deleted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeImportReassignRun_TradeImportReassignRunItem", Storage="_TradeImportReassignRunItems", ThisKey="Id", OtherKey="TradeImportReassignRunId")]
		public EntitySet<TradeImportReassignRunItem> TradeImportReassignRunItems
		{
			get
			{
				return this._TradeImportReassignRunItems;
			}
			// Assign refills the existing set rather than replacing the set object, so the
			// callbacks registered in the constructor remain in place.
			set
			{
				this._TradeImportReassignRunItems.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		

		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when an item joins the set; setting the item's reference also sets its
		/// TradeImportReassignRunId to this run's Id.
		/// </summary>
		private void attach_TradeImportReassignRunItems(TradeImportReassignRunItem entity)
		{
			this.SendPropertyChanging();
			entity.TradeImportReassignRun = this;
		}
		
		/// <summary>
		/// Runs when an item leaves the set; nulling its reference also stores a null
		/// TradeImportReassignRunId.
		/// </summary>
		private void detach_TradeImportReassignRunItems(TradeImportReassignRunItem entity)
		{
			this.SendPropertyChanging();
			entity.TradeImportReassignRun = null;
		}
	}
}
#pragma warning restore 1591
