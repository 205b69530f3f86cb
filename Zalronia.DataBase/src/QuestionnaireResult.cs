/*
 * Maps one row of dbo.QuestionnaireResult, a record tied to one Questionnaire and to a SystemType
 * and SystemId pair, together with audit fields and a Deleted flag. Scalar setters raise
 * PropertyChanging, store the value and raise PropertyChanged, and skip all three when the value
 * is unchanged, which lets a tracking DataContext detect edits. The Questionnaire reference and
 * the QuestionnaireId key are kept consistent by the Questionnaire setter and by the guard on the
 * key setter. The QuestionnaireResultItems set holds the result items whose QuestionnaireResultId
 * matches this row. Its attach and detach callbacks set or clear each item's back-reference as
 * items come and go.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.QuestionnaireResult")]
	public class QuestionnaireResult : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single shared instance with an empty property name serves every PropertyChanging
		/// raise, so handlers cannot tell which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _QuestionnaireId;
		
		private System.Nullable<int> _SystemType;
		
		private System.Nullable<int> _SystemId;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private EntitySet<QuestionnaireResultItem> _QuestionnaireResultItems;
		
		/// <summary>
		/// Parent questionnaire; an empty reference permits direct writes to QuestionnaireId, a
		/// loaded or assigned one forbids them.
		/// </summary>
		private EntityRef<Questionnaire> _Questionnaire;
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		public QuestionnaireResult()
		{
			// Adding an item to this set points that item's QuestionnaireResult at this row, and
			// removing it clears that reference, via the two callbacks.
			this._QuestionnaireResultItems = new EntitySet<QuestionnaireResultItem>(new Action<QuestionnaireResultItem>(this.attach_QuestionnaireResultItems), new Action<QuestionnaireResultItem>(this.detach_QuestionnaireResultItems));
			// Starts with no loaded or assigned value, so QuestionnaireId can be set on a new
			// object before any parent is attached.
			this._Questionnaire = default(EntityRef<Questionnaire>);
		}

		/// <summary>
		/// The identity value comes from the database and is copied back into _Id on insert, so a
		/// new result reads 0 until submitted; as on every column here, UpdateCheck.Never means
		/// updates match on the key alone.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck = UpdateCheck.Never)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck = UpdateCheck.Never)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireId", DbType="Int", UpdateCheck = UpdateCheck.Never)]
		public System.Nullable<int> QuestionnaireId
		{
			get
			{
				return this._QuestionnaireId;
			}
			set
			{
				if ((this._QuestionnaireId != value))
				{
					// With the reference already loaded or assigned, a differing key would
					// contradict it, so ForeignKeyReferenceAlreadyHasValueException is thrown and
					// the change must go through Questionnaire.
					if (this._Questionnaire.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._QuestionnaireId = value;
					this.SendPropertyChanged("QuestionnaireId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SystemType", DbType="Int", UpdateCheck = UpdateCheck.Never)]
		public System.Nullable<int> SystemType
		{
			get
			{
				return this._SystemType;
			}
			set
			{
				if ((this._SystemType != value))
				{
					this.SendPropertyChanging();
					this._SystemType = value;
					this.SendPropertyChanged("SystemType");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SystemId", DbType="Int", UpdateCheck = UpdateCheck.Never)]
		public System.Nullable<int> SystemId
		{
			get
			{
				return this._SystemId;
			}
			set
			{
				if ((this._SystemId != value))
				{
					this.SendPropertyChanging();
					this._SystemId = value;
					this.SendPropertyChanged("SystemId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime", UpdateCheck = UpdateCheck.Never)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuestionnaireResult_QuestionnaireResultItem", Storage="_QuestionnaireResultItems", ThisKey="Id", OtherKey="QuestionnaireResultId")]
		public EntitySet<QuestionnaireResultItem> QuestionnaireResultItems
		{
			get
			{
				return this._QuestionnaireResultItems;
			}
			set
			{
				// Assign refills the existing set rather than replacing it, so the attach and
				// detach callbacks fire for each item added or removed.
				this._QuestionnaireResultItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Questionnaire_QuestionnaireResult", Storage="_Questionnaire", ThisKey="QuestionnaireId", OtherKey="Id", IsForeignKey=true)]
		public Questionnaire Questionnaire
		{
			get
			{
				return this._Questionnaire.Entity;
			}
			set
			{
				Questionnaire previousValue = this._Questionnaire.Entity;
				// Runs when the parent differs or the reference was never loaded or assigned, so
				// assigning null to a new object still marks the reference as assigned and locks
				// QuestionnaireId.
				if (((previousValue != value) 
							|| (this._Questionnaire.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing Entity before leaving the old parent's QuestionnaireResults
						// means a callback that sets this property to null finds it already null
						// and stops.
						this._Questionnaire.Entity = null;
						previousValue.QuestionnaireResults.Remove(this);
					}
					this._Questionnaire.Entity = value;
					if ((value != null))
					{
						// Entity is set before joining the new parent's collection, so a callback
						// assigning the same parent back changes nothing; the key field is written
						// directly, bypassing the guarded setter, and no QuestionnaireId change
						// event is raised.
						value.QuestionnaireResults.Add(this);
						this._QuestionnaireId = value.Id;
					}
					else
					{
						// Detaching from any questionnaire leaves the key null rather than 0.
						this._QuestionnaireId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Questionnaire");
				}
			}
		}
		
		/// <summary>
		/// Raised before each field write so a subscribed change tracker can keep the pre-change
		/// values.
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
		/// Runs on Add to QuestionnaireResultItems; the item's QuestionnaireResult setter then
		/// stores this row and copies its Id into the item's QuestionnaireResultId.
		/// </summary>
		private void attach_QuestionnaireResultItems(QuestionnaireResultItem entity)
		{
			this.SendPropertyChanging();
			entity.QuestionnaireResult = this;
		}
		
		/// <summary>
		/// Runs on Remove; the item's reference is cleared and its QuestionnaireResultId becomes
		/// null, while the item itself stays alive.
		/// </summary>
		private void detach_QuestionnaireResultItems(QuestionnaireResultItem entity)
		{
			this.SendPropertyChanging();
			entity.QuestionnaireResult = null;
		}
	}
}
