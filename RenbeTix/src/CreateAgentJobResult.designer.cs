namespace RenbeTix {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System;

	public class CreateAgentJobResult {
		
		private System.Nullable<bool> _has_server_access;
		
		private System.Nullable<bool> _is_sysadmin;
		
		private string _actual_login_name;
		
		public CreateAgentJobResult() {
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_has_server_access", DbType="Bit")]
		public System.Nullable<bool> has_server_access {
			get {
				return this._has_server_access;
			}
			set {
				if ((this._has_server_access != value)) {
					this._has_server_access = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_is_sysadmin", DbType="Bit")]
		public System.Nullable<bool> is_sysadmin {
			get {
				return this._is_sysadmin;
			}
			set {
				if ((this._is_sysadmin != value)) {
					this._is_sysadmin = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_actual_login_name", DbType="NVarChar(128)")]
		public string actual_login_name {
			get {
				return this._actual_login_name;
			}
			set {
				if ((this._actual_login_name != value)) {
					this._actual_login_name = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
