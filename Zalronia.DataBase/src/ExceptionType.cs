/*
 * Maps one row of the dbo.ExceptionType table as a LINQ to SQL entity that reports changes to its
 * data context. Each scalar property keeps its value in a private field. Its setter does nothing
 * when the value is unchanged. Otherwise it calls a partial Changing hook, raises
 * PropertyChanging, stores the value, raises PropertyChanged with the property name, and then
 * calls a partial Changed hook. Six EntitySet collections hold child rows whose foreign keys point
 * at Id. The constructor gives each set attach and detach callbacks, so adding or removing a child
 * sets or clears that child's reference back to this instance.
 */
#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ExceptionType")]
	public partial class ExceptionType : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with no property name, reused by every PropertyChanging
		/// notification so that no object is allocated per change. Listeners therefore cannot tell
		/// from it which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Holds the identity key. It reads 0 on a new instance until an insert copies back the
		/// value the database generated.
		/// </summary>
		private int _Id;
		
		private string _Description;
		
		private System.Nullable<int> _WasteTypeId;
		
		private bool _CollectionPossible;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedUser;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private bool _RequireImage;
		
		private bool _EmailCustomer;
		
		private bool _RaiseNotification;
		
		private string _MobileApplicationTypes;
		
		private bool _FeedbackRequired;

    /// <summary>
    /// Child collections are created once in the constructor and the field is never reassigned; the
    /// association setters below only replace the contents.
    /// </summary>
    private EntitySet<MaterialJob> _MaterialJobs;

    private EntitySet<SkipJob> _SkipJobs;

    private EntitySet<Collection> _Collections;

    private EntitySet<WeighbridgeJob> _WeighbridgeJobs;

    private EntitySet<CaseFlow> _CaseFlows;

    private EntitySet<JobException> _JobExceptions;

    #region Extensibility Method Definitions
    /// <summary>
    /// Partial hooks for each property. When no other part of the class implements one, the
    /// compiler removes its calls, so the setters cost nothing extra. Changing hooks receive the
    /// incoming value while the field still holds the old one. If a Changing hook throws, no events
    /// are raised and the field keeps its old value.
    /// </summary>
    partial void OnIdChanging(int value);
    partial void OnIdChanged();
    partial void OnDescriptionChanging(string value);
    partial void OnDescriptionChanged();
    partial void OnWasteTypeIdChanging(System.Nullable<int> value);
    partial void OnWasteTypeIdChanged();
    partial void OnCollectionPossibleChanging(bool value);
    partial void OnCollectionPossibleChanged();
    partial void OnLastModifiedChanging(System.Nullable<System.DateTime> value);
    partial void OnLastModifiedChanged();
    partial void OnLastModifiedUserChanging(string value);
    partial void OnLastModifiedUserChanged();
    partial void OnCreatedChanging(System.Nullable<System.DateTime> value);
    partial void OnCreatedChanged();
    partial void OnCreatedByChanging(string value);
    partial void OnCreatedByChanged();
    partial void OnDeletedChanging(bool value);
    partial void OnDeletedChanged();
    partial void OnRequireImageChanging(bool value);
    partial void OnRequireImageChanged();
    partial void OnEmailCustomerChanging(bool value);
    partial void OnEmailCustomerChanged();
    partial void OnRaiseNotificationChanging(bool value);
    partial void OnRaiseNotificationChanged();
    partial void OnMobileApplicationTypesChanging(string value);
    partial void OnMobileApplicationTypesChanged();
    partial void OnFeedbackRequiredChanging(bool value);
    partial void OnFeedbackRequiredChanged();
    #endregion

		/// <summary>
		/// Creates every EntitySet with its attach and detach callbacks. Without them, adding a
		/// MaterialJob to MaterialJobs would leave that job's WasteAnalysisExceptionType unset, and
		/// the two ends of the relation would disagree.
		/// </summary>
		public ExceptionType()
		{
			this._MaterialJobs = new EntitySet<MaterialJob>(new Action<MaterialJob>(this.attach_MaterialJobs), new Action<MaterialJob>(this.detach_MaterialJobs));
			this._SkipJobs = new EntitySet<SkipJob>(new Action<SkipJob>(this.attach_SkipJobs), new Action<SkipJob>(this.detach_SkipJobs));
			this._Collections = new EntitySet<Collection>(new Action<Collection>(this.attach_Collections), new Action<Collection>(this.detach_Collections));
			this._WeighbridgeJobs = new EntitySet<WeighbridgeJob>(new Action<WeighbridgeJob>(this.attach_WeighbridgeJobs), new Action<WeighbridgeJob>(this.detach_WeighbridgeJobs));
			this._CaseFlows = new EntitySet<CaseFlow>(new Action<CaseFlow>(this.attach_CaseFlows), new Action<CaseFlow>(this.detach_CaseFlows));
			this._JobExceptions = new EntitySet<JobException>(new Action<JobException>(this.attach_JobExceptions), new Action<JobException>(this.detach_JobExceptions));
		}
		
		/// <summary>
		/// Id is the database-generated identity primary key. AutoSync.OnInsert refreshes it after
		/// an insert. UpdateCheck.Never, which every column here uses, keeps the column out of the
		/// WHERE clause of optimistic-concurrency updates.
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
				// Equality guard: writing the current value, such as 5 over 5, raises no events
				// and runs no hooks, so the change tracker never records a write that changes
				// nothing.
				if ((this._Id != value))
				{
					this.OnIdChanging(value);
					// PropertyChanging must fire before the field is overwritten, because the
					// change tracker uses it to capture the original state of the entity.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				// String != compares by value, so assigning an equal string held in a different
				// instance counts as no change.
				if ((this._Description != value))
				{
					this.OnDescriptionChanging(value);
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
					this.OnDescriptionChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteTypeId
		{
			get
			{
				return this._WasteTypeId;
			}
			set
			{
				// Lifted comparison on Nullable<int>: null against 3 counts as a change, null
				// against null does not, and 3 against 3 does not.
				if ((this._WasteTypeId != value))
				{
					this.OnWasteTypeIdChanging(value);
					this.SendPropertyChanging();
					this._WasteTypeId = value;
					this.SendPropertyChanged("WasteTypeId");
					this.OnWasteTypeIdChanged();
				}
			}
		}
		
		/// <summary>
		/// CollectionPossible maps to a non-nullable bit column, so a new instance inserts false
		/// unless a caller sets the flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionPossible", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CollectionPossible
		{
			get
			{
				return this._CollectionPossible;
			}
			set
			{
				if ((this._CollectionPossible != value))
				{
					this.OnCollectionPossibleChanging(value);
					this.SendPropertyChanging();
					this._CollectionPossible = value;
					this.SendPropertyChanged("CollectionPossible");
					this.OnCollectionPossibleChanged();
				}
			}
		}
		
		/// <summary>
		/// LastModified, LastModifiedUser, Created and CreatedBy are plain columns. Nothing in this
		/// class fills them in, so whatever saves the entity must set them.
		/// </summary>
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
					this.OnLastModifiedChanging(value);
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
					this.OnLastModifiedChanged();
				}
			}
		}
		
		/// <summary>
		/// The database column holds at most 100 characters; this setter itself places no limit on
		/// the length.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedUser
		{
			get
			{
				return this._LastModifiedUser;
			}
			set
			{
				if ((this._LastModifiedUser != value))
				{
					this.OnLastModifiedUserChanging(value);
					this.SendPropertyChanging();
					this._LastModifiedUser = value;
					this.SendPropertyChanged("LastModifiedUser");
					this.OnLastModifiedUserChanged();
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
					this.OnCreatedChanging(value);
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
					this.OnCreatedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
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
					this.OnCreatedByChanging(value);
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
					this.OnCreatedByChanged();
				}
			}
		}
		
		/// <summary>
		/// Deleted is an ordinary bit column. Nothing in this class filters rows by it or reacts to
		/// it being set.
		/// </summary>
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
					this.OnDeletedChanging(value);
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
					this.OnDeletedChanged();
				}
			}
		}
		
		/// <summary>
		/// RequireImage, EmailCustomer and RaiseNotification map to bit columns and follow the same
		/// guard-then-notify setter pattern.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RequireImage", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool RequireImage
		{
			get
			{
				return this._RequireImage;
			}
			set
			{
				if ((this._RequireImage != value))
				{
					this.OnRequireImageChanging(value);
					this.SendPropertyChanging();
					this._RequireImage = value;
					this.SendPropertyChanged("RequireImage");
					this.OnRequireImageChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailCustomer", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool EmailCustomer
		{
			get
			{
				return this._EmailCustomer;
			}
			set
			{
				if ((this._EmailCustomer != value))
				{
					this.OnEmailCustomerChanging(value);
					this.SendPropertyChanging();
					this._EmailCustomer = value;
					this.SendPropertyChanged("EmailCustomer");
					this.OnEmailCustomerChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RaiseNotification", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool RaiseNotification
		{
			get
			{
				return this._RaiseNotification;
			}
			set
			{
				if ((this._RaiseNotification != value))
				{
					this.OnRaiseNotificationChanging(value);
					this.SendPropertyChanging();
					this._RaiseNotification = value;
					this.SendPropertyChanged("RaiseNotification");
					this.OnRaiseNotificationChanged();
				}
			}
		}
		
		/// <summary>
		/// MobileApplicationTypes is stored and compared as a single opaque string; no parsing or
		/// splitting takes place here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileApplicationTypes", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string MobileApplicationTypes
		{
			get
			{
				return this._MobileApplicationTypes;
			}
			set
			{
				if ((this._MobileApplicationTypes != value))
				{
					this.OnMobileApplicationTypesChanging(value);
					this.SendPropertyChanging();
					this._MobileApplicationTypes = value;
					this.SendPropertyChanged("MobileApplicationTypes");
					this.OnMobileApplicationTypesChanged();
				}
			}
		}
		
		/// <summary>
		/// The attribute gives no DbType, so the mapping relies only on the storage field, the
		/// member name and the bool CLR type.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FeedbackRequired", UpdateCheck=UpdateCheck.Never)]
		public bool FeedbackRequired
		{
			get
			{
				return this._FeedbackRequired;
			}
			set
			{
				if ((this._FeedbackRequired != value))
				{
					this.OnFeedbackRequiredChanging(value);
					this.SendPropertyChanging();
					this._FeedbackRequired = value;
					this.SendPropertyChanged("FeedbackRequired");
					this.OnFeedbackRequiredChanged();
				}
			}
		}
		
		/// <summary>
		/// Links Id to MaterialJob.WasteAnalysisExceptionTypeId. The setter copies the given items
		/// into the existing set with Assign rather than replacing the field, so the callbacks
		/// wired in the constructor stay in effect.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_MaterialJob", Storage="_MaterialJobs", ThisKey="Id", OtherKey="WasteAnalysisExceptionTypeId")]
		public EntitySet<MaterialJob> MaterialJobs
		{
			get
			{
				return this._MaterialJobs;
			}
			set
			{
				this._MaterialJobs.Assign(value);
			}
		}
		
		/// <summary>
		/// SkipJob and WeighbridgeJob rows link through WasteAnalysisExceptionTypeId, like
		/// MaterialJob.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_SkipJob", Storage="_SkipJobs", ThisKey="Id", OtherKey="WasteAnalysisExceptionTypeId")]
		public EntitySet<SkipJob> SkipJobs
		{
			get
			{
				return this._SkipJobs;
			}
			set
			{
				this._SkipJobs.Assign(value);
			}
		}
		
		/// <summary>
		/// Collection rows link through ExceptionTypeId, and their reference property is named
		/// ExceptionType rather than WasteAnalysisExceptionType.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_Collection", Storage="_Collections", ThisKey="Id", OtherKey="ExceptionTypeId")]
		public EntitySet<Collection> Collections
		{
			get
			{
				return this._Collections;
			}
			set
			{
				this._Collections.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_WeighbridgeJob", Storage="_WeighbridgeJobs", ThisKey="Id", OtherKey="WasteAnalysisExceptionTypeId")]
		public EntitySet<WeighbridgeJob> WeighbridgeJobs
		{
			get
			{
				return this._WeighbridgeJobs;
			}
			set
			{
				this._WeighbridgeJobs.Assign(value);
			}
		}
		
		/// <summary>
		/// CaseFlow rows use a foreign key named ExceptionId, unlike the other children, so a query
		/// or mapping written against this set must use that name.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_CaseFlow", Storage="_CaseFlows", ThisKey="Id", OtherKey="ExceptionId")]
		public EntitySet<CaseFlow> CaseFlows
		{
			get
			{
				return this._CaseFlows;
			}
			set
			{
				this._CaseFlows.Assign(value);
			}
		}
		
		/// <summary>
		/// JobException rows link through ExceptionTypeId, like Collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_JobException", Storage="_JobExceptions", ThisKey="Id", OtherKey="ExceptionTypeId")]
		public EntitySet<JobException> JobExceptions
		{
			get
			{
				return this._JobExceptions;
			}
			set
			{
				this._JobExceptions.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Sends the shared nameless args to all subscribers. When nothing is subscribed, for
		/// example on an entity no data context tracks, the call does nothing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike SendPropertyChanging, this creates new args for each call so that subscribers
		/// receive the name of the property that changed.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by the MaterialJobs set when a job is added. It first reports a pending change on
		/// this parent, then sets the job's back-reference, which passes the link on to the job's
		/// own setter.
		/// </summary>
		private void attach_MaterialJobs(MaterialJob entity)
		{
			this.SendPropertyChanging();
			entity.WasteAnalysisExceptionType = this;
		}
		
		/// <summary>
		/// Called when a job is removed from the set. It clears the job's back-reference so that
		/// the job no longer points at this instance.
		/// </summary>
		private void detach_MaterialJobs(MaterialJob entity)
		{
			this.SendPropertyChanging();
			entity.WasteAnalysisExceptionType = null;
		}
		
		/// <summary>
		/// Same attach and detach pair as MaterialJobs, applied to SkipJob's
		/// WasteAnalysisExceptionType.
		/// </summary>
		private void attach_SkipJobs(SkipJob entity)
		{
			this.SendPropertyChanging();
			entity.WasteAnalysisExceptionType = this;
		}
		
		private void detach_SkipJobs(SkipJob entity)
		{
			this.SendPropertyChanging();
			entity.WasteAnalysisExceptionType = null;
		}
		
		/// <summary>
		/// Collections and the later pairs set a property named ExceptionType on the child instead
		/// of WasteAnalysisExceptionType.
		/// </summary>
		private void attach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.ExceptionType = this;
		}
		
		private void detach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.ExceptionType = null;
		}
		
		/// <summary>
		/// Same pattern for WeighbridgeJob, through its WasteAnalysisExceptionType reference.
		/// </summary>
		private void attach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.WasteAnalysisExceptionType = this;
		}
		
		private void detach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.WasteAnalysisExceptionType = null;
		}
		
		/// <summary>
		/// CaseFlow is keyed by ExceptionId but is still linked through its ExceptionType reference
		/// property.
		/// </summary>
		private void attach_CaseFlows(CaseFlow entity)
		{
			this.SendPropertyChanging();
			entity.ExceptionType = this;
		}
		
		private void detach_CaseFlows(CaseFlow entity)
		{
			this.SendPropertyChanging();
			entity.ExceptionType = null;
		}
		
		/// <summary>
		/// JobException uses the same ExceptionType back-reference as Collection and CaseFlow.
		/// </summary>
		private void attach_JobExceptions(JobException entity)
		{
			this.SendPropertyChanging();
			entity.ExceptionType = this;
		}
		
		private void detach_JobExceptions(JobException entity)
		{
			// As in every detach callback, a change is reported on this parent before the child's
			// reference is set to null.
			this.SendPropertyChanging();
			entity.ExceptionType = null;
		}
	}
}
#pragma warning restore 1591
