/*
 * Maps rows of dbo.MaterialScreenSignature onto a LINQ to SQL entity that reports its own edits.
 * Each setter compares the new value with its backing field. Only when they differ does it call
 * SendPropertyChanging, store the value, then call SendPropertyChanged with the property name, so
 * a change tracker sees the old state before any field moves.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.MaterialScreenSignature")]
	public partial class MaterialScreenSignature : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name serves every PropertyChanging call, so
		/// that event never says which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<bool> _IsSelected;
		
		private System.Nullable<bool> _HideCreateOrderWhenNotLive;
		
		private System.Nullable<int> _MaterialInputScreenTemplate;
		
		public MaterialScreenSignature()
		{
		}
		
		/// <summary>
		/// IsDbGenerated with AutoSync.OnInsert means the identity the database assigns is copied
		/// back into _Id after an insert; until then Id reads 0.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsSelected", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> IsSelected
		{
			get
			{
				return this._IsSelected;
			}
			set
			{
				// Lifted nullable comparison: null against null counts as equal and raises
				// nothing, while null against false counts as a change and notifies.
				if ((this._IsSelected != value))
				{
					this.SendPropertyChanging();
					this._IsSelected = value;
					this.SendPropertyChanged("IsSelected");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HideCreateOrderWhenNotLive", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> HideCreateOrderWhenNotLive
		{
			get
			{
				return this._HideCreateOrderWhenNotLive;
			}
			set
			{
				if ((this._HideCreateOrderWhenNotLive != value))
				{
					this.SendPropertyChanging();
					this._HideCreateOrderWhenNotLive = value;
					this.SendPropertyChanged("HideCreateOrderWhenNotLive");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialInputScreenTemplate", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MaterialInputScreenTemplate
		{
			get
			{
				return this._MaterialInputScreenTemplate;
			}
			set
			{
				if ((this._MaterialInputScreenTemplate != value))
				{
					this.SendPropertyChanging();
					this._MaterialInputScreenTemplate = value;
					this.SendPropertyChanged("MaterialInputScreenTemplate");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			// With no subscriber the event field is null, so this check keeps the call from
			// throwing.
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
