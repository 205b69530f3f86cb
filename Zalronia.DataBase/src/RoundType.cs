/*
 * Maps one row of dbo.RoundType for LINQ to SQL, with a database-generated Id, Code and
 * Description text, and the RoundTemplates whose RoundTypeId equals this Id. The RoundTemplates
 * set is built with attach and detach callbacks. Adding a template to it points that template's
 * RoundType at this instance, and removing one clears it.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RoundType")]
	public partial class RoundType : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private EntitySet<RoundTemplate> _RoundTemplates;
		
		private string _Code;
		
		private string _Description;
		
		public RoundType()
		{
			// The callbacks are wired here because the EntitySet calls them on every Add and
			// Remove.
			this._RoundTemplates = new EntitySet<RoundTemplate>(new Action<RoundTemplate>(this.attach_RoundTemplates), new Action<RoundTemplate>(this.detach_RoundTemplates));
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundType_RoundTemplate", Storage="_RoundTemplates", ThisKey="Id", OtherKey="RoundTypeId")]
		public EntitySet<RoundTemplate> RoundTemplates
		{
			get
			{
				return this._RoundTemplates;
			}
			set
			{
				// Assign replaces the set's contents with the given templates rather than swapping
				// the EntitySet instance, so the callbacks above stay attached.
				this._RoundTemplates.Assign(value);
			}
		}
		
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
		
		private void attach_RoundTemplates(RoundTemplate entity)
		{
			// Notifies the tracker that this type is changing before the template's reference is
			// moved to it.
			this.SendPropertyChanging();
			entity.RoundType = this;
		}
		
		private void detach_RoundTemplates(RoundTemplate entity)
		{
			this.SendPropertyChanging();
			// Removing a template from RoundTemplates assigns null to its RoundType property.
			entity.RoundType = null;
		}
	}
}
