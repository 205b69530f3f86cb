namespace RenbeTix {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System;

	public class GetDaysForWeeklyScheduleResult {
		
		private string _Column1;
		
		public GetDaysForWeeklyScheduleResult() {
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Column1", DbType="NVarChar(MAX)")]
		public string Column1 {
			get {
				return this._Column1;
			}
			set {
				if ((this._Column1 != value)) {
					this._Column1 = value;
				}
			}
		}
	}
}
