/*
 * Maps one row of dbo.QuestionnaireResultItem, an answered line that belongs both to a
 * QuestionnaireResult and to a QuestionnaireQuestion, and holds copies of question text, print
 * text, order and type alongside the answer. Scalar setters notify before and after each real
 * change and do nothing for an unchanged value, which lets a tracking DataContext detect edits.
 * Each of the two parents is reached through a key property and a reference property. The
 * reference setters keep the key, the reference and the parent's QuestionnaireResultItems set in
 * agreement. Because the parents' attach and detach callbacks call back into those setters, the
 * setters are written so the second, nested call changes nothing.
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
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.QuestionnaireResultItem")]
	public class QuestionnaireResultItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every PropertyChanging raise; its empty property name means handlers are told
		/// only that this item is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _QuestionnaireResultId;
		
		private System.Nullable<int> _QuestionnaireQuestionId;
		
		private string _Question;
		
		private System.Nullable<int> _QuestionType;
		
		private string _Anwser;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private string _QuestionPrint;
		
		private System.Nullable<int> _Order;
		
		/// <summary>
		/// Parent question; once loaded or assigned, QuestionnaireQuestionId can no longer be
		/// written directly.
		/// </summary>
		private EntityRef<QuestionnaireQuestion> _QuestionnaireQuestion;
		
		/// <summary>
		/// Parent result; once loaded or assigned, QuestionnaireResultId can no longer be written
		/// directly.
		/// </summary>
		private EntityRef<QuestionnaireResult> _QuestionnaireResult;
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		public QuestionnaireResultItem()
		{
			// Both references start with no loaded or assigned value, so either key may be set
			// directly on a new item until its parent is attached.
			this._QuestionnaireQuestion = default(EntityRef<QuestionnaireQuestion>);
			this._QuestionnaireResult = default(EntityRef<QuestionnaireResult>);
		}

		/// <summary>
		/// The database generates this identity and AutoSync.OnInsert copies it back after insert,
		/// so a new item reads 0 until submitted; UpdateCheck.Never on every column here keeps
		/// updates matched on the key alone.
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireResultId", DbType="Int", UpdateCheck = UpdateCheck.Never)]
		public System.Nullable<int> QuestionnaireResultId
		{
			get
			{
				return this._QuestionnaireResultId;
			}
			set
			{
				if ((this._QuestionnaireResultId != value))
				{
					// A differing key is refused with ForeignKeyReferenceAlreadyHasValueException
					// once QuestionnaireResult is loaded or assigned, because key and reference
					// would disagree; change the reference instead.
					if (this._QuestionnaireResult.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._QuestionnaireResultId = value;
					this.SendPropertyChanged("QuestionnaireResultId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireQuestionId", DbType="Int", UpdateCheck = UpdateCheck.Never)]
		public System.Nullable<int> QuestionnaireQuestionId
		{
			get
			{
				return this._QuestionnaireQuestionId;
			}
			set
			{
				if ((this._QuestionnaireQuestionId != value))
				{
					// Same guard as for the result key: after QuestionnaireQuestion is loaded or
					// assigned, a new key value throws and the reference must be set instead.
					if (this._QuestionnaireQuestion.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._QuestionnaireQuestionId = value;
					this.SendPropertyChanged("QuestionnaireQuestionId");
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionType", DbType="Int", UpdateCheck = UpdateCheck.Never)]
		public System.Nullable<int> QuestionType
		{
			get
			{
				return this._QuestionType;
			}
			set
			{
				if ((this._QuestionType != value))
				{
					this.SendPropertyChanging();
					this._QuestionType = value;
					this.SendPropertyChanged("QuestionType");
				}
			}
		}

		/// <summary>
		/// With no Name in the attribute, the mapped column takes the member name as spelled, so
		/// renaming this property also changes the column it reads and writes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Anwser", DbType="NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
		public string Anwser
		{
			get
			{
				return this._Anwser;
			}
			set
			{
				if ((this._Anwser != value))
				{
					this.SendPropertyChanging();
					this._Anwser = value;
					this.SendPropertyChanged("Anwser");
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

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuestionnaireQuestion_QuestionnaireResultItem", Storage="_QuestionnaireQuestion", ThisKey="QuestionnaireQuestionId", OtherKey="Id", IsForeignKey=true)]
		public QuestionnaireQuestion QuestionnaireQuestion
		{
			get
			{
				return this._QuestionnaireQuestion.Entity;
			}
			set
			{
				QuestionnaireQuestion previousValue = this._QuestionnaireQuestion.Entity;
				// Proceeds for a different question, or for any value while the reference has
				// never been loaded or assigned, so even a first null assignment marks it
				// assigned.
				if (((previousValue != value) 
							|| (this._QuestionnaireQuestion.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Entity is cleared first because Remove on the old question's set runs
						// that question's detach callback, which sets this property to null again;
						// with Entity already null and the reference assigned, that nested call
						// changes nothing.
						this._QuestionnaireQuestion.Entity = null;
						previousValue.QuestionnaireResultItems.Remove(this);
					}
					this._QuestionnaireQuestion.Entity = value;
					if ((value != null))
					{
						// Add runs the new question's attach callback, which assigns this same
						// question back; since Entity already holds it, the nested call is a
						// no-op. The key is then copied from the question's current Id, so a
						// question with Id 12 gives 12, and one not yet inserted gives 0.
						value.QuestionnaireResultItems.Add(this);
						this._QuestionnaireQuestionId = value.Id;
					}
					else
					{
						// No question leaves the key null rather than 0.
						this._QuestionnaireQuestionId = default(Nullable<int>);
					}
					this.SendPropertyChanged("QuestionnaireQuestion");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuestionnaireResult_QuestionnaireResultItem", Storage="_QuestionnaireResult", ThisKey="QuestionnaireResultId", OtherKey="Id", IsForeignKey=true)]
		public QuestionnaireResult QuestionnaireResult
		{
			get
			{
				return this._QuestionnaireResult.Entity;
			}
			set
			{
				QuestionnaireResult previousValue = this._QuestionnaireResult.Entity;
				// Runs for a different result, or for any value while the reference has never been
				// loaded or assigned.
				if (((previousValue != value) 
							|| (this._QuestionnaireResult.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared before Remove because the old result's detach callback sets this
						// property to null, and an already-null reference makes that nested call
						// change nothing.
						this._QuestionnaireResult.Entity = null;
						previousValue.QuestionnaireResultItems.Remove(this);
					}
					this._QuestionnaireResult.Entity = value;
					if ((value != null))
					{
						// The new result's attach callback assigns this same result back, which
						// finds Entity equal and stops; the key is copied from the result's Id at
						// this moment, written past the guarded setter, with no separate key
						// change event.
						value.QuestionnaireResultItems.Add(this);
						this._QuestionnaireResultId = value.Id;
					}
					else
					{
						// Detaching from any result leaves the key null.
						this._QuestionnaireResultId = default(Nullable<int>);
					}
					this.SendPropertyChanged("QuestionnaireResult");
				}
			}
		}
		
		/// <summary>
		/// Called before every field write so a subscribed change tracker can save the original
		/// values first.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds fresh arguments per raise so each PropertyChanged carries the name of the
		/// property that changed.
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
