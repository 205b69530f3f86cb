/*
 * Maps the dbo.PriceUpdate table, whose only column is an identity key, and exposes the
 * PriceUpdateRun rows whose PriceUpdateId points at it. Adding a run to PriceUpdateRuns calls
 * attach_PriceUpdateRuns, which sets that run's PriceUpdate reference to this object. Removing a
 * run clears the reference, so both ends of the link stay in step.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PriceUpdate")]
	public partial class PriceUpdate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared, reused argument for changing notices; its property name is empty, so it does not
		/// say which field changes.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private EntitySet<PriceUpdateRun> _PriceUpdateRuns;
		
		public PriceUpdate()
		{
			this._PriceUpdateRuns = new EntitySet<PriceUpdateRun>(new Action<PriceUpdateRun>(this.attach_PriceUpdateRuns), new Action<PriceUpdateRun>(this.detach_PriceUpdateRuns));
		}
		
		/// <summary>
		/// Database-assigned key; AutoSync.OnInsert writes it back after the row is inserted, so it
		/// stays 0 on a new, unsaved object.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PriceUpdate_PriceUpdateRun", Storage="_PriceUpdateRuns", ThisKey="Id", OtherKey="PriceUpdateId")]
		public EntitySet<PriceUpdateRun> PriceUpdateRuns
		{
			get
			{
				return this._PriceUpdateRuns;
			}
			set
			{
				// Replaces the set's contents in place, running the detach handler for dropped
				// runs and the attach handler for added ones.
				this._PriceUpdateRuns.Assign(value);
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
		/// Raising PropertyChanging before relinking lets the DataContext record this parent as
		/// touched; then the run's back-reference is set to this update.
		/// </summary>
		private void attach_PriceUpdateRuns(PriceUpdateRun entity)
		{
			this.SendPropertyChanging();
			entity.PriceUpdate = this;
		}
		
		/// <summary>
		/// Clears the removed run's PriceUpdate reference so it no longer points at this row.
		/// </summary>
		private void detach_PriceUpdateRuns(PriceUpdateRun entity)
		{
			this.SendPropertyChanging();
			entity.PriceUpdate = null;
		}
	}
}
