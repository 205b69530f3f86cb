/*
 * Maps one row of dbo.QuestionnaireQuestion to an object that LINQ to SQL can load, track and
 * write back, holding the question text, print and CSS text, ordering, flags and audit fields.
 * Each scalar setter raises PropertyChanging before storing a new value and PropertyChanged after
 * it, and does nothing when the value is unchanged, which is how a tracking DataContext learns
 * that the row needs updating. The question belongs to at most one Questionnaire through
 * QuestionnaireId and the Questionnaire reference. It also holds the QuestionnaireResultItems
 * whose key points back at it. The association setters and the attach and detach callbacks keep
 * both ends of each link in step, so changing either end updates the other.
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
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.QuestionnaireQuestion")]
	public class QuestionnaireQuestion : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed on every PropertyChanging
		/// raise, so a handler learns only that something on this object is about to change, not
		/// which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _QuestionnaireId;
		
		private string _Question;
		
		private System.Nullable<int> _AnswerType;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private bool _ShowQuestionNumber;
		
		private string _CSS;
		
		private string _QuestionPrint;
		
		private System.Nullable<int> _Order;
		
		private bool _CloseOnYesAnswer;
		
		/// <summary>
		/// Holds the result items whose QuestionnaireQuestionId equals this question's Id;
		/// membership changes run through the callbacks supplied in the constructor.
		/// </summary>
		private EntitySet<QuestionnaireResultItem> _QuestionnaireResultItems;
		
		/// <summary>
		/// Holds the parent questionnaire; while it has no loaded or assigned value,
		/// QuestionnaireId may be set directly, and after that only through the Questionnaire
		/// property.
		/// </summary>
		private EntityRef<Questionnaire> _Questionnaire;
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		public QuestionnaireQuestion()
		{
			// These callbacks run when an item is added to or removed from the set, so that item's
			// QuestionnaireQuestion reference and key are pointed at this question or cleared
			// without the caller touching the item.
			this._QuestionnaireResultItems = new EntitySet<QuestionnaireResultItem>(new Action<QuestionnaireResultItem>(this.attach_QuestionnaireResultItems), new Action<QuestionnaireResultItem>(this.detach_QuestionnaireResultItems));
			// An empty reference reports HasLoadedOrAssignedValue as false, which is what lets
			// QuestionnaireId be assigned on a fresh object without throwing.
			this._Questionnaire = default(EntityRef<Questionnaire>);
		}

		/// <summary>
		/// The database assigns this identity value and AutoSync.OnInsert reads it back into _Id
		/// after an insert, so a new question reads 0 until its insert is submitted.
		/// UpdateCheck.Never here and on every other column of this class keeps original values out
		/// of the update's match, so rows are updated by primary key alone.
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
				// Equal values return early, so re-assigning the current value raises no events
				// and does not mark the entity changed; every scalar setter in this class follows
				// the same compare, notify, store, notify order.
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
					// Once the Questionnaire reference has been loaded or assigned, changing only
					// the raw key would leave the two disagreeing, so a differing value throws
					// ForeignKeyReferenceAlreadyHasValueException and the caller must set
					// Questionnaire instead; an equal value is ignored by the outer check.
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Question", DbType="NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
		public string Question
		{
			get
			{
				return this._Question;
			}
			set
			{
				if ((this._Question != value))
				{
					this.SendPropertyChanging();
					this._Question = value;
					this.SendPropertyChanged("Question");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnswerType", DbType="Int", UpdateCheck = UpdateCheck.Never)]
		public System.Nullable<int> AnswerType
		{
			get
			{
				return this._AnswerType;
			}
			set
			{
				if ((this._AnswerType != value))
				{
					this.SendPropertyChanging();
					this._AnswerType = value;
					this.SendPropertyChanged("AnswerType");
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowQuestionNumber", DbType="bit", UpdateCheck = UpdateCheck.Never)]
		public bool ShowQuestionNumber
		{
			get
			{
				return this._ShowQuestionNumber;
			}
			set
			{
				if ((this._ShowQuestionNumber != value))
				{
					this.SendPropertyChanging();
					this._ShowQuestionNumber = value;
					this.SendPropertyChanged("ShowQuestionNumber");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CSS", DbType="nvarchar(max)", UpdateCheck = UpdateCheck.Never)]
		public string CSS
		{
			get
			{
				return this._CSS;
			}
			set
			{
				if ((this._CSS != value))
				{
					this.SendPropertyChanging();
					this._CSS = value;
					this.SendPropertyChanged("CSS");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionPrint", DbType="nvarchar(max)", UpdateCheck = UpdateCheck.Never)]
		public string QuestionPrint
		{
			get
			{
				return this._QuestionPrint;
			}
			set
			{
				if ((this._QuestionPrint != value))
				{
					this.SendPropertyChanging();
					this._QuestionPrint = value;
					this.SendPropertyChanged("QuestionPrint");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Order", DbType="int", UpdateCheck = UpdateCheck.Never)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CloseOnYesAnswer", DbType="bit", UpdateCheck = UpdateCheck.Never)]
		public bool CloseOnYesAnswer
		{
			get
			{
				return this._CloseOnYesAnswer;
			}
			set
			{
				if ((this._CloseOnYesAnswer != value))
				{
					this.SendPropertyChanging();
					this._CloseOnYesAnswer = value;
					this.SendPropertyChanged("CloseOnYesAnswer");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuestionnaireQuestion_QuestionnaireResultItem", Storage="_QuestionnaireResultItems", ThisKey="Id", OtherKey="QuestionnaireQuestionId")]
		public EntitySet<QuestionnaireResultItem> QuestionnaireResultItems
		{
			get
			{
				return this._QuestionnaireResultItems;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than swapping the
				// object, so the attach and detach callbacks run for items entering and leaving.
				this._QuestionnaireResultItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Questionnaire_QuestionnaireQuestion", Storage="_Questionnaire", ThisKey="QuestionnaireId", OtherKey="Id", IsForeignKey=true)]
		public Questionnaire Questionnaire
		{
			get
			{
				return this._Questionnaire.Entity;
			}
			set
			{
				Questionnaire previousValue = this._Questionnaire.Entity;
				// Proceeds when the parent differs, or when the reference has never been loaded or
				// assigned; so even a first assignment of null records a value, and from then on
				// QuestionnaireId can no longer be set directly.
				if (((previousValue != value) 
							|| (this._Questionnaire.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this question is removed from the old
						// parent's QuestionnaireQuestions, so a callback that sets this property
						// to null again finds nothing to change and returns instead of recursing.
						this._Questionnaire.Entity = null;
						previousValue.QuestionnaireQuestions.Remove(this);
					}
					this._Questionnaire.Entity = value;
					if ((value != null))
					{
						// Entity is already set when this question joins the new parent's
						// collection, so a callback assigning that same parent back is a no-op.
						// The key goes straight into the field, skipping the QuestionnaireId
						// setter and its exception, and no separate QuestionnaireId change event
						// is raised. Example: moving from a questionnaire with Id 3 to one with Id
						// 7 removes it from the first collection, adds it to the second and leaves
						// _QuestionnaireId at 7.
						value.QuestionnaireQuestions.Add(this);
						this._QuestionnaireId = value.Id;
					}
					else
					{
						// Clearing the parent sets the key to null, not 0.
						this._QuestionnaireId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Questionnaire");
				}
			}
		}
		
		/// <summary>
		/// Called before every field write, so a change tracker subscribed here can copy the
		/// original values before the first modification.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Each raise builds new arguments that carry the property name, unlike the shared changing
		/// arguments.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when an item is added to QuestionnaireResultItems; setting the item's
		/// QuestionnaireQuestion points its reference at this question and copies this question's
		/// Id into its QuestionnaireQuestionId.
		/// </summary>
		private void attach_QuestionnaireResultItems(QuestionnaireResultItem entity)
		{
			this.SendPropertyChanging();
			entity.QuestionnaireQuestion = this;
		}
		
		/// <summary>
		/// Runs when an item is removed from the set; the item's reference is cleared and its
		/// QuestionnaireQuestionId becomes null, leaving the item detached from any question.
		/// </summary>
		private void detach_QuestionnaireResultItems(QuestionnaireResultItem entity)
		{
			this.SendPropertyChanging();
			entity.QuestionnaireQuestion = null;
		}
	}
}
