/*
 * Maps one row of dbo.TradeSingleCharge to a change-tracked LINQ to SQL entity. The row holds a
 * product line with dates, a quantity, prices and totals, and it can be tied to an account,
 * address, unit of sale, VAT code and EWC code. Each plain column setter raises PropertyChanging
 * and PropertyChanged only when the value differs. Each of the five foreign-key columns has an
 * EntityRef partner. Its id setter refuses changes once the reference is loaded or assigned, and
 * its reference setter moves this charge between the old and new parent's TradeSingleCharges
 * collections and rewrites the id field. No arithmetic happens here: price, quantity and the Net,
 * VatTotal and Gross amounts are stored exactly as they are set.
 */
#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TradeSingleCharge")]
	public class TradeSingleCharge : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// All changing notifications share this instance. Its empty property name tells listeners
		/// only that this charge is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _AccountId;
		
		private System.Nullable<int> _AddressId;
		
		private System.DateTime _GeneratedTimestamp;
		
		private string _GeneratedBy;
		
		private string _Description;
		
		private System.DateTime _FromDate;
		
		private System.DateTime _ToDate;
		
		private int _ProductId;
		
		private string _ProductOverride;
		
		private int _ProductQty;
		
		private System.Nullable<int> _UnitOfSaleId;
		
		private System.Nullable<long> _TransactionId;
		
		private string _Notes;
		
		private System.Nullable<decimal> _PricePerUnit;
		
		private System.Nullable<decimal> _PricePerUnitOverride;
		
		private System.Nullable<int> _VatCodeId;
		
		private string _Frequency;
		
		private System.Nullable<decimal> _Net;
		
		private System.Nullable<decimal> _VatTotal;
		
		private System.Nullable<decimal> _Gross;
		
		private bool _Deleted;
		
		private System.Nullable<int> _EWCCodeId;
		
		private EntityRef<EWCCode> _EWCCode;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private EntityRef<VATCode> _VATCode;
		
		private EntityRef<Account> _Account;

		private EntityRef<Address> _Address;

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// All five references start with no loaded or assigned value. Until one of them is
		/// assigned or loaded, its matching id property can be set directly without throwing.
		/// </summary>
		public TradeSingleCharge()
		{
			this._EWCCode = default(EntityRef<EWCCode>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._VATCode = default(EntityRef<VATCode>);
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
		}
		
		/// <summary>
		/// The identity value comes from the database and is copied into _Id after the insert.
		/// Every column has UpdateCheck.Never, so updates find the row by this key alone.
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
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				// The pattern is the same for every foreign-key id here. If Account has been
				// loaded or assigned, any change to the key throws. For example, with Account
				// already set to account 12, setting AccountId = 15 throws, while setting
				// AccountId = 12 passes the equality test and does nothing. The Account setter is
				// the way to move the charge to another account.
				if ((this._AccountId != value))
				{
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				if ((this._AddressId != value))
				{
					if (this._Address.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		/// <summary>
		/// The column is NOT NULL and the property is a plain DateTime. A charge left unset carries
		/// DateTime.MinValue, which lies below the range of the SQL datetime type, so the insert
		/// fails unless a value is supplied.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GeneratedTimestamp", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime GeneratedTimestamp
		{
			get
			{
				return this._GeneratedTimestamp;
			}
			set
			{
				if ((this._GeneratedTimestamp != value))
				{
					this.SendPropertyChanging();
					this._GeneratedTimestamp = value;
					this.SendPropertyChanged("GeneratedTimestamp");
				}
			}
		}
		
		/// <summary>
		/// CanBeNull=false declares the column non-nullable to LINQ to SQL, but the setter itself
		/// accepts null without complaint. A null here only fails once the row reaches the
		/// database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GeneratedBy", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string GeneratedBy
		{
			get
			{
				return this._GeneratedBy;
			}
			set
			{
				if ((this._GeneratedBy != value))
				{
					this.SendPropertyChanging();
					this._GeneratedBy = value;
					this.SendPropertyChanged("GeneratedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		/// <summary>
		/// Both bounds are required columns with the same DateTime.MinValue concern. Nothing in
		/// this class checks that FromDate comes on or before ToDate.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromDate", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime FromDate
		{
			get
			{
				return this._FromDate;
			}
			set
			{
				if ((this._FromDate != value))
				{
					this.SendPropertyChanging();
					this._FromDate = value;
					this.SendPropertyChanged("FromDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToDate", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime ToDate
		{
			get
			{
				return this._ToDate;
			}
			set
			{
				if ((this._ToDate != value))
				{
					this.SendPropertyChanging();
					this._ToDate = value;
					this.SendPropertyChanged("ToDate");
				}
			}
		}
		
		/// <summary>
		/// This key has no EntityRef partner in this class. Changing it never throws, and no
		/// product object is kept in step with it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				if ((this._ProductId != value))
				{
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		/// <summary>
		/// A free-text column of at most 50 characters, separate from ProductId. Which of the two
		/// is shown or billed is decided outside this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductOverride", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string ProductOverride
		{
			get
			{
				return this._ProductOverride;
			}
			set
			{
				if ((this._ProductOverride != value))
				{
					this.SendPropertyChanging();
					this._ProductOverride = value;
					this.SendPropertyChanged("ProductOverride");
				}
			}
		}
		
		/// <summary>
		/// A required int. Zero or negative quantities are accepted, since no range check is made
		/// here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductQty", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int ProductQty
		{
			get
			{
				return this._ProductQty;
			}
			set
			{
				if ((this._ProductQty != value))
				{
					this.SendPropertyChanging();
					this._ProductQty = value;
					this.SendPropertyChanged("ProductQty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfSaleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitOfSaleId
		{
			get
			{
				return this._UnitOfSaleId;
			}
			set
			{
				if ((this._UnitOfSaleId != value))
				{
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitOfSaleId = value;
					this.SendPropertyChanged("UnitOfSaleId");
				}
			}
		}
		
		/// <summary>
		/// A bigint key with no association in this class. It can be set or cleared at any time
		/// without throwing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> TransactionId
		{
			get
			{
				return this._TransactionId;
			}
			set
			{
				if ((this._TransactionId != value))
				{
					this.SendPropertyChanging();
					this._TransactionId = value;
					this.SendPropertyChanged("TransactionId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Notes
		{
			get
			{
				return this._Notes;
			}
			set
			{
				if ((this._Notes != value))
				{
					this.SendPropertyChanging();
					this._Notes = value;
					this.SendPropertyChanged("Notes");
				}
			}
		}
		
		/// <summary>
		/// Money columns map to nullable decimal, so null stands for "no price" and is distinct
		/// from 0. The property keeps full decimal precision until the value is written, when the
		/// database's money scale applies.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PricePerUnit", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PricePerUnit
		{
			get
			{
				return this._PricePerUnit;
			}
			set
			{
				if ((this._PricePerUnit != value))
				{
					this.SendPropertyChanging();
					this._PricePerUnit = value;
					this.SendPropertyChanged("PricePerUnit");
				}
			}
		}
		
		/// <summary>
		/// Both the base price and the override are stored side by side. This class does not choose
		/// between them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PricePerUnitOverride", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PricePerUnitOverride
		{
			get
			{
				return this._PricePerUnitOverride;
			}
			set
			{
				if ((this._PricePerUnitOverride != value))
				{
					this.SendPropertyChanging();
					this._PricePerUnitOverride = value;
					this.SendPropertyChanged("PricePerUnitOverride");
				}
			}
		}
		
		/// <summary>
		/// The property is spelled VatCodeId while the association is VATCode. The mapping's
		/// ThisKey uses this exact spelling, so renaming either without updating the attribute
		/// breaks the link.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VatCodeId
		{
			get
			{
				return this._VatCodeId;
			}
			set
			{
				if ((this._VatCodeId != value))
				{
					if (this._VATCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VatCodeId = value;
					this.SendPropertyChanged("VatCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Frequency", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Frequency
		{
			get
			{
				return this._Frequency;
			}
			set
			{
				if ((this._Frequency != value))
				{
					this.SendPropertyChanging();
					this._Frequency = value;
					this.SendPropertyChanged("Frequency");
				}
			}
		}
		
		/// <summary>
		/// Net, VatTotal and Gross are independent stored values. Setting one does not recalculate
		/// the others or check them against PricePerUnit × ProductQty.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Net", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Net
		{
			get
			{
				return this._Net;
			}
			set
			{
				if ((this._Net != value))
				{
					this.SendPropertyChanging();
					this._Net = value;
					this.SendPropertyChanged("Net");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatTotal", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> VatTotal
		{
			get
			{
				return this._VatTotal;
			}
			set
			{
				if ((this._VatTotal != value))
				{
					this.SendPropertyChanging();
					this._VatTotal = value;
					this.SendPropertyChanged("VatTotal");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Gross", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Gross
		{
			get
			{
				return this._Gross;
			}
			set
			{
				if ((this._Gross != value))
				{
					this.SendPropertyChanging();
					this._Gross = value;
					this.SendPropertyChanged("Gross");
				}
			}
		}
		
		/// <summary>
		/// A required bit. Setting it only flags the entity as modified, and the row is not removed
		/// by this property.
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
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EWCCodeId
		{
			get
			{
				return this._EWCCodeId;
			}
			set
			{
				if ((this._EWCCodeId != value))
				{
					if (this._EWCCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._EWCCodeId = value;
					this.SendPropertyChanged("EWCCodeId");
				}
			}
		}
		
		/// <summary>
		/// The link is matched on EWCCodeId = EWCCode.Id. The setter below is the same protocol
		/// that the UnitOfSale, VATCode, Account and Address setters follow.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_TradeSingleCharge", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
		public EWCCode EWCCode
		{
			get
			{
				return this._EWCCode.Entity;
			}
			set
			{
				EWCCode previousValue = this._EWCCode.Entity;
				// This also runs when the value is unchanged but the reference was never loaded or
				// assigned, so the first assignment of null still counts as assigned.
				if (((previousValue != value) 
							|| (this._EWCCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old parent's collection is told. A
						// re-entrant call with null then sees no previous value and an assigned
						// reference, so it does nothing.
						this._EWCCode.Entity = null;
						previousValue.TradeSingleCharges.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						value.TradeSingleCharges.Add(this);
						// The key field is written directly, because the EWCCodeId setter would
						// throw now that the reference holds a value. Assigning a code with Id 3
						// leaves _EWCCodeId = 3, and only "EWCCode" is announced.
						this._EWCCodeId = value.Id;
					}
					else
					{
						// Clearing the reference also clears the key, so the charge saves with no
						// EWC code.
						this._EWCCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_TradeSingleCharge", Storage="_UnitOfSale", ThisKey="UnitOfSaleId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._UnitOfSale.Entity = null;
						previousValue.TradeSingleCharges.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.TradeSingleCharges.Add(this);
						// As with the other references, the id is copied here with no separate
						// "UnitOfSaleId" change event.
						this._UnitOfSaleId = value.Id;
					}
					else
					{
						this._UnitOfSaleId = default(Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_TradeSingleCharge", Storage="_VATCode", ThisKey="VatCodeId", OtherKey="Id", IsForeignKey=true)]
		public VATCode VATCode
		{
			get
			{
				return this._VATCode.Entity;
			}
			set
			{
				VATCode previousValue = this._VATCode.Entity;
				if (((previousValue != value) 
							|| (this._VATCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._VATCode.Entity = null;
						previousValue.TradeSingleCharges.Remove(this);
					}
					this._VATCode.Entity = value;
					if ((value != null))
					{
						value.TradeSingleCharges.Add(this);
						// Only the _VatCodeId field is updated here. The VatCodeId property setter
						// is bypassed because it would throw.
						this._VatCodeId = value.Id;
					}
					else
					{
						this._VatCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("VATCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_TradeSingleCharge", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Account.Entity = null;
						previousValue.TradeSingleCharges.Remove(this);
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						value.TradeSingleCharges.Add(this);
						// Moving a charge from account 12 to account 15 removes it from the first
						// account's TradeSingleCharges, adds it to the second's and leaves
						// _AccountId = 15.
						this._AccountId = value.Id;
					}
					else
					{
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_TradeSingleCharge", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				if (((previousValue != value) 
							|| (this._Address.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Address.Entity = null;
						previousValue.TradeSingleCharges.Remove(this);
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						value.TradeSingleCharges.Add(this);
						// With an Address assigned, AddressId follows it, and the AddressId setter
						// refuses any direct change that disagrees.
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		/// <summary>
		/// The method is virtual so that a derived type can intercept notifications. Every setter
		/// calls it before writing, which lets the DataContext see the entity before the change.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new args object is made per call because, unlike the changing case, each event names
		/// the property that changed.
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
#pragma warning restore 1591
