/*
 * Maps a row of dbo.HazCOMAH holding an identity Id, a COMAH text value and a Deleted flag, using
 * the same change-notifying setters as the other table classes so that a DataContext can track
 * edits and send only changed objects to the database.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazCOMAH")]
	public partial class HazCOMAH : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _COMAH;
		
		private bool _Deleted;
		
		public HazCOMAH()
		{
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
		
		/// <summary>
		/// The COMAH column is a nullable NVarChar(MAX), so null, empty and duplicate values are
		/// all accepted; nothing in this class enforces uniqueness or format.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_COMAH", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string COMAH
		{
			get
			{
				return this._COMAH;
			}
			set
			{
				if ((this._COMAH != value))
				{
					this.SendPropertyChanging();
					this._COMAH = value;
					this.SendPropertyChanged("COMAH");
				}
			}
		}
		
		/// <summary>
		/// Deleted is a non-nullable bool that starts as false; setting it only marks the row and
		/// does not remove it.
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The null check skips the call when no handler is attached; handlers receive the shared
		/// empty-name argument.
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
