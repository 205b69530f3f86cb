namespace RenbeTix {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System;

	public class GetJobScheduleDetailsResult {
		
		private System.Nullable<System.Guid> _job_id;
		
		private string _originating_server;
		
		private string _name;
		
		private System.Nullable<byte> _enabled;
		
		private string _description;
		
		private System.Nullable<int> _start_step_id;
		
		private string _category;
		
		private string _owner;
		
		private System.Nullable<int> _notify_level_eventlog;
		
		private System.Nullable<int> _notify_level_email;
		
		private System.Nullable<int> _notify_level_netsend;
		
		private System.Nullable<int> _notify_level_page;
		
		private string _notify_email_operator;
		
		private string _notify_netsend_operator;
		
		private string _notify_page_operator;
		
		private System.Nullable<int> _delete_level;
		
		private System.Nullable<System.DateTime> _date_created;
		
		private System.Nullable<System.DateTime> _date_modified;
		
		private System.Nullable<int> _version_number;
		
		private int _last_run_date;
		
		private int _last_run_time;
		
		private int _last_run_outcome;
		
		private int _next_run_date;
		
		private int _next_run_time;
		
		private int _next_run_schedule_id;
		
		private int _current_execution_status;
		
		private string _current_execution_step;
		
		private int _current_retry_attempt;
		
		private System.Nullable<int> _has_step;
		
		private System.Nullable<int> _has_schedule;
		
		private System.Nullable<int> _has_target;
		
		private int _type;
		
		public GetJobScheduleDetailsResult() {
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_job_id", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> job_id {
			get {
				return this._job_id;
			}
			set {
				if ((this._job_id != value)) {
					this._job_id = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_originating_server", DbType="NVarChar(128)")]
		public string originating_server {
			get {
				return this._originating_server;
			}
			set {
				if ((this._originating_server != value)) {
					this._originating_server = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_name", DbType="NVarChar(128)")]
		public string name {
			get {
				return this._name;
			}
			set {
				if ((this._name != value)) {
					this._name = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_enabled", DbType="TinyInt")]
		public System.Nullable<byte> enabled {
			get {
				return this._enabled;
			}
			set {
				if ((this._enabled != value)) {
					this._enabled = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_description", DbType="NVarChar(512)")]
		public string description {
			get {
				return this._description;
			}
			set {
				if ((this._description != value)) {
					this._description = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_start_step_id", DbType="Int")]
		public System.Nullable<int> start_step_id {
			get {
				return this._start_step_id;
			}
			set {
				if ((this._start_step_id != value)) {
					this._start_step_id = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_category", DbType="NVarChar(128)")]
		public string category {
			get {
				return this._category;
			}
			set {
				if ((this._category != value)) {
					this._category = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_owner", DbType="NVarChar(128)")]
		public string owner {
			get {
				return this._owner;
			}
			set {
				if ((this._owner != value)) {
					this._owner = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_notify_level_eventlog", DbType="Int")]
		public System.Nullable<int> notify_level_eventlog {
			get {
				return this._notify_level_eventlog;
			}
			set {
				if ((this._notify_level_eventlog != value)) {
					this._notify_level_eventlog = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_notify_level_email", DbType="Int")]
		public System.Nullable<int> notify_level_email {
			get {
				return this._notify_level_email;
			}
			set {
				if ((this._notify_level_email != value)) {
					this._notify_level_email = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_notify_level_netsend", DbType="Int")]
		public System.Nullable<int> notify_level_netsend {
			get {
				return this._notify_level_netsend;
			}
			set {
				if ((this._notify_level_netsend != value)) {
					this._notify_level_netsend = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_notify_level_page", DbType="Int")]
		public System.Nullable<int> notify_level_page {
			get {
				return this._notify_level_page;
			}
			set {
				if ((this._notify_level_page != value)) {
					this._notify_level_page = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_notify_email_operator", DbType="NVarChar(128)")]
		public string notify_email_operator {
			get {
				return this._notify_email_operator;
			}
			set {
				if ((this._notify_email_operator != value)) {
					this._notify_email_operator = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_notify_netsend_operator", DbType="NVarChar(128)")]
		public string notify_netsend_operator {
			get {
				return this._notify_netsend_operator;
			}
			set {
				if ((this._notify_netsend_operator != value)) {
					this._notify_netsend_operator = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_notify_page_operator", DbType="NVarChar(128)")]
		public string notify_page_operator {
			get {
				return this._notify_page_operator;
			}
			set {
				if ((this._notify_page_operator != value)) {
					this._notify_page_operator = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_delete_level", DbType="Int")]
		public System.Nullable<int> delete_level {
			get {
				return this._delete_level;
			}
			set {
				if ((this._delete_level != value)) {
					this._delete_level = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_date_created", DbType="DateTime")]
		public System.Nullable<System.DateTime> date_created {
			get {
				return this._date_created;
			}
			set {
				if ((this._date_created != value)) {
					this._date_created = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_date_modified", DbType="DateTime")]
		public System.Nullable<System.DateTime> date_modified {
			get {
				return this._date_modified;
			}
			set {
				if ((this._date_modified != value)) {
					this._date_modified = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_version_number", DbType="Int")]
		public System.Nullable<int> version_number {
			get {
				return this._version_number;
			}
			set {
				if ((this._version_number != value)) {
					this._version_number = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_last_run_date", DbType="Int NOT NULL")]
		public int last_run_date {
			get {
				return this._last_run_date;
			}
			set {
				if ((this._last_run_date != value)) {
					this._last_run_date = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_last_run_time", DbType="Int NOT NULL")]
		public int last_run_time {
			get {
				return this._last_run_time;
			}
			set {
				if ((this._last_run_time != value)) {
					this._last_run_time = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_last_run_outcome", DbType="Int NOT NULL")]
		public int last_run_outcome {
			get {
				return this._last_run_outcome;
			}
			set {
				if ((this._last_run_outcome != value)) {
					this._last_run_outcome = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_next_run_date", DbType="Int NOT NULL")]
		public int next_run_date {
			get {
				return this._next_run_date;
			}
			set {
				if ((this._next_run_date != value)) {
					this._next_run_date = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_next_run_time", DbType="Int NOT NULL")]
		public int next_run_time {
			get {
				return this._next_run_time;
			}
			set {
				if ((this._next_run_time != value)) {
					this._next_run_time = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_next_run_schedule_id", DbType="Int NOT NULL")]
		public int next_run_schedule_id {
			get {
				return this._next_run_schedule_id;
			}
			set {
				if ((this._next_run_schedule_id != value)) {
					this._next_run_schedule_id = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_current_execution_status", DbType="Int NOT NULL")]
		public int current_execution_status {
			get {
				return this._current_execution_status;
			}
			set {
				if ((this._current_execution_status != value)) {
					this._current_execution_status = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_current_execution_step", DbType="NVarChar(128)")]
		public string current_execution_step {
			get {
				return this._current_execution_step;
			}
			set {
				if ((this._current_execution_step != value)) {
					this._current_execution_step = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_current_retry_attempt", DbType="Int NOT NULL")]
		public int current_retry_attempt {
			get {
				return this._current_retry_attempt;
			}
			set {
				if ((this._current_retry_attempt != value)) {
					this._current_retry_attempt = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_has_step", DbType="Int")]
		public System.Nullable<int> has_step {
			get {
				return this._has_step;
			}
			set {
				if ((this._has_step != value)) {
					this._has_step = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_has_schedule", DbType="Int")]
		public System.Nullable<int> has_schedule {
			get {
				return this._has_schedule;
			}
			set {
				if ((this._has_schedule != value)) {
					this._has_schedule = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_has_target", DbType="Int")]
		public System.Nullable<int> has_target {
			get {
				return this._has_target;
			}
			set {
				if ((this._has_target != value)) {
					this._has_target = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_type", DbType="Int NOT NULL")]
		public int type {
			get {
				return this._type;
			}
			set {
				if ((this._type != value)) {
					this._type = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
