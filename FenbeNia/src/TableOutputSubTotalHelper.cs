/*
 * Builds a report table that interleaves subtotal rows into sorted source rows. AddSubTotals walks
 * the rows once and keeps, per grouping level, the current group key and the row where that run
 * began. When a key changes, it writes subtotal rows for the level that changed and every deeper
 * level. After the last row it closes every level and adds a grand total. CopyDataRow supplies the
 * blank or copied rows, and the running count is the insert position, so every insert lands at the
 * end of the output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;

namespace FenbeNia
{
    public class TableOutputSubtotalHelper
    {
        /// <summary>
        /// Describes one output column; ColumnType must be a type name that Type.GetType can
        /// resolve, such as System.String.
        /// </summary>
        public class Column
        {
            public string ColumnName { get; set; }
            public string ColumnType { get; set; }
        }

        /// <summary>
        /// Per-level state: Value is the group key of the current run as text, StartRow is the
        /// source index where that run began.
        /// </summary>
        public class GroupOut
        {
            public string Value { get; set; }
            public int StartRow { get; set; }
        }

        /// <summary>
        /// grouping lists column indexes from outermost to innermost level, and dt must already be
        /// sorted by them. Example with grouping {0,1}, keys (A,X),(A,Y),(B,Y) and sums 10,20,5:
        /// output is row0, ST-X 10, row1, ST-Y 20, T-A 30, row2, ST-Y 5, T-B 5, GT-Total 35. An
        /// empty dt returns only the schema, and a single row is copied with no totals.
        /// </summary>
        public static DataTable AddSubTotals(List<Column> columns, DataTable dt, int[] grouping, int[] sumColumns)
        {
            var levelOut = new GroupOut[grouping.Length];
            DataTable dtOut = new DataTable();
            DataTable dtlevel = new DataTable();
            foreach (Column c in columns)
            {
                dtOut.Columns.Add(c.ColumnName, Type.GetType(c.ColumnType));
                dtlevel.Columns.Add(c.ColumnName, Type.GetType(c.ColumnType));
            }

            // Always equals dtOut.Rows.Count, so InsertAt(…, count) appends.
            int count = 0;
            for (int y = 0; y < dt.Rows.Count; y++)
            {
                if (y == 0)
                {
                    // Row 0 only seeds the levels; its copy is written by the shared insert at the
                    // bottom of the loop.
                    for (int z = 0; z < grouping.Length; z++)
                    {
                        //start each group at row 0
                        levelOut[z] = new GroupOut { Value = dt.Rows[y][grouping[z]].ToString(), StartRow = y };
                    }
                }

                else if (y <= dt.Rows.Count - 1)
                {
                    // dtlevel is a scratch table for the subtotal rows produced at this one row
                    // boundary.
                    dtlevel.Rows.Clear();
                    bool reset = false;
                    for (int z = 0; z < grouping.Length; z++)
                    {
                        string itemValue = dt.Rows[y][grouping[z]].ToString();
                        // Once an outer level changes, reset forces every deeper level to close
                        // too, even if its own key is unchanged, because its run cannot span two
                        // outer groups.
                        if (itemValue != levelOut[z].Value || reset)
                        {
                            reset = true;

                            DataRow r = CopyDataRow(dtlevel, dt, y, true);
                            // Labels always go into the first three columns. The level's own
                            // column gets a T- (column 0) or ST- prefix. The other two of those
                            // columns hold the key text, except column 0, which is left empty.
                            r[0] = grouping[z] == 0 ? "T-" + levelOut[z].Value : "";
                            r[1] = grouping[z] == 1 ? "ST-" + levelOut[z].Value : levelOut[z].Value;
                            r[2] = grouping[z] == 2 ? "ST-" + levelOut[z].Value : levelOut[z].Value;
                            
                            // Based on the group being processed - get the sum value up to now 
                            for (int x = 0; x < sumColumns.Length; x++)
                            {
                                int startRow = levelOut[z].StartRow;
                                // The run ended on the previous row, so row y is excluded.
                                int toRow = y - 1;
                                decimal? itemval = 0;
                                for (int i = startRow; i <= toRow; i++)
                                {
                                    string s = dt.Rows[i][sumColumns[x]].ToString();
                                    // DBNull renders as an empty string, so empty cells are
                                    // skipped. Any other non-numeric text makes Convert.ToDecimal
                                    // throw.
                                    if (string.IsNullOrEmpty(s)) continue;
                                    itemval += Convert.ToDecimal(s);
                                }
                                r[sumColumns[x]] = Math.Round(itemval.Value, 2).ToString();
                            }
                            // Because dtlevel was just cleared, this appends, giving
                            // outer-to-inner order.
                            dtlevel.Rows.InsertAt(r, count);
                            levelOut[z] = new GroupOut { Value = dt.Rows[y][grouping[z]].ToString(), StartRow = y };
                        }
                    }

                    // Copies in reverse so the innermost subtotal comes first and the outermost
                    // last, directly before the new group's first row.
                    for (int i = dtlevel.Rows.Count - 1; i >= 0; i--)
                    {
                        dtOut.Rows.InsertAt(CopyDataRow(dtOut, dtlevel, i, false), count);
                        count++;
                    }

                    // The last row has to be written before its closing totals, so it is inserted
                    // here. The bottom insert is then skipped for it.
                    if (y == dt.Rows.Count - 1)
                    {
                        // Add this line first, so the subtotals appear after.
                        dtOut.Rows.InsertAt(CopyDataRow(dtOut, dt, y, false), count);
                        count++;

                        // Closes levels innermost first, each summing its run through row y
                        // inclusive.
                        for (int i = grouping.Length - 1; i >= 0; i--)
                        {
                            DataRow r = CopyDataRow(dtOut, dt, y, true);
                            r[0] = grouping[i] == 0 ? "T-" + levelOut[i].Value : "";
                            r[1] = grouping[i] == 1 ? "ST-" + levelOut[i].Value : levelOut[i].Value;
                            r[2] = grouping[i] == 2 ? "ST-" + levelOut[i].Value : levelOut[i].Value;

                            for (int x = 0; x < sumColumns.Length; x++)
                            {
                                int startRow = levelOut[i].StartRow;
                                int toRow = y;
                                decimal? itemval = 0;
                                for (int k = startRow; k <= toRow; k++)
                                {
                                    string s = dt.Rows[k][sumColumns[x]].ToString();
                                    if (string.IsNullOrEmpty(s)) continue;
                                    itemval += Convert.ToDecimal(s);
                                }
                                r[sumColumns[x]] = Math.Round(itemval.Value, 2).ToString();
                            }

                            dtOut.Rows.InsertAt(r, count);
                            count++;
                            levelOut[i] = new GroupOut { Value = dt.Rows[y][grouping[i]].ToString(), StartRow = y };
                        }

                        // Total line
                        DataRow totalRow = CopyDataRow(dtOut, dt, y, true);
                        totalRow[0] = "GT-Total";

                        for (int x = 0; x < sumColumns.Length; x++)
                        {
                            decimal? itemval = 0;
                            for (int k = 0; k <= y; k++)
                            {
                                string s = dt.Rows[k][sumColumns[x]].ToString();
                                if (string.IsNullOrEmpty(s)) continue;
                                itemval += Convert.ToDecimal(s);
                            }
                            totalRow[sumColumns[x]] = Math.Round(itemval.Value, 2).ToString();
                        }

                        dtOut.Rows.InsertAt(totalRow, count);
                        count++;
                    }
                }
                // Skips the last row of a multi-row table, which was already written above.
                if (y != dt.Rows.Count - 1 || dt.Rows.Count == 1)
                {
                    dtOut.Rows.InsertAt(CopyDataRow(dtOut, dt, y, false), count);
                }
                count++;
            }
            return dtOut;
        }

        /// <summary>
        /// Returns a detached row in dtOut's schema; the caller must insert it. With subTotalRow
        /// false it copies by column index, so existingDt may not have more columns than dtOut.
        /// With true the row is left blank.
        /// </summary>
        public static DataRow CopyDataRow(DataTable dtOut, DataTable existingDt, int row, bool subTotalRow)
        {
            DataRow r = dtOut.NewRow();
            if (!subTotalRow)
            {
                for (int x = 0; x < existingDt.Columns.Count; x++)
                {
                    r[x] = existingDt.Rows[row][x];
                }
            }
            return r;
        }
    }
}
