namespace RenbeTix {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	
	
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="ReportScheduler")]
	public partial class ZalroniaSchedulerDataContext : System.Data.Linq.DataContext {
		
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		public ZalroniaSchedulerDataContext() : 
				base(global::RenbeTix.Properties.Settings.Default.ReportSchedulerConnectionString, mappingSource) {
		}
		
		public ZalroniaSchedulerDataContext(string connection) : 
				base(connection, mappingSource) {
		}
		
		public ZalroniaSchedulerDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource) {
		}
		
		public System.Data.Linq.Table<Job> Jobs {
			get {
				return this.GetTable<Job>();
			}
		}
		
		public System.Data.Linq.Table<JobParam> JobParams {
			get {
				return this.GetTable<JobParam>();
			}
		}
		
		public System.Data.Linq.Table<JobQue> JobQues {
			get {
				return this.GetTable<JobQue>();
			}
		}
		
		public System.Data.Linq.Table<ReportQueue> ReportQueues {
			get {
				return this.GetTable<ReportQueue>();
			}
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.CreateAgentJob")]
		public ISingleResult<CreateAgentJobResult> CreateAgentJob([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> jobId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(255)")] string jobName, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(8)")] string startDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(8)")] string endDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(6)")] string startTime, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(6)")] string endTime, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqType, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqInterval, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqRelativeInterval, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqRecurrenceFactor, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqSubdayType, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqSubdayInterval) {
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), jobId, jobName, startDate, endDate, startTime, endTime, freqType, freqInterval, freqRelativeInterval, freqRecurrenceFactor, freqSubdayType, freqSubdayInterval);
			return ((ISingleResult<CreateAgentJobResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.UpdateAgentJob")]
		public ISingleResult<UpdateAgentJobResult> UpdateAgentJob([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> jobId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(255)")] string jobName, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(8)")] string startDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(8)")] string endDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(6)")] string startTime, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(6)")] string endTime, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqType, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqInterval, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqRelativeInterval, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> enabled, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqRecurrenceFactor, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqSubdayType, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqSubdayInterval) {
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), jobId, jobName, startDate, endDate, startTime, endTime, freqType, freqInterval, freqRelativeInterval, enabled, freqRecurrenceFactor, freqSubdayType, freqSubdayInterval);
			return ((ISingleResult<UpdateAgentJobResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.CreateBackupAgentJob")]
		public int CreateBackupAgentJob([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> jobId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(255)")] string jobName, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(8)")] string startDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(8)")] string endDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(6)")] string startTime, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(6)")] string endTime, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqType, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqInterval, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqRelativeInterval, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string backupScript, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqRecurrenceFactor) {
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), jobId, jobName, startDate, endDate, startTime, endTime, freqType, freqInterval, freqRelativeInterval, backupScript, freqRecurrenceFactor);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.UpdateBackupAgentJob")]
		public int UpdateBackupAgentJob([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> jobId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(255)")] string jobName, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(8)")] string startDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(8)")] string endDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(6)")] string startTime, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(6)")] string endTime, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqType, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqInterval, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqRelativeInterval, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> enabled, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string backupScript, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqRecurrenceFactor) {
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), jobId, jobName, startDate, endDate, startTime, endTime, freqType, freqInterval, freqRelativeInterval, enabled, backupScript, freqRecurrenceFactor);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.CheckAgentJobExists")]
		public int CheckAgentJobExists([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="BigInt")] System.Nullable<long> jobId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] ref System.Nullable<bool> exists) {
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), jobId, exists);
			exists = ((System.Nullable<bool>)(result.GetParameterValue(1)));
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.DeleteJob")]
		public int DeleteJob([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> jobId) {
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), jobId);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.EnableDisableJob")]
		public int EnableDisableJob([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> jobId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> enabled) {
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), jobId, enabled);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetDaysForWeeklySchedule")]
		public ISingleResult<GetDaysForWeeklyScheduleResult> GetDaysForWeeklySchedule([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> freqInterval) {
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), freqInterval);
			return ((ISingleResult<GetDaysForWeeklyScheduleResult>)(result.ReturnValue));
		}
	}
}
