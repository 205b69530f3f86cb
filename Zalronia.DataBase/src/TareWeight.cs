/*
 * Maps a row of dbo.TareWeight for LINQ to SQL. Each row holds an integer Value tied to a Vehicle,
 * along with a product key, a tally text, an input type and creation fields. Column setters raise
 * PropertyChanging and PropertyChanged around each real change so a DataContext can track edits.
 * The Vehicle property keeps the Vehicle's TareWeights collection and VehicleId in step, and
 * VehicleId itself can be set only while Vehicle has not been loaded or assigned.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TareWeight")]
	public partial class TareWeight : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A shared args object with an empty property name is used for every PropertyChanging
		/// raise.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _VehicleId;
		
		private EntityRef<Vehicle> _Vehicle;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private System.Nullable<char> _InputType;
		
		private System.Nullable<int> _ProductId;
		
		private string _TallyNo;
		
		private System.Nullable<int> _Value;
		
		public TareWeight()
		{
			this._Vehicle = default(EntityRef<Vehicle>);
		}
		
		/// <summary>
		/// This is the identity key, generated by the database and read back after insert because
		/// of AutoSync.OnInsert.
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
				// Assigning the current value raises nothing; the same holds for every column
				// setter below.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VehicleId
		{
			get
			{
				return this._VehicleId;
			}
			set
			{
				if ((this._VehicleId != value))
				{
					// The setter throws once Vehicle has been loaded or assigned, so that the key
					// and the reference cannot disagree.
					if (this._Vehicle.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VehicleId = value;
					this.SendPropertyChanged("VehicleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_TareWeight", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
		public Vehicle Vehicle
		{
			get
			{
				return this._Vehicle.Entity;
			}
			set
			{
				Vehicle previousValue = this._Vehicle.Entity;
				// A first assignment passes even when it equals the empty current value, which
				// marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._Vehicle.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before it is taken out of the old Vehicle's
						// TareWeights, so the old Vehicle no longer lists this row.
						this._Vehicle.Entity = null;
						previousValue.TareWeights.Remove(this);
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						// After adding to the new Vehicle's collection, the key takes that
						// Vehicle's Id as it stands now.
						value.TareWeights.Add(this);
						this._VehicleId = value.Id;
					}
					else
					{
						// Assigning null leaves the row with no Vehicle and a null VehicleId.
						this._VehicleId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Vehicle");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		/// This is a NOT NULL bit mapped to bool, starting false on a new entity.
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
		
		/// <summary>
		/// An NChar(1) column mapped to a nullable char; a null column gives null, and any value
		/// holds exactly one character.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InputType", DbType="NChar(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> InputType
		{
			get
			{
				return this._InputType;
			}
			set
			{
				if ((this._InputType != value))
				{
					this.SendPropertyChanging();
					this._InputType = value;
					this.SendPropertyChanged("InputType");
				}
			}
		}
		
		/// <summary>
		/// No reference property guards this key, so it can be set at any time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductId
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TallyNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TallyNo
		{
			get
			{
				return this._TallyNo;
			}
			set
			{
				if ((this._TallyNo != value))
				{
					this.SendPropertyChanging();
					this._TallyNo = value;
					this.SendPropertyChanged("TallyNo");
				}
			}
		}
		
		/// <summary>
		/// This is a nullable Int; null here means the column has no value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				if ((this._Value != value))
				{
					this.SendPropertyChanging();
					this._Value = value;
					this.SendPropertyChanged("Value");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// This is raised before a field write so a DataContext can copy the original values. With
		/// no subscribers, nothing happens.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// This is raised after the write, carrying the property name in a new args object.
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
