/*
 * Maps a row of dbo.VATCode and exposes the rows that refer to it, each as an EntitySet keyed on
 * this Id: material and RMC order items, trade single charges, weighbridge template items, haz job
 * items, suppliers and VAT rates. Scalar columns raise PropertyChanging and PropertyChanged around
 * every real change so LINQ to SQL can track them. Each EntitySet is built with an attach and a
 * detach callback. Adding a child to a set points the child's VATCode back at this object, and
 * removing it clears that reference, so both sides of each link agree.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.VATCode")]
	public partial class VATCode : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// The seven sets are created in the constructor. The property setters change their
		/// contents rather than replacing the sets themselves.
		/// </summary>
		private EntitySet<MaterialOrderItem> _MaterialOrderItems;
		
		private EntitySet<RMCOrderItem> _RMCOrderItems;
		
		private EntitySet<TradeSingleCharge> _TradeSingleCharges;
		
		private EntitySet<WeighbridgeTemplateItem> _WeighbridgeTemplateItems;
		
		private EntitySet<HazJobItem> _HazJobItems;
		
		private EntitySet<Supplier> _Suppliers;
		
		private string _Code;
		
		private bool _Deleted;
		
		private string _Description;
		
		private string _ThirdPartyVATCode;
		
		private EntitySet<VATRate> _VATRates;
		
		private string _NominalCode;
		
		public VATCode()
		{
			// Each set gets its own pair of callbacks. The set calls attach when an entity is
			// added and detach when it is removed, which is how the child's VATCode follows the
			// collection.
			this._MaterialOrderItems = new EntitySet<MaterialOrderItem>(new Action<MaterialOrderItem>(this.attach_MaterialOrderItems), new Action<MaterialOrderItem>(this.detach_MaterialOrderItems));
			this._RMCOrderItems = new EntitySet<RMCOrderItem>(new Action<RMCOrderItem>(this.attach_RMCOrderItems), new Action<RMCOrderItem>(this.detach_RMCOrderItems));
			this._TradeSingleCharges = new EntitySet<TradeSingleCharge>(new Action<TradeSingleCharge>(this.attach_TradeSingleCharges), new Action<TradeSingleCharge>(this.detach_TradeSingleCharges));
			this._WeighbridgeTemplateItems = new EntitySet<WeighbridgeTemplateItem>(new Action<WeighbridgeTemplateItem>(this.attach_WeighbridgeTemplateItems), new Action<WeighbridgeTemplateItem>(this.detach_WeighbridgeTemplateItems));
			this._HazJobItems = new EntitySet<HazJobItem>(new Action<HazJobItem>(this.attach_HazJobItems), new Action<HazJobItem>(this.detach_HazJobItems));
			this._Suppliers = new EntitySet<Supplier>(new Action<Supplier>(this.attach_Suppliers), new Action<Supplier>(this.detach_Suppliers));
			this._VATRates = new EntitySet<VATRate>(new Action<VATRate>(this.attach_VATRates), new Action<VATRate>(this.detach_VATRates));
		}
		
		/// <summary>
		/// Identity column copied back into _Id after the insert. Until then, a new VATCode has Id
		/// 0.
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
		
		/// <summary>
		/// OtherKey must name the child's key property exactly. Most children use VatCodeId, while
		/// HazJobItem and VATRate use VATCodeId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_MaterialOrderItem", Storage="_MaterialOrderItems", ThisKey="Id", OtherKey="VatCodeId")]
		public EntitySet<MaterialOrderItem> MaterialOrderItems
		{
			get
			{
				return this._MaterialOrderItems;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than the set itself. The
				// attach and detach callbacks wired in the constructor therefore still run for
				// entities moved in and out.
				this._MaterialOrderItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_RMCOrderItem", Storage="_RMCOrderItems", ThisKey="Id", OtherKey="VatCodeId")]
		public EntitySet<RMCOrderItem> RMCOrderItems
		{
			get
			{
				return this._RMCOrderItems;
			}
			set
			{
				this._RMCOrderItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_TradeSingleCharge", Storage="_TradeSingleCharges", ThisKey="Id", OtherKey="VatCodeId")]
		public EntitySet<TradeSingleCharge> TradeSingleCharges
		{
			get
			{
				return this._TradeSingleCharges;
			}
			set
			{
				this._TradeSingleCharges.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_WeighbridgeTemplateItem", Storage="_WeighbridgeTemplateItems", ThisKey="Id", OtherKey="VatCodeId")]
		public EntitySet<WeighbridgeTemplateItem> WeighbridgeTemplateItems
		{
			get
			{
				return this._WeighbridgeTemplateItems;
			}
			set
			{
				this._WeighbridgeTemplateItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_HazJobItem", Storage="_HazJobItems", ThisKey="Id", OtherKey="VATCodeId")]
		public EntitySet<HazJobItem> HazJobItems
		{
			get
			{
				return this._HazJobItems;
			}
			set
			{
				this._HazJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_Supplier", Storage="_Suppliers", ThisKey="Id", OtherKey="VatCodeId")]
		public EntitySet<Supplier> Suppliers
		{
			get
			{
				return this._Suppliers;
			}
			set
			{
				this._Suppliers.Assign(value);
			}
		}
		
		/// <summary>
		/// Code, Description, ThirdPartyVATCode and NominalCode are free NVarChar(MAX) text, and
		/// nothing here checks them for uniqueness or format.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
				}
			}
		}
		
		/// <summary>
		/// Setting the flag leaves the row and its child collections in place; it is only a column
		/// value.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyVATCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ThirdPartyVATCode
		{
			get
			{
				return this._ThirdPartyVATCode;
			}
			set
			{
				if ((this._ThirdPartyVATCode != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyVATCode = value;
					this.SendPropertyChanged("ThirdPartyVATCode");
				}
			}
		}
		
		/// <summary>
		/// VAT rates point back here through VATCodeId. Adding a VATRate to this set makes
		/// attach_VATRates set that rate's VATCode to this code.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_VATRate", Storage="_VATRates", ThisKey="Id", OtherKey="VATCodeId")]
		public EntitySet<VATRate> VATRates
		{
			get
			{
				return this._VATRates;
			}
			set
			{
				this._VATRates.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NominalCode
		{
			get
			{
				return this._NominalCode;
			}
			set
			{
				if ((this._NominalCode != value))
				{
					this.SendPropertyChanging();
					this._NominalCode = value;
					this.SendPropertyChanged("NominalCode");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Also called from the attach and detach callbacks, so listeners hear that this code is
		/// changing even though none of its columns is written there.
		/// </summary>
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
		/// Runs when an item is added to MaterialOrderItems. The change is raised on this object
		/// first, then the item's VATCode property is pointed here, recording the link on the child
		/// side where the VatCodeId key lives.
		/// </summary>
		private void attach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = this;
		}
		
		/// <summary>
		/// Runs when an item leaves MaterialOrderItems. The item's VATCode is set to null, so the
		/// child no longer names this code.
		/// </summary>
		private void detach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = null;
		}
		
		/// <summary>
		/// The remaining callback pairs follow the same pattern for their own collection: raise the
		/// change here, then set or clear the child's VATCode.
		/// </summary>
		private void attach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = this;
		}
		
		private void detach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = null;
		}
		
		private void attach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = this;
		}
		
		private void detach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = null;
		}
		
		private void attach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = this;
		}
		
		private void detach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = null;
		}
		
		private void attach_HazJobItems(HazJobItem entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = this;
		}
		
		private void detach_HazJobItems(HazJobItem entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = null;
		}
		
		private void attach_Suppliers(Supplier entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = this;
		}
		
		private void detach_Suppliers(Supplier entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = null;
		}
		
		private void attach_VATRates(VATRate entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = this;
		}
		
		private void detach_VATRates(VATRate entity)
		{
			this.SendPropertyChanging();
			entity.VATCode = null;
		}
	}
}
