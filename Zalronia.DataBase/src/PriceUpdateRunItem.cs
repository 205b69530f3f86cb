/*
 * Maps dbo.PriceUpdateRunItem rows, each belonging to at most one PriceUpdateRun through the
 * nullable PriceUpdateRunId column. The PriceUpdateRun property moves the item between runs'
 * PriceUpdateRunItems collections and copies the run's Id into the key. The key can be written
 * directly only while the reference is unset. Property changes are reported through
 * PropertyChanging and PropertyChanged so a DataContext can track them.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PriceUpdateRunItem")]
	public partial class PriceUpdateRunItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _PriceUpdateRunId;
		
		/// <summary>
		/// Empty by default; once loaded or assigned, it blocks direct writes to PriceUpdateRunId.
		/// </summary>
		private EntityRef<PriceUpdateRun> _PriceUpdateRun;
		
		public PriceUpdateRunItem()
		{
			this._PriceUpdateRun = default(EntityRef<PriceUpdateRun>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceUpdateRunId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceUpdateRunId
		{
			get
			{
				return this._PriceUpdateRunId;
			}
			set
			{
				if ((this._PriceUpdateRunId != value))
				{
					// Throws ForeignKeyReferenceAlreadyHasValueException when the run reference
					// already holds a value, so the key and the reference cannot diverge.
					if (this._PriceUpdateRun.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PriceUpdateRunId = value;
					this.SendPropertyChanged("PriceUpdateRunId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PriceUpdateRun_PriceUpdateRunItem", Storage="_PriceUpdateRun", ThisKey="PriceUpdateRunId", OtherKey="Id", IsForeignKey=true)]
		public PriceUpdateRun PriceUpdateRun
		{
			get
			{
				return this._PriceUpdateRun.Entity;
			}
			set
			{
				PriceUpdateRun previousValue = this._PriceUpdateRun.Entity;
				// Example: moving an item from run A to run B raises one changing notice, removes
				// it from A.PriceUpdateRunItems, adds it to B.PriceUpdateRunItems and sets
				// PriceUpdateRunId to B's Id. Assigning null does only the removal and clears the
				// key.
				if (((previousValue != value) 
							|| (this._PriceUpdateRun.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing before Remove means a callback into this setter during removal
						// sees null and stops.
						this._PriceUpdateRun.Entity = null;
						previousValue.PriceUpdateRunItems.Remove(this);
					}
					this._PriceUpdateRun.Entity = value;
					if ((value != null))
					{
						// Storing the run first lets a callback that sets PriceUpdateRun = this
						// find nothing to change.
						value.PriceUpdateRunItems.Add(this);
						this._PriceUpdateRunId = value.Id;
					}
					else
					{
						// default(System.Nullable<int>) is null, so the column is written as NULL
						// on save.
						this._PriceUpdateRunId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("PriceUpdateRun");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before the item changes so the DataContext can capture original values; skipped
		/// with no subscribers.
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
	}
}
