/*
 * Maps rows of dbo.Questionnaire to objects for LINQ to SQL and raises change notifications so a
 * DataContext can track edits. Each scalar setter compares the new value with the stored field and
 * acts only when they differ: it fires PropertyChanging before the write and PropertyChanged after
 * it. Two child collections, questions and results, are joined to this row through their
 * QuestionnaireId column. Adding an item to either collection runs a callback that points the
 * child's Questionnaire property at this object, and removing one runs a callback that sets it to
 * null.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Questionnaire")]
	public partial class Questionnaire : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every instance and every change. The changing event carries an empty property
		/// name, so listeners learn only that some value on this object is about to change, not
		/// which one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Built once in the constructor and never replaced. The public setter copies items into it
		/// with Assign rather than swapping the instance, so the attach and detach callbacks stay
		/// wired.
		/// </summary>
		private EntitySet<QuestionnaireQuestion> _QuestionnaireQuestions;
		
		private EntitySet<QuestionnaireResult> _QuestionnaireResults;
		
		private bool _Deleted;
		
		private string _Description;
		
		private string _FooterMsg;
		
		private string _Name;
		
		private string _Title;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		public Questionnaire()
		{
			// The attach and detach methods are passed as the add and remove actions. Every Add or
			// Remove on either set therefore also updates the child's back reference.
			this._QuestionnaireQuestions = new EntitySet<QuestionnaireQuestion>(new Action<QuestionnaireQuestion>(this.attach_QuestionnaireQuestions), new Action<QuestionnaireQuestion>(this.detach_QuestionnaireQuestions));
			this._QuestionnaireResults = new EntitySet<QuestionnaireResult>(new Action<QuestionnaireResult>(this.attach_QuestionnaireResults), new Action<QuestionnaireResult>(this.detach_QuestionnaireResults));
		}
		
		/// <summary>
		/// Identity primary key: the database assigns it, and AutoSync.OnInsert reads it back into
		/// _Id after an insert. A new object holds the int default 0 until then, unless someone
		/// sets it.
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
				// Skipping equal values means an assignment that changes nothing fires no events,
				// so a tracker has nothing to record.
				if ((this._Id != value))
				{
					// The changing event must come before the field write, so a listener can still
					// read the old values when it fires.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Questionnaire_QuestionnaireQuestion", Storage="_QuestionnaireQuestions", ThisKey="Id", OtherKey="QuestionnaireId")]
		public EntitySet<QuestionnaireQuestion> QuestionnaireQuestions
		{
			get
			{
				return this._QuestionnaireQuestions;
			}
			set
			{
				// Assign clears the current contents and then adds each item of value. The detach
				// callback runs for each removed child and the attach callback for each added one.
				this._QuestionnaireQuestions.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Questionnaire_QuestionnaireResult", Storage="_QuestionnaireResults", ThisKey="Id", OtherKey="QuestionnaireId")]
		public EntitySet<QuestionnaireResult> QuestionnaireResults
		{
			get
			{
				return this._QuestionnaireResults;
			}
			set
			{
				this._QuestionnaireResults.Assign(value);
			}
		}
		
		/// <summary>
		/// Stored as a non-null bit. A new object starts as false.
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
		/// NVarChar(MAX) without NOT NULL, so null is a valid stored value. UpdateCheck.Never
		/// leaves the column out of the optimistic concurrency comparison on update.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FooterMsg", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FooterMsg
		{
			get
			{
				return this._FooterMsg;
			}
			set
			{
				if ((this._FooterMsg != value))
				{
					this.SendPropertyChanging();
					this._FooterMsg = value;
					this.SendPropertyChanged("FooterMsg");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Title", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Title
		{
			get
			{
				return this._Title;
			}
			set
			{
				if ((this._Title != value))
				{
					this.SendPropertyChanging();
					this._Title = value;
					this.SendPropertyChanged("Title");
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
				// Comparison of nullable dates follows lifted rules. Null against null counts as
				// equal and raises nothing, while null against any date counts as a change.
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// With no subscribers the event field is null and the call is skipped.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A fresh args object carries the property name, unlike the shared empty one used
				// for the changing event.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_QuestionnaireQuestions(QuestionnaireQuestion entity)
		{
			// Fires this object's changing event before the child's reference moves, so a tracker
			// listening here sees this questionnaire as about to change.
			this.SendPropertyChanging();
			entity.Questionnaire = this;
		}
		
		private void detach_QuestionnaireQuestions(QuestionnaireQuestion entity)
		{
			this.SendPropertyChanging();
			// Clears the child's back reference when it leaves the set. What the child's setter
			// then does with its own QuestionnaireId is decided in the child class.
			entity.Questionnaire = null;
		}
		
		private void attach_QuestionnaireResults(QuestionnaireResult entity)
		{
			this.SendPropertyChanging();
			// Same pattern as for questions, applied to results added to QuestionnaireResults
			// directly or through Assign.
			entity.Questionnaire = this;
		}
		
		private void detach_QuestionnaireResults(QuestionnaireResult entity)
		{
			this.SendPropertyChanging();
			entity.Questionnaire = null;
		}
	}
}
