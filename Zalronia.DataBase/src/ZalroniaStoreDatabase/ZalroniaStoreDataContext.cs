/*
 * Gives the ZalroniaStore database a LINQ to SQL context. Every constructor passes the one static
 * attribute mapping source unless the caller supplies another, and the properties expose the Image
 * and Document tables for queries and inserts.
 */
namespace ZalroniaStoreDatabase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="ZalroniaStore")]
	public partial class ZalroniaStoreDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// Built once and shared by all contexts. AttributeMappingSource reads the Table, Column
		/// and Association attributes on entity classes such as Image.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		/// <summary>
		/// Reads the connection string named ZalroniaStore from the application configuration. If
		/// no such entry exists, the indexer gives null and reading ConnectionString throws
		/// NullReferenceException.
		/// </summary>
		public ZalroniaStoreDataContext() : 
				base(global::System.Configuration.ConfigurationManager.ConnectionStrings["ZalroniaStore"].ConnectionString, mappingSource)
		{
		}
		
		public ZalroniaStoreDataContext(string connection) : 
				base(connection, mappingSource)
		{
		}
		
		public ZalroniaStoreDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		public ZalroniaStoreDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		public ZalroniaStoreDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		public System.Data.Linq.Table<Image> Images
		{
			get
			{
				// GetTable returns this context's table for Image on each read. Queries built from
				// it run on this context's connection and are tracked by it.
				return this.GetTable<Image>();
			}
		}
		
		public System.Data.Linq.Table<Document> Documents
		{
			get
			{
				return this.GetTable<Document>();
			}
		}
	}
}
