/*
 * Maps a row of dbo.Leg, with free-text Notes and Description, to a trackable object that also
 * owns the collection of Address rows whose LegId equals this Id. The EntitySet is built with
 * attach and detach callbacks. Adding an Address to Addresses sets that address's Leg to this
 * object, and removing one sets its Leg to null, so both sides stay in step.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Leg")]
	public partial class Leg : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared, empty-named args passed with every PropertyChanging event from this class.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Notes;
		
		private EntitySet<Address> _Addresses;
		
		private string _Description;
		
		public Leg()
		{
			// The set must exist before Addresses is used; the two callbacks run for each item
			// added to or removed from it.
			this._Addresses = new EntitySet<Address>(new Action<Address>(this.attach_Addresses), new Action<Address>(this.detach_Addresses));
		}
		
		/// <summary>
		/// Database identity key, copied back after insert; Address rows refer to it through LegId.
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
		/// One-to-many: ThisKey Id on this row matches OtherKey LegId on each Address. With no
		/// IsForeignKey, this is the side without the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Leg_Address", Storage="_Addresses", ThisKey="Id", OtherKey="LegId")]
		public EntitySet<Address> Addresses
		{
			get
			{
				return this._Addresses;
			}
			set
			{
				// Assign replaces the set's contents instead of swapping the EntitySet instance,
				// so the callbacks wired in the constructor stay in place.
				this._Addresses.Assign(value);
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
		
		private void attach_Addresses(Address entity)
		{
			// Raises PropertyChanging on this Leg before the address is pointed at it, so the Leg
			// is reported as changing too.
			this.SendPropertyChanging();
			entity.Leg = this;
		}
		
		private void detach_Addresses(Address entity)
		{
			this.SendPropertyChanging();
			// Detaching clears the address's Leg rather than deleting the address; what is saved
			// for it depends on the Address side.
			entity.Leg = null;
		}
	}
}
