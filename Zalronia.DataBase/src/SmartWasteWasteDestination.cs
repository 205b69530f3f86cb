/*
 * Maps one row of the dbo.SmartWasteWasteDestination table for LINQ to SQL and reports every
 * property change through the changing and changed events, which a DataContext change tracker can
 * listen to. Scalar column properties store their values in backing fields named by each column
 * attribute. The Outlet and SmartWasteCompany references are held in EntityRef fields. Their
 * setters keep the matching foreign-key field and the other entity's SmartWasteWasteDestinations
 * collection in step with the reference. The raw key setters refuse changes once the matching
 * reference has been loaded or assigned.
 */
namespace Zalronia.DataBase {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SmartWasteWasteDestination")]
	public class SmartWasteWasteDestination : INotifyPropertyChanging, INotifyPropertyChanged {
		/// <summary>
		/// One shared instance is raised for every PropertyChanging event, so that event never
		/// names the property about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private bool _Deleted;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private int _OutletId;
		
		private System.Nullable<int> _SmartWasteCompanyId;
		
		private string _DestinationId;
		
		private string _DestinationName;
		
		private string _ParentWasteCarrierId;
		
		private EntityRef<SmartWasteCompany> _SmartWasteCompany;
		
		private EntityRef<Outlet> _Outlet;
		
		/// <summary>
		/// A default EntityRef has no entity and no deferred source, so HasLoadedOrAssignedValue
		/// starts false for both references.
		/// </summary>
		public SmartWasteWasteDestination() {
			this._SmartWasteCompany = default(EntityRef<SmartWasteCompany>);
			this._Outlet = default(EntityRef<Outlet>);
		}
		
		/// <summary>
		/// The identity value is produced by the database and read back after insert. Every column
		/// here uses UpdateCheck.Never, so updates never compare old values for concurrency.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public int Id {
			get {
				return this._Id;
			}
			set {
				// Each setter raises no events when the value is unchanged. PropertyChanging fires
				// before the write and PropertyChanged after it.
				if ((this._Id != value)) {
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Deleted {
			get {
				return this._Deleted;
			}
			set {
				if ((this._Deleted != value)) {
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime Created {
			get {
				return this._Created;
			}
			set {
				if ((this._Created != value)) {
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string CreatedBy {
			get {
				return this._CreatedBy;
			}
			set {
				if ((this._CreatedBy != value)) {
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastModified {
			get {
				return this._LastModified;
			}
			set {
				// Nullable comparison is lifted, so assigning null over null is treated as no
				// change.
				if ((this._LastModified != value)) {
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedBy {
			get {
				return this._LastModifiedBy;
			}
			set {
				if ((this._LastModifiedBy != value)) {
					this.SendPropertyChanging();
					this._LastModifiedBy = value;
					this.SendPropertyChanged("LastModifiedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int OutletId {
			get {
				return this._OutletId;
			}
			set {
				if ((this._OutletId != value)) {
					// Once Outlet has been loaded or assigned, the key cannot be changed here and
					// an exception is thrown. Change the Outlet reference instead, which rewrites
					// this field itself.
					if (this._Outlet.HasLoadedOrAssignedValue) {
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._OutletId = value;
					this.SendPropertyChanged("OutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteCompanyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SmartWasteCompanyId {
			get {
				return this._SmartWasteCompanyId;
			}
			set {
				if ((this._SmartWasteCompanyId != value)) {
					// As with OutletId, the key is locked once the SmartWasteCompany reference
					// holds a loaded or assigned value.
					if (this._SmartWasteCompany.HasLoadedOrAssignedValue) {
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SmartWasteCompanyId = value;
					this.SendPropertyChanged("SmartWasteCompanyId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DestinationId", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string DestinationId {
			get {
				return this._DestinationId;
			}
			set {
				if ((this._DestinationId != value)) {
					this.SendPropertyChanging();
					this._DestinationId = value;
					this.SendPropertyChanged("DestinationId");
				}
			}
		}
		
		/// <summary>
		/// This is the only text column mapped as NVarChar(MAX). The others are limited to 250
		/// characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DestinationName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DestinationName {
			get {
				return this._DestinationName;
			}
			set {
				if ((this._DestinationName != value)) {
					this.SendPropertyChanging();
					this._DestinationName = value;
					this.SendPropertyChanged("DestinationName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentWasteCarrierId", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string ParentWasteCarrierId {
			get {
				return this._ParentWasteCarrierId;
			}
			set {
				if ((this._ParentWasteCarrierId != value)) {
					this.SendPropertyChanging();
					this._ParentWasteCarrierId = value;
					this.SendPropertyChanged("ParentWasteCarrierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SmartWasteCompany_SmartWasteWasteDestination", Storage="_SmartWasteCompany", ThisKey="SmartWasteCompanyId", OtherKey="Id", IsForeignKey=true)]
		public SmartWasteCompany SmartWasteCompany {
			get {
				return this._SmartWasteCompany.Entity;
			}
			set {
				SmartWasteCompany previousValue = this._SmartWasteCompany.Entity;
				// The body also runs when the new value equals the old one, as long as the
				// reference is not yet loaded or assigned. For example, assigning null to an
				// untouched reference still marks it assigned and sets the key to null.
				if (((previousValue != value) 
							|| (this._SmartWasteCompany.HasLoadedOrAssignedValue == false))) {
					this.SendPropertyChanging();
					if ((previousValue != null)) {
						// The reference is cleared before leaving the old company's collection, so
						// any call back into this setter from that collection finds nothing left
						// to detach.
						this._SmartWasteCompany.Entity = null;
						previousValue.SmartWasteWasteDestinations.Remove(this);
					}
					this._SmartWasteCompany.Entity = value;
					if ((value != null)) {
						value.SmartWasteWasteDestinations.Add(this);
						// The backing field is written directly because the SmartWasteCompanyId
						// setter would throw now that the reference is assigned. For example,
						// assigning a company whose Id is 7 sets the key to 7 without a
						// SmartWasteCompanyId change event.
						this._SmartWasteCompanyId = value.Id;
					}
					else {
						// Detaching the company leaves the nullable key empty rather than pointing
						// at the old row.
						this._SmartWasteCompanyId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SmartWasteCompany");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_SmartWasteWasteDestination", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet {
			get {
				return this._Outlet.Entity;
			}
			set {
				Outlet previousValue = this._Outlet.Entity;
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false))) {
					this.SendPropertyChanging();
					if ((previousValue != null)) {
						this._Outlet.Entity = null;
						previousValue.SmartWasteWasteDestinations.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null)) {
						value.SmartWasteWasteDestinations.Add(this);
						// The key is copied from the outlet's current Id, so an outlet that has
						// not been inserted yet supplies whatever Id it holds at this moment.
						this._OutletId = value.Id;
					}
					else {
						// OutletId is not nullable, so clearing Outlet sets the key to 0 instead
						// of null.
						this._OutletId = default(int);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised with the shared empty arguments, and only when a handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging() {
			if ((this.PropertyChanging != null)) {
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, each changed event gets new arguments carrying the property
		/// name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName) {
			if ((this.PropertyChanged != null)) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
