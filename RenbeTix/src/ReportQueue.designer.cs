namespace RenbeTix {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ReportQueue")]
	public partial class ReportQueue : INotifyPropertyChanging, INotifyPropertyChanged {
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private int _ReportTypeId;
		
		private string _ReportName;
		
		private System.Data.Linq.Binary _Params;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _StartedDateTime;
		
		private System.Nullable<System.DateTime> _FinishedDateTime;
		
		private System.Nullable<int> _CurrentCount;
		
		private System.Nullable<int> _TotalCount;
		
		private string _Message;
		
		private bool _Cancelled;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		public ReportQueue() {
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="BigInt NOT NULL IDENTITY", AutoSync=AutoSync.OnInsert, IsPrimaryKey=true, IsDbGenerated=true)]
		public long Id {
			get {
				return this._Id;
			}
			set {
				if ((this._Id != value)) {
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReportTypeId", DbType="Int NOT NULL")]
		public int ReportTypeId {
			get {
				return this._ReportTypeId;
			}
			set {
				if ((this._ReportTypeId != value)) {
					this.SendPropertyChanging();
					this._ReportTypeId = value;
					this.SendPropertyChanged("ReportTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReportName", DbType="NVarChar(255)")]
		public string ReportName {
			get {
				return this._ReportName;
			}
			set {
				if ((this._ReportName != value)) {
					this.SendPropertyChanging();
					this._ReportName = value;
					this.SendPropertyChanged("ReportName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Params", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public System.Data.Linq.Binary Params {
			get {
				return this._Params;
			}
			set {
				if ((this._Params != value)) {
					this.SendPropertyChanging();
					this._Params = value;
					this.SendPropertyChanged("Params");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime NOT NULL")]
		public System.DateTime Created {
			get {
				return this._Created;
			}
			set {
				if ((this._Created != value)) {
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(50)")]
		public string CreatedBy {
			get {
				return this._CreatedBy;
			}
			set {
				if ((this._CreatedBy != value)) {
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartedDateTime", DbType="DateTime")]
		public System.Nullable<System.DateTime> StartedDateTime {
			get {
				return this._StartedDateTime;
			}
			set {
				if ((this._StartedDateTime != value)) {
					this.SendPropertyChanging();
					this._StartedDateTime = value;
					this.SendPropertyChanged("StartedDateTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FinishedDateTime", DbType="DateTime")]
		public System.Nullable<System.DateTime> FinishedDateTime {
			get {
				return this._FinishedDateTime;
			}
			set {
				if ((this._FinishedDateTime != value)) {
					this.SendPropertyChanging();
					this._FinishedDateTime = value;
					this.SendPropertyChanged("FinishedDateTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CurrentCount", DbType="Int")]
		public System.Nullable<int> CurrentCount {
			get {
				return this._CurrentCount;
			}
			set {
				if ((this._CurrentCount != value)) {
					this.SendPropertyChanging();
					this._CurrentCount = value;
					this.SendPropertyChanged("CurrentCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalCount", DbType="Int")]
		public System.Nullable<int> TotalCount {
			get {
				return this._TotalCount;
			}
			set {
				if ((this._TotalCount != value)) {
					this.SendPropertyChanging();
					this._TotalCount = value;
					this.SendPropertyChanged("TotalCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Message", DbType="NVarChar(MAX)")]
		public string Message {
			get {
				return this._Message;
			}
			set {
				if ((this._Message != value)) {
					this.SendPropertyChanging();
					this._Message = value;
					this.SendPropertyChanged("Message");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cancelled", DbType="Bit NOT NULL")]
		public bool Cancelled {
			get {
				return this._Cancelled;
			}
			set {
				if ((this._Cancelled != value)) {
					this.SendPropertyChanging();
					this._Cancelled = value;
					this.SendPropertyChanged("Cancelled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime")]
		public System.Nullable<System.DateTime> LastModified {
			get {
				return this._LastModified;
			}
			set {
				if ((this._LastModified != value)) {
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(50)")]
		public string LastModifiedBy {
			get {
				return this._LastModifiedBy;
			}
			set {
				if ((this._LastModifiedBy != value)) {
					this.SendPropertyChanging();
					this._LastModifiedBy = value;
					this.SendPropertyChanged("LastModifiedBy");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging() {
			if ((this.PropertyChanging != null)) {
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName) {
			if ((this.PropertyChanged != null)) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
