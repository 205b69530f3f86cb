namespace RenbeTix {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Jobs")]
	public partial class Job : INotifyPropertyChanging, INotifyPropertyChanged {
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _ClientName;
		
		private string _ClientUrl;
		
		private string _Domain;
		
		private string _ReportName;
		
		private string _ReportType;
		
		private System.Nullable<int> _ReportTemplateId;
		
		private string _EmailTo;
		
		private string _EmailCc;
		
		private string _EmailBcc;
		
		private string _EmailPriority;
		
		private System.Nullable<bool> _Enabled;
		
		private System.Nullable<bool> _Deleted;
		
		private System.Nullable<System.DateTime> _CreatedOn;
		
		private string _CreatedBy;
		
		private EntitySet<JobParam> _JobParams;
		
		public Job() {
			this._JobParams = new EntitySet<JobParam>(new Action<JobParam>(this.attach_JobParams), new Action<JobParam>(this.detach_JobParams));
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="Int NOT NULL IDENTITY", AutoSync=AutoSync.OnInsert, IsPrimaryKey=true, IsDbGenerated=true)]
		public int Id {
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ClientName", DbType="NVarChar(255)")]
		public string ClientName {
			get {
				return this._ClientName;
			}
			set {
				if ((this._ClientName != value)) {
					this.SendPropertyChanging();
					this._ClientName = value;
					this.SendPropertyChanged("ClientName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ClientUrl", DbType="NVarChar(255)")]
		public string ClientUrl {
			get {
				return this._ClientUrl;
			}
			set {
				if ((this._ClientUrl != value)) {
					this.SendPropertyChanging();
					this._ClientUrl = value;
					this.SendPropertyChanged("ClientUrl");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Domain", DbType="NVarChar(255)")]
		public string Domain {
			get {
				return this._Domain;
			}
			set {
				if ((this._Domain != value)) {
					this.SendPropertyChanging();
					this._Domain = value;
					this.SendPropertyChanged("Domain");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReportType", DbType="NVarChar(50)")]
		public string ReportType {
			get {
				return this._ReportType;
			}
			set {
				if ((this._ReportType != value)) {
					this.SendPropertyChanging();
					this._ReportType = value;
					this.SendPropertyChanged("ReportType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReportTemplateId", DbType="Int")]
		public System.Nullable<int> ReportTemplateId {
			get {
				return this._ReportTemplateId;
			}
			set {
				if ((this._ReportTemplateId != value)) {
					this.SendPropertyChanging();
					this._ReportTemplateId = value;
					this.SendPropertyChanged("ReportTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailTo", DbType="NVarChar(MAX)")]
		public string EmailTo {
			get {
				return this._EmailTo;
			}
			set {
				if ((this._EmailTo != value)) {
					this.SendPropertyChanging();
					this._EmailTo = value;
					this.SendPropertyChanged("EmailTo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailCc", DbType="NVarChar(MAX)")]
		public string EmailCc {
			get {
				return this._EmailCc;
			}
			set {
				if ((this._EmailCc != value)) {
					this.SendPropertyChanging();
					this._EmailCc = value;
					this.SendPropertyChanged("EmailCc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailBcc", DbType="NVarChar(MAX)")]
		public string EmailBcc {
			get {
				return this._EmailBcc;
			}
			set {
				if ((this._EmailBcc != value)) {
					this.SendPropertyChanging();
					this._EmailBcc = value;
					this.SendPropertyChanged("EmailBcc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailPriority", DbType="NVarChar(10)")]
		public string EmailPriority {
			get {
				return this._EmailPriority;
			}
			set {
				if ((this._EmailPriority != value)) {
					this.SendPropertyChanging();
					this._EmailPriority = value;
					this.SendPropertyChanged("EmailPriority");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Enabled", DbType="Bit")]
		public System.Nullable<bool> Enabled {
			get {
				return this._Enabled;
			}
			set {
				if ((this._Enabled != value)) {
					this.SendPropertyChanging();
					this._Enabled = value;
					this.SendPropertyChanged("Enabled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="Bit")]
		public System.Nullable<bool> Deleted {
			get {
				return this._Deleted;
			}
			set {
				if ((this._Deleted != value)) {
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedOn", DbType="DateTime")]
		public System.Nullable<System.DateTime> CreatedOn {
			get {
				return this._CreatedOn;
			}
			set {
				if ((this._CreatedOn != value)) {
					this.SendPropertyChanging();
					this._CreatedOn = value;
					this.SendPropertyChanged("CreatedOn");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Job_JobParam", Storage="_JobParams", ThisKey="Id", OtherKey="JobId")]
		public EntitySet<JobParam> JobParams {
			get {
				return this._JobParams;
			}
			set {
				this._JobParams.Assign(value);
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
		
		private void attach_JobParams(JobParam entity) {
			this.SendPropertyChanging();
			entity.Job = this;
		}
		
		private void detach_JobParams(JobParam entity) {
			this.SendPropertyChanging();
			entity.Job = null;
		}
	}
}
