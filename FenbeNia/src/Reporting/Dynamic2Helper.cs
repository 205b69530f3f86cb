/*
 * Turns report-definition XML into in-memory lists of columns, table connections and table orders.
 * Each static Loop method walks a caller-chosen node list, builds one object per node from that
 * node's child elements (matched by exact, case-sensitive element name), and appends it to the
 * list passed in. Data bundles the four lists these methods fill. Unmatched children are skipped,
 * a repeated child overwrites the earlier value, and lists are never cleared, so a second call
 * appends again.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenbeNia.Reporting {
	public class Dynamic2Helper {
		public class Data {
			public List<Column> Columns { get; set; }
			public List<Column> PreSetColumns { get; set; }
			public List<Conn> Connections { get; set; }
			public List<TableOrder> TableOrders { get; set; }

			public Data() {
				Columns = new List<Column>();
				PreSetColumns = new List<Column>();
				Connections = new List<Conn>();
				TableOrders = new List<TableOrder>();
			}
		}

		public class Column {
			public long Id { get; set; }
			public string Name { get; set; }
			public string DBName { get; set; }
			public string Table { get; set; }
			public string TableUIName { get; set; }
			public string TableCode { get; set; }
			public string Aggregate { get; set; }
			public string Sorting { get; set; }
			public string DBType { get; set; }
			public string DatabaseType { get; set; }
			public string PopSearch { get; set; }
			public string Format { get; set; }
			public string FormatValue { get; set; }
			public bool UseInSelect { get; set; }
			public List<Where> Where { get; set; }
			/// <summary>
			/// Aggregate, Format and Sorting start as "Set", and LoopItems keeps that value
			/// whenever the matching element is empty. Id, UseInSelect and Where are never read
			/// from XML here.
			/// </summary>
			public Column() {
				Where = new List<Where>();
				Aggregate = "Set";
				Format = "Set";
				Sorting = "Set";
				DBType = "";
				UseInSelect = true;
				DatabaseType = "";
			}
		}

		public class Conn {
			public string DB1 { get; set; }
			public string DB2 { get; set; }
			public string Join { get; set; }
		}

		public class TableOrder {
			public string Name { get; set; }
			public string Index { get; set; }
		}

		public class Where {
			public string Type { get; set; }
			public string Value { get; set; }
		}

		/// <summary>
		/// Every node yields a Column, even one with no recognised children, which then keeps only
		/// constructor defaults.
		/// </summary>
		public static void LoopItems(List<Column> data, XmlNodeList ChildNodes) {
			foreach (XmlNode node in ChildNodes) {
				Column reportItem = new Column();
				foreach (XmlNode childNode in node.ChildNodes) {
					switch (childNode.Name) {
						case "Name":
							reportItem.Name = childNode.InnerText;
							break;
						case "DBName":
							reportItem.DBName = childNode.InnerText;
							break;
						case "Table":
							reportItem.Table = childNode.InnerText;
							break;
						case "TableUIName":
							reportItem.TableUIName = childNode.InnerText;
							break;
						case "TableCode":
							reportItem.TableCode = childNode.InnerText;
							break;
						case "Aggregate":
							// Only an empty string keeps the default: an empty Aggregate element
							// leaves "Set", while whitespace text replaces it.
							if (!string.IsNullOrEmpty(childNode.InnerText)) {
								reportItem.Aggregate = childNode.InnerText;
							}
							break;
						case "Sorting":
							if (!string.IsNullOrEmpty(childNode.InnerText)) {
								reportItem.Sorting = childNode.InnerText;
							}
							break;
						// One "Type" element fills both DBType and DatabaseType with the same
						// text.
						case "Type":
							if (!string.IsNullOrEmpty(childNode.InnerText)) {
								reportItem.DBType = childNode.InnerText;
								reportItem.DatabaseType = childNode.InnerText;
							}
							break;
						case "PopSearch":
							reportItem.PopSearch = childNode.InnerText;
							break;
						case "Format":
							if (!string.IsNullOrEmpty(childNode.InnerText)) {
								reportItem.Format = childNode.InnerText;
							}
							break;
						case "FormatValue":
							// FormatValue has no constructor default, so an empty or absent
							// element leaves it null.
							if (!string.IsNullOrEmpty(childNode.InnerText)) {
								reportItem.FormatValue = childNode.InnerText;
							}
							break;
					}
				}
				data.Add(reportItem);
			}
		}

		/// <summary>
		/// Child names here are lowercase, unlike LoopItems; a missing db1, db2 or join leaves that
		/// property null.
		/// </summary>
		public static void LoopDBItems(List<Conn> conns, XmlNodeList ChildNodes) {
			foreach (XmlNode node in ChildNodes) {
				Conn conn = new Conn();
				foreach (XmlNode childNode in node.ChildNodes) {
					switch (childNode.Name) {
						case "db1":
							conn.DB1 = childNode.InnerText;
							break;
						case "db2":
							conn.DB2 = childNode.InnerText;
							break;
						case "join":
							conn.Join = childNode.InnerText;
							break;
					}
				}
				conns.Add(conn);
			}
		}

		public static void LoopTableOrders(List<TableOrder> tableOrders, XmlNodeList ChildNodes) {
			foreach (XmlNode node in ChildNodes) {
				TableOrder tableOrder = new TableOrder();
				foreach (XmlNode childNode in node.ChildNodes) {
					switch (childNode.Name) {
						case "name":
							tableOrder.Name = childNode.InnerText;
							break;
						// The index is stored as raw text; no parsing or range check happens here.
						case "index":
							tableOrder.Index = childNode.InnerText;
							break;
					}
				}
				tableOrders.Add(tableOrder);
			}
		}
	}
}
