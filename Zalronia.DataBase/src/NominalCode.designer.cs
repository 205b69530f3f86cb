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
	/// Represents a NominalCode entity
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.NominalCode")]
	public class NominalCode : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _Order;
		
		private System.Nullable<bool> _ACorCS;
		
		private string _ProdSaleNomAc;
		
		private string _ProdSaleNomCC;
		
		private string _ProdSaleNomDep;
		
		private string _ProdCostNomAc;
		
		private string _ProdCostNomCC;
		
		private string _ProdCostNomDep;
		
		private string _HaulSellNomAc;
		
		private string _HaulSellNomCC;
		
		private string _HaulSellNomDep;
		
		private string _HaulCostNomAc;
		
		private string _HaulCostNomCC;
		
		private string _HaulCostNomDep;
		
		private string _TaxSellNomAc;
		
		private string _TaxSellNomCC;
		
		private string _TaxSellNomDep;
		
		private string _TaxCostNomAc;
		
		private string _TaxCostNomCC;
		
		private string _TaxCostNomDep;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private string _CompanyCode;
		
		private string _Notes;
		
		private System.Nullable<int> _CompanyId;
		
		private EntitySet<NominalParamater> _NominalParamaters;
		
		private EntityRef<Company> _Company;

		public NominalCode()
		{
			this._NominalParamaters = new EntitySet<NominalParamater>(new Action<NominalParamater>(this.attach_NominalParamaters), new Action<NominalParamater>(this.detach_NominalParamaters));
			this._Company = default(EntityRef<Company>);
			this._ACorCS = false;
		}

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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[Order]", Storage="_Order", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Order
		{
			get
			{
				return this._Order;
			}
			set
			{
				if ((this._Order != value))
				{
					this.SendPropertyChanging();
					this._Order = value;
					this.SendPropertyChanged("Order");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ACorCS", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> ACorCS
		{
			get
			{
				return this._ACorCS;
			}
			set
			{
				if ((this._ACorCS != value))
				{
					this.SendPropertyChanging();
					this._ACorCS = value;
					this.SendPropertyChanged("ACorCS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProdSaleNomAc", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string ProdSaleNomAc
		{
			get
			{
				return this._ProdSaleNomAc;
			}
			set
			{
				if ((this._ProdSaleNomAc != value))
				{
					this.SendPropertyChanging();
					this._ProdSaleNomAc = value;
					this.SendPropertyChanged("ProdSaleNomAc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProdSaleNomCC", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string ProdSaleNomCC
		{
			get
			{
				return this._ProdSaleNomCC;
			}
			set
			{
				if ((this._ProdSaleNomCC != value))
				{
					this.SendPropertyChanging();
					this._ProdSaleNomCC = value;
					this.SendPropertyChanged("ProdSaleNomCC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProdSaleNomDep", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string ProdSaleNomDep
		{
			get
			{
				return this._ProdSaleNomDep;
			}
			set
			{
				if ((this._ProdSaleNomDep != value))
				{
					this.SendPropertyChanging();
					this._ProdSaleNomDep = value;
					this.SendPropertyChanged("ProdSaleNomDep");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProdCostNomAc", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string ProdCostNomAc
		{
			get
			{
				return this._ProdCostNomAc;
			}
			set
			{
				if ((this._ProdCostNomAc != value))
				{
					this.SendPropertyChanging();
					this._ProdCostNomAc = value;
					this.SendPropertyChanged("ProdCostNomAc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProdCostNomCC", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string ProdCostNomCC
		{
			get
			{
				return this._ProdCostNomCC;
			}
			set
			{
				if ((this._ProdCostNomCC != value))
				{
					this.SendPropertyChanging();
					this._ProdCostNomCC = value;
					this.SendPropertyChanged("ProdCostNomCC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProdCostNomDep", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string ProdCostNomDep
		{
			get
			{
				return this._ProdCostNomDep;
			}
			set
			{
				if ((this._ProdCostNomDep != value))
				{
					this.SendPropertyChanging();
					this._ProdCostNomDep = value;
					this.SendPropertyChanged("ProdCostNomDep");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulSellNomAc", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string HaulSellNomAc
		{
			get
			{
				return this._HaulSellNomAc;
			}
			set
			{
				if ((this._HaulSellNomAc != value))
				{
					this.SendPropertyChanging();
					this._HaulSellNomAc = value;
					this.SendPropertyChanged("HaulSellNomAc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulSellNomCC", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string HaulSellNomCC
		{
			get
			{
				return this._HaulSellNomCC;
			}
			set
			{
				if ((this._HaulSellNomCC != value))
				{
					this.SendPropertyChanging();
					this._HaulSellNomCC = value;
					this.SendPropertyChanged("HaulSellNomCC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulSellNomDep", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string HaulSellNomDep
		{
			get
			{
				return this._HaulSellNomDep;
			}
			set
			{
				if ((this._HaulSellNomDep != value))
				{
					this.SendPropertyChanging();
					this._HaulSellNomDep = value;
					this.SendPropertyChanged("HaulSellNomDep");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulCostNomAc", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string HaulCostNomAc
		{
			get
			{
				return this._HaulCostNomAc;
			}
			set
			{
				if ((this._HaulCostNomAc != value))
				{
					this.SendPropertyChanging();
					this._HaulCostNomAc = value;
					this.SendPropertyChanged("HaulCostNomAc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulCostNomCC", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string HaulCostNomCC
		{
			get
			{
				return this._HaulCostNomCC;
			}
			set
			{
				if ((this._HaulCostNomCC != value))
				{
					this.SendPropertyChanging();
					this._HaulCostNomCC = value;
					this.SendPropertyChanged("HaulCostNomCC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulCostNomDep", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string HaulCostNomDep
		{
			get
			{
				return this._HaulCostNomDep;
			}
			set
			{
				if ((this._HaulCostNomDep != value))
				{
					this.SendPropertyChanging();
					this._HaulCostNomDep = value;
					this.SendPropertyChanged("HaulCostNomDep");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxSellNomAc", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string TaxSellNomAc
		{
			get
			{
				return this._TaxSellNomAc;
			}
			set
			{
				if ((this._TaxSellNomAc != value))
				{
					this.SendPropertyChanging();
					this._TaxSellNomAc = value;
					this.SendPropertyChanged("TaxSellNomAc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxSellNomCC", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string TaxSellNomCC
		{
			get
			{
				return this._TaxSellNomCC;
			}
			set
			{
				if ((this._TaxSellNomCC != value))
				{
					this.SendPropertyChanging();
					this._TaxSellNomCC = value;
					this.SendPropertyChanged("TaxSellNomCC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxSellNomDep", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string TaxSellNomDep
		{
			get
			{
				return this._TaxSellNomDep;
			}
			set
			{
				if ((this._TaxSellNomDep != value))
				{
					this.SendPropertyChanging();
					this._TaxSellNomDep = value;
					this.SendPropertyChanged("TaxSellNomDep");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxCostNomAc", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string TaxCostNomAc
		{
			get
			{
				return this._TaxCostNomAc;
			}
			set
			{
				if ((this._TaxCostNomAc != value))
				{
					this.SendPropertyChanging();
					this._TaxCostNomAc = value;
					this.SendPropertyChanged("TaxCostNomAc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxCostNomCC", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string TaxCostNomCC
		{
			get
			{
				return this._TaxCostNomCC;
			}
			set
			{
				if ((this._TaxCostNomCC != value))
				{
					this.SendPropertyChanging();
					this._TaxCostNomCC = value;
					this.SendPropertyChanged("TaxCostNomCC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxCostNomDep", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string TaxCostNomDep
		{
			get
			{
				return this._TaxCostNomDep;
			}
			set
			{
				if ((this._TaxCostNomDep != value))
				{
					this.SendPropertyChanging();
					this._TaxCostNomDep = value;
					this.SendPropertyChanged("TaxCostNomDep");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyCode", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public string CompanyCode
		{
			get
			{
				return this._CompanyCode;
			}
			set
			{
				if ((this._CompanyCode != value))
				{
					this.SendPropertyChanging();
					this._CompanyCode = value;
					this.SendPropertyChanged("CompanyCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="nvarchar(Max)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CompanyId
		{
			get
			{
				return this._CompanyId;
			}
			set
			{
				if ((this._CompanyId != value))
				{
					if (this._Company.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="NominalCode_NominalParamater", Storage="_NominalParamaters", ThisKey="Id", OtherKey="NominalCodeId")]
		public EntitySet<NominalParamater> NominalParamaters
		{
			get
			{
				return this._NominalParamaters;
			}
			set
			{
				this._NominalParamaters.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_NominalCode", Storage="_Company", ThisKey="CompanyId", OtherKey="Id", IsForeignKey=true)]
		public Company Company
		{
			get
			{
				return this._Company.Entity;
			}
			set
			{
				if ((this._Company.Entity != value))
				{
					this.SendPropertyChanging();
					this._Company.Entity = value;
					if ((value != null))
					{
						this._CompanyId = value.Id;
					}
					else
					{
						this._CompanyId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Company");
				}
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

		private void attach_NominalParamaters(NominalParamater entity)
		{
			this.SendPropertyChanging();
			entity.NominalCode = this;
		}

		private void detach_NominalParamaters(NominalParamater entity)
		{
			this.SendPropertyChanging();
			entity.NominalCode = null;
		}
	}
}
#pragma warning restore 1591
