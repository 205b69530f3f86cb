/*
 * Maps one row of the dbo.DataCleanRunTracker table to an object that LINQ to SQL can load, track
 * and save, and links it to the DataCleanRun rows whose TrackerId matches its Id. Each column is
 * kept in the private field named by its Column attribute's Storage, so LINQ to SQL reads and
 * writes that field directly when it loads a row and skips the public setter. Public setters
 * compare first and raise PropertyChanging before the field changes and PropertyChanged after it,
 * so a DataContext can see changes as they happen. The child collection is an EntitySet whose
 * attach and detach callbacks keep each DataCleanRun's reference to its tracker in step with the
 * collection.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Zalronia.DataBase
{
	/// <summary>
	/// The Table attribute binds the class to dbo.DataCleanRunTracker so a DataContext can query
	/// and insert it. Because the class implements INotifyPropertyChanging, the change tracker can
	/// wait for that event before copying an entity's original values, rather than copying every
	/// entity it loads.
	/// </summary>
	[Table(Name="dbo.DataCleanRunTracker")]
	public class DataCleanRunTracker : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// A single shared instance with an empty property name is passed to every PropertyChanging
		/// event, so no object is allocated per change. A listener therefore cannot tell from these
		/// arguments which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Description;
		
		private System.Nullable<System.DateTime> _StartSearchRun;
		
		private System.Nullable<System.DateTime> _SearchActivityOlderThan;
		
		private string _SearchAccounts;
		
		private System.Nullable<bool> _SearchLiveAccounts;
		
		private bool _ExcludeTransactionsAndInvoices;
		
		private System.Nullable<bool> _ResetPreviousResults;
		
		private System.Nullable<System.DateTime> _StartClearDownRun;
		
		private string _KeepAccounts;
		
		private bool _SearchComplete;
		
		private bool _ClearAccounts;
		
		private bool _ClearAddresses;
		
		private bool _ClearContacts;
		
		private bool _ClearQuotes;
		
		private bool _ClearBatches;
		
		private bool _ClearSkipOrders;
		
		private bool _ClearSkipJobs;
		
		private bool _ClearMaterialOrders;
		
		private bool _ClearMaterialJobs;
		
		private bool _ClearWeighbridgeJobs;
		
		private bool _ClearRMCOrders;
		
		private bool _ClearRMCJobs;
		
		private bool _ClearContracts;
		
		private bool _ClearCollections;
		
		private bool _ClearTransactions;
		
		private bool _ClearInvoices;
		
		private bool _ClearPayments;
		
		private bool _ClearCreditCardTransactions;
		
		private bool _ClearDownComplete;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private System.DateTime _LastModified;
		
		private string _LastModifiedBy;

		/// <summary>
		/// The constructor creates this set and nothing in the class replaces it. The DataCleanRuns
		/// setter copies items into it with Assign, so the reference the getter returns stays the
		/// same for the life of the object.
		/// </summary>
		private EntitySet<DataCleanRun> _DataCleanRuns;

		public DataCleanRunTracker()
		{
			// The two callbacks run when a DataCleanRun is added to or removed from this set. This
			// updates the child's reference to its tracker along with the collection, without the
			// caller having to set both ends.
			_DataCleanRuns = new EntitySet<DataCleanRun>(new Action<DataCleanRun>(this.attach_DataCleanRuns), new Action<DataCleanRun>(this.detach_DataCleanRuns));
		}
		
		/// <summary>
		/// This is the identity primary key, so the database assigns the value. AutoSync.OnInsert
		/// makes LINQ to SQL read the generated value back into _Id after SubmitChanges inserts the
		/// row, which means a new tracker holds 0 until then.
		/// </summary>
		[Column(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Comparing before assigning means that setting the value the property already
				// holds raises neither event.
				if ((this._Id != value))
				{
					// PropertyChanging is raised while the field still holds the old value, so a
					// subscriber such as a tracking DataContext can capture that value. Reversing
					// these two lines would let a subscriber see the new value as the original.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// The column is NOT NULL and the mapping sets CanBeNull=false, but the field is null after
		/// construction. Description therefore has to be assigned before the row is inserted, or
		/// the database refuses the insert.
		/// </summary>
		[Column(Storage="_Description", DbType="NVarChar(MAX) NOT NULL", CanBeNull=false)]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				// String != compares the contents, so assigning an equal string that is a
				// different instance raises no events. Going from null to an empty string counts
				// as a change.
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[Column(Storage="_StartSearchRun", DbType="DateTime")]
		public System.Nullable<System.DateTime> StartSearchRun
		{
			get
			{
				return this._StartSearchRun;
			}
			set
			{
				// The lifted != on Nullable<DateTime> treats two nulls as equal and treats null
				// against any value as different. Setting null when the field is already null
				// raises nothing, while changing null to any DateTime raises both events.
				if ((this._StartSearchRun != value))
				{
					this.SendPropertyChanging();
					this._StartSearchRun = value;
					this.SendPropertyChanged("StartSearchRun");
				}
			}
		}
		
		[Column(Storage="_SearchActivityOlderThan", DbType="DateTime")]
		public System.Nullable<System.DateTime> SearchActivityOlderThan
		{
			get
			{
				return this._SearchActivityOlderThan;
			}
			set
			{
				if ((this._SearchActivityOlderThan != value))
				{
					this.SendPropertyChanging();
					this._SearchActivityOlderThan = value;
					this.SendPropertyChanged("SearchActivityOlderThan");
				}
			}
		}
		
		[Column(Storage="_SearchAccounts", DbType="NVarChar(MAX)")]
		public string SearchAccounts
		{
			get
			{
				return this._SearchAccounts;
			}
			set
			{
				if ((this._SearchAccounts != value))
				{
					this.SendPropertyChanging();
					this._SearchAccounts = value;
					this.SendPropertyChanged("SearchAccounts");
				}
			}
		}
		
		/// <summary>
		/// A Bit column without NOT NULL maps to bool?, which has three states. Changing false to
		/// null counts as a change, even though neither value reads as true.
		/// </summary>
		[Column(Storage="_SearchLiveAccounts", DbType="Bit")]
		public System.Nullable<bool> SearchLiveAccounts
		{
			get
			{
				return this._SearchLiveAccounts;
			}
			set
			{
				if ((this._SearchLiveAccounts != value))
				{
					this.SendPropertyChanging();
					this._SearchLiveAccounts = value;
					this.SendPropertyChanged("SearchLiveAccounts");
				}
			}
		}
		
		/// <summary>
		/// A Bit NOT NULL column maps to a plain bool, so a newly constructed tracker holds false
		/// here until the value is set.
		/// </summary>
		[Column(Storage="_ExcludeTransactionsAndInvoices", DbType="Bit NOT NULL")]
		public bool ExcludeTransactionsAndInvoices
		{
			get
			{
				return this._ExcludeTransactionsAndInvoices;
			}
			set
			{
				if ((this._ExcludeTransactionsAndInvoices != value))
				{
					this.SendPropertyChanging();
					this._ExcludeTransactionsAndInvoices = value;
					this.SendPropertyChanged("ExcludeTransactionsAndInvoices");
				}
			}
		}
		
		[Column(Storage="_ResetPreviousResults", DbType="Bit")]
		public System.Nullable<bool> ResetPreviousResults
		{
			get
			{
				return this._ResetPreviousResults;
			}
			set
			{
				if ((this._ResetPreviousResults != value))
				{
					this.SendPropertyChanging();
					this._ResetPreviousResults = value;
					this.SendPropertyChanged("ResetPreviousResults");
				}
			}
		}
		
		[Column(Storage="_StartClearDownRun", DbType="DateTime")]
		public System.Nullable<System.DateTime> StartClearDownRun
		{
			get
			{
				return this._StartClearDownRun;
			}
			set
			{
				if ((this._StartClearDownRun != value))
				{
					this.SendPropertyChanging();
					this._StartClearDownRun = value;
					this.SendPropertyChanged("StartClearDownRun");
				}
			}
		}
		
		[Column(Storage="_KeepAccounts", DbType="NVarChar(MAX)")]
		public string KeepAccounts
		{
			get
			{
				return this._KeepAccounts;
			}
			set
			{
				if ((this._KeepAccounts != value))
				{
					this.SendPropertyChanging();
					this._KeepAccounts = value;
					this.SendPropertyChanged("KeepAccounts");
				}
			}
		}
		
		[Column(Storage="_SearchComplete", DbType="Bit NOT NULL")]
		public bool SearchComplete
		{
			get
			{
				return this._SearchComplete;
			}
			set
			{
				if ((this._SearchComplete != value))
				{
					this.SendPropertyChanging();
					this._SearchComplete = value;
					this.SendPropertyChanged("SearchComplete");
				}
			}
		}
		
		/// <summary>
		/// Each Clear flag, like SearchComplete and ClearDownComplete, is a plain bool on a Bit NOT
		/// NULL column. A fresh object therefore starts with every one of these flags false, and
		/// the database can never hold null for them.
		/// </summary>
		[Column(Storage="_ClearAccounts", DbType="Bit NOT NULL")]
		public bool ClearAccounts
		{
			get
			{
				return this._ClearAccounts;
			}
			set
			{
				if ((this._ClearAccounts != value))
				{
					this.SendPropertyChanging();
					this._ClearAccounts = value;
					this.SendPropertyChanged("ClearAccounts");
				}
			}
		}
		
		[Column(Storage="_ClearAddresses", DbType="Bit NOT NULL")]
		public bool ClearAddresses
		{
			get
			{
				return this._ClearAddresses;
			}
			set
			{
				if ((this._ClearAddresses != value))
				{
					this.SendPropertyChanging();
					this._ClearAddresses = value;
					this.SendPropertyChanged("ClearAddresses");
				}
			}
		}
		
		[Column(Storage="_ClearContacts", DbType="Bit NOT NULL")]
		public bool ClearContacts
		{
			get
			{
				return this._ClearContacts;
			}
			set
			{
				if ((this._ClearContacts != value))
				{
					this.SendPropertyChanging();
					this._ClearContacts = value;
					this.SendPropertyChanged("ClearContacts");
				}
			}
		}
		
		[Column(Storage="_ClearQuotes", DbType="Bit NOT NULL")]
		public bool ClearQuotes
		{
			get
			{
				return this._ClearQuotes;
			}
			set
			{
				if ((this._ClearQuotes != value))
				{
					this.SendPropertyChanging();
					this._ClearQuotes = value;
					this.SendPropertyChanged("ClearQuotes");
				}
			}
		}
		
		[Column(Storage="_ClearBatches", DbType="Bit NOT NULL")]
		public bool ClearBatches
		{
			get
			{
				return this._ClearBatches;
			}
			set
			{
				if ((this._ClearBatches != value))
				{
					this.SendPropertyChanging();
					this._ClearBatches = value;
					this.SendPropertyChanged("ClearBatches");
				}
			}
		}
		
		[Column(Storage="_ClearSkipOrders", DbType="Bit NOT NULL")]
		public bool ClearSkipOrders
		{
			get
			{
				return this._ClearSkipOrders;
			}
			set
			{
				if ((this._ClearSkipOrders != value))
				{
					this.SendPropertyChanging();
					this._ClearSkipOrders = value;
					this.SendPropertyChanged("ClearSkipOrders");
				}
			}
		}
		
		[Column(Storage="_ClearSkipJobs", DbType="Bit NOT NULL")]
		public bool ClearSkipJobs
		{
			get
			{
				return this._ClearSkipJobs;
			}
			set
			{
				if ((this._ClearSkipJobs != value))
				{
					this.SendPropertyChanging();
					this._ClearSkipJobs = value;
					this.SendPropertyChanged("ClearSkipJobs");
				}
			}
		}
		
		[Column(Storage="_ClearMaterialOrders", DbType="Bit NOT NULL")]
		public bool ClearMaterialOrders
		{
			get
			{
				return this._ClearMaterialOrders;
			}
			set
			{
				if ((this._ClearMaterialOrders != value))
				{
					this.SendPropertyChanging();
					this._ClearMaterialOrders = value;
					this.SendPropertyChanged("ClearMaterialOrders");
				}
			}
		}
		
		[Column(Storage="_ClearMaterialJobs", DbType="Bit NOT NULL")]
		public bool ClearMaterialJobs
		{
			get
			{
				return this._ClearMaterialJobs;
			}
			set
			{
				if ((this._ClearMaterialJobs != value))
				{
					this.SendPropertyChanging();
					this._ClearMaterialJobs = value;
					this.SendPropertyChanged("ClearMaterialJobs");
				}
			}
		}
		
		[Column(Storage="_ClearWeighbridgeJobs", DbType="Bit NOT NULL")]
		public bool ClearWeighbridgeJobs
		{
			get
			{
				return this._ClearWeighbridgeJobs;
			}
			set
			{
				if ((this._ClearWeighbridgeJobs != value))
				{
					this.SendPropertyChanging();
					this._ClearWeighbridgeJobs = value;
					this.SendPropertyChanged("ClearWeighbridgeJobs");
				}
			}
		}
		
		[Column(Storage="_ClearRMCOrders", DbType="Bit NOT NULL")]
		public bool ClearRMCOrders
		{
			get
			{
				return this._ClearRMCOrders;
			}
			set
			{
				if ((this._ClearRMCOrders != value))
				{
					this.SendPropertyChanging();
					this._ClearRMCOrders = value;
					this.SendPropertyChanged("ClearRMCOrders");
				}
			}
		}
		
		[Column(Storage="_ClearRMCJobs", DbType="Bit NOT NULL")]
		public bool ClearRMCJobs
		{
			get
			{
				return this._ClearRMCJobs;
			}
			set
			{
				if ((this._ClearRMCJobs != value))
				{
					this.SendPropertyChanging();
					this._ClearRMCJobs = value;
					this.SendPropertyChanged("ClearRMCJobs");
				}
			}
		}
		
		[Column(Storage="_ClearContracts", DbType="Bit NOT NULL")]
		public bool ClearContracts
		{
			get
			{
				return this._ClearContracts;
			}
			set
			{
				if ((this._ClearContracts != value))
				{
					this.SendPropertyChanging();
					this._ClearContracts = value;
					this.SendPropertyChanged("ClearContracts");
				}
			}
		}
		
		[Column(Storage="_ClearCollections", DbType="Bit NOT NULL")]
		public bool ClearCollections
		{
			get
			{
				return this._ClearCollections;
			}
			set
			{
				if ((this._ClearCollections != value))
				{
					this.SendPropertyChanging();
					this._ClearCollections = value;
					this.SendPropertyChanged("ClearCollections");
				}
			}
		}
		
		[Column(Storage="_ClearTransactions", DbType="Bit NOT NULL")]
		public bool ClearTransactions
		{
			get
			{
				return this._ClearTransactions;
			}
			set
			{
				if ((this._ClearTransactions != value))
				{
					this.SendPropertyChanging();
					this._ClearTransactions = value;
					this.SendPropertyChanged("ClearTransactions");
				}
			}
		}
		
		[Column(Storage="_ClearInvoices", DbType="Bit NOT NULL")]
		public bool ClearInvoices
		{
			get
			{
				return this._ClearInvoices;
			}
			set
			{
				if ((this._ClearInvoices != value))
				{
					this.SendPropertyChanging();
					this._ClearInvoices = value;
					this.SendPropertyChanged("ClearInvoices");
				}
			}
		}
		
		[Column(Storage="_ClearPayments", DbType="Bit NOT NULL")]
		public bool ClearPayments
		{
			get
			{
				return this._ClearPayments;
			}
			set
			{
				if ((this._ClearPayments != value))
				{
					this.SendPropertyChanging();
					this._ClearPayments = value;
					this.SendPropertyChanged("ClearPayments");
				}
			}
		}
		
		[Column(Storage="_ClearCreditCardTransactions", DbType="Bit NOT NULL")]
		public bool ClearCreditCardTransactions
		{
			get
			{
				return this._ClearCreditCardTransactions;
			}
			set
			{
				if ((this._ClearCreditCardTransactions != value))
				{
					this.SendPropertyChanging();
					this._ClearCreditCardTransactions = value;
					this.SendPropertyChanged("ClearCreditCardTransactions");
				}
			}
		}
		
		[Column(Storage="_ClearDownComplete", DbType="Bit NOT NULL")]
		public bool ClearDownComplete
		{
			get
			{
				return this._ClearDownComplete;
			}
			set
			{
				if ((this._ClearDownComplete != value))
				{
					this.SendPropertyChanging();
					this._ClearDownComplete = value;
					this.SendPropertyChanged("ClearDownComplete");
				}
			}
		}
		
		[Column(Storage="_Created", DbType="DateTime NOT NULL")]
		public System.DateTime Created
		{
			get
			{
				return this._Created;
			}
			set
			{
				// DateTime equality compares ticks only and ignores Kind. Replacing a local value
				// with a UTC value that has the same ticks counts as no change and raises no
				// events.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		/// <summary>
		/// The setter does not check the NVarChar(250) length. The limit is applied only by the
		/// database when the row is submitted.
		/// </summary>
		[Column(Storage="_CreatedBy", DbType="NVarChar(250) NOT NULL", CanBeNull=false)]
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
		
		[Column(Storage="_Deleted", DbType="Bit NOT NULL")]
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
		/// Nothing in this class updates LastModified or LastModifiedBy when other properties
		/// change. Both hold only what the caller assigns.
		/// </summary>
		[Column(Storage="_LastModified", DbType="DateTime NOT NULL")]
		public System.DateTime LastModified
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
		
		[Column(Storage="_LastModifiedBy", DbType="NVarChar(250) NOT NULL", CanBeNull=false)]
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
		
		/// <summary>
		/// ThisKey Id and OtherKey TrackerId join this row's Id to DataCleanRun.TrackerId, which is
		/// how LINQ to SQL fills this set.
		/// </summary>
		[Association(Name="DataCleanRunTracker_DataCleanRun", Storage="_DataCleanRuns", ThisKey="Id", OtherKey="TrackerId")]
		public EntitySet<DataCleanRun> DataCleanRuns
		{
			get
			{
				return this._DataCleanRuns;
			}
			set
			{
				// Assign replaces the set's contents with the given items instead of swapping the
				// reference. Because of this, the attach and detach callbacks still run for the
				// entries that are added and removed.
				this._DataCleanRuns.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The method is virtual so a subclass can intercept the notification. The null check skips
		/// raising the event when there are no subscribers.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new arguments object carrying the property name is created for each change, unlike the
		/// shared empty arguments used for PropertyChanging.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by the EntitySet when an entity joins DataCleanRuns. It raises PropertyChanging
		/// on the tracker, then points the child's DataCleanRunTracker at this object so both ends
		/// of the association agree.
		/// </summary>
		private void attach_DataCleanRuns(DataCleanRun entity)
		{
			this.SendPropertyChanging();
			entity.DataCleanRunTracker = this;
		}
		
		/// <summary>
		/// The counterpart of attach. After raising PropertyChanging, it sets the child's
		/// DataCleanRunTracker to null so a removed run no longer refers to this tracker.
		/// </summary>
		private void detach_DataCleanRuns(DataCleanRun entity)
		{
			this.SendPropertyChanging();
			entity.DataCleanRunTracker = null;
		}
	}
}
#pragma warning restore 1591
