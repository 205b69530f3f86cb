/*
 * Loads RMC lookup and master records from comma-separated text into the data context, with one
 * static method per record kind. Each method skips the first line as a heading, splits each later
 * line on commas, copies the fields onto a record, stamps the user and time, and calls
 * SubmitChanges before moving on. Most methods update a non-deleted record found by a key column
 * and insert one only when none matches; the strength chart and water-cement ratio imports always
 * insert. A failing line is added to HTML feedback and reading goes on, while a failure outside
 * the line loop returns Completed false.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia.Modules.RMC;
using Zalronia.DataBase;
using static FenbeNia.Lookups.ImportHelper;

namespace FenbeNia.Lookups.Imports
{
    /// <summary>
    /// Holds only static import routines and keeps no state, so each call works only with the
    /// stream, user name and data context passed to it.
    /// </summary>
    public class RMCImportHelper
    {
        /// <summary>
        /// Reads rows of code, description and product code, and updates the non-deleted aggregate
        /// size with that code or inserts one. The returned ReturnInfo has Completed true once the
        /// stream has been read, even if rows failed, and its feedback gives the count saved and
        /// each failed row. Example: a heading plus three data lines, where the third line has only
        /// two fields, ends with i 2 and index 4, so the feedback reads "Complete: 2 rows loaded of
        /// 3" followed by the failure of row 3.
        /// </summary>
        public static ReturnInfo ImportAggregateSize(Stream data, string user, ZalroniaDataContext dc)
        {
            // index counts lines read, heading included, so the heading is 0 and the first data
            // line is 1. It is declared outside the try so the outer catch can report where
            // reading stopped.
            int index = 0;
            // i counts rows saved; skipped lines and failed rows do not add to it.
            int i = 0;
            try
            {
                string line = "";
                // Per-row failures collect here as HTML fragments, each starting with a <br/>
                // break, and are appended to the final feedback.
                string feedback = "";
                // Only the first line read is treated as the heading, and it is skipped without
                // looking at its content, so a file without a heading loses its first data row.
                bool isHeading = true;
                // StreamReader detects a byte-order mark and otherwise reads UTF-8; disposing it
                // at the end of the block also closes the caller's stream.
                using (StreamReader csvReader = new StreamReader(data))
                {
                    // Peek returns -1 once no characters remain, which ends the loop; a file
                    // ending in a line break therefore yields no extra empty line.
                    while (csvReader.Peek() >= 0)
                    {
                        // ReadLine sits outside the row try block, so a read error escapes to the
                        // outer catch and ends the whole import.
                        line = csvReader.ReadLine();
                        // A failure in one row is caught here, so later rows are still read and
                        // saved.
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {
                                    // Fields are split at every comma with no quote handling, so a
                                    // value cannot contain a comma and quote characters stay in
                                    // the value. A line with fewer than three fields throws
                                    // IndexOutOfRangeException when cols[2] is read, and the row
                                    // catch reports it.
                                    string[] cols = line.Split(',');
                                    // A blank line splits into one empty field, so blank lines and
                                    // rows with an empty first field are skipped without feedback,
                                    // though index still counts them.
                                    if (!string.IsNullOrEmpty(cols[0]))
                                    {
                                        string code = cols[0];
                                        string description = cols[1];
                                        string productCode = cols[2];

                                        if (!string.IsNullOrEmpty(code))
                                        {
                                            // Only records not marked deleted are matched, so a
                                            // code whose record was deleted gets a new record
                                            // instead of reviving the old one.
                                            RMCAggregateSize aggregateSize = dc.RMCAggregateSizes.FirstOrDefault(
                                                a => a.Deleted == false && a.Code == code);

                                            if (aggregateSize == null)
                                            {
                                                // Created and CreatedBy are set only on insert; an
                                                // existing record keeps its original values.
                                                aggregateSize = new RMCAggregateSize { Created = DateTime.Now, CreatedBy = user, Code = code };
                                                dc.RMCAggregateSizes.InsertOnSubmit(aggregateSize);
                                            }

                                            aggregateSize.LastModified = DateTime.Now;
                                            aggregateSize.LastModifiedBy = user;

                                            aggregateSize.Description = description;
                                            // The product code is turned into an id through
                                            // ProductHelper on the same data context, and the
                                            // result is stored as it comes back.
                                            aggregateSize.ProductId = ProductHelper.GetProductIdFromCode(productCode, dc);

                                            // Each row is saved on its own, so rows saved before a
                                            // later failure stay in the database.
                                            dc.SubmitChanges();

                                            i++;
                                        }
                                        else
                                        {
                                            feedback = feedback + string.Format("<br/>row failed: {0} ex: code blank", index);
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // The row number in the message is index, the line's position after
                            // the heading; for example, the second data line is reported as row 2.
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }

                        // index advances for every line, including the heading, skipped lines and
                        // failed rows.
                        index++;
                    }
                }

                // Completed is true whenever the loop finishes, even if every row failed. index -
                // 1 leaves out the heading, so the second figure is the number of data lines read.
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                // Reached only by errors outside the row try, such as a null stream or a failed
                // read. Rows already saved stay saved, and the feedback names the line index being
                // read.
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }

        /// <summary>
        /// Uses the same line handling as the aggregate size import with two columns, code and
        /// description, and updates the non-deleted aggregate type with that code or inserts one.
        /// </summary>
        public static ReturnInfo ImportAggregateType(Stream data, string user, ZalroniaDataContext dc)
        {
            int index = 0;
            int i = 0;
            try
            {
                string line = "";
                string feedback = "";
                bool isHeading = true;
                using (StreamReader csvReader = new StreamReader(data))
                {
                    while (csvReader.Peek() >= 0)
                    {
                        line = csvReader.ReadLine();
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {
                                    // Two fields are needed; a line holding only a code throws
                                    // when cols[1] is read and is reported as a failed row.
                                    string[] cols = line.Split(',');
                                    if (!string.IsNullOrEmpty(cols[0]))
                                    {
                                        string code = cols[0];
                                        string description = cols[1];

                                        if (!string.IsNullOrEmpty(code))
                                        {
                                            RMCAggregateType aggregateType = dc.RMCAggregateTypes.FirstOrDefault(
                                                a => a.Deleted == false && a.Code == code);

                                            if (aggregateType == null)
                                            {
                                                aggregateType = new RMCAggregateType { Created = DateTime.Now, CreatedBy = user, Code = code };
                                                dc.RMCAggregateTypes.InsertOnSubmit(aggregateType);
                                            }

                                            aggregateType.LastModified = DateTime.Now;
                                            aggregateType.LastModifiedBy = user;

                                            // The description is replaced on every import, even
                                            // with an empty value from the file.
                                            aggregateType.Description = description;

                                            // Because each row is saved before the next is read, a
                                            // code repeated later in the same file finds the
                                            // record saved by the earlier row, so the last
                                            // occurrence's description wins.
                                            dc.SubmitChanges();

                                            i++;
                                        }
                                        else
                                        {
                                            feedback = feedback + string.Format("<br/>row failed: {0} ex: code column blank", index);
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }

                        index++;
                    }
                }

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }

        /// <summary>
        /// Imports cement types from six columns (code, description, primary code and percent,
        /// secondary code and percent) and updates or inserts by code among non-deleted records.
        /// </summary>
        public static ReturnInfo ImportCementType(Stream data, string user, ZalroniaDataContext dc)
        {
            int index = 0;
            int i = 0;
            try
            {
                string line = "";
                string feedback = "";
                bool isHeading = true;
                using (StreamReader csvReader = new StreamReader(data))
                {
                    while (csvReader.Peek() >= 0)
                    {
                        line = csvReader.ReadLine();
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {
                                    // All six fields are read before any lookup, so a shorter line
                                    // fails at cols[5] without touching the database.
                                    string[] cols = line.Split(',');
                                    if (!string.IsNullOrEmpty(cols[0]))
                                    {
                                        string code = cols[0];
                                        string description = cols[1];
                                        string primaryCode = cols[2];
                                        string primaryPercent = cols[3];
                                        string secondaryCode = cols[4];
                                        string secondaryPercent = cols[5];

                                        if (!string.IsNullOrEmpty(code))
                                        {
                                            RMCCementType cementType = dc.RMCCementTypes.FirstOrDefault(
                                                a => a.Deleted == false && a.Code == code);

                                            if (cementType == null)
                                            {
                                                cementType = new RMCCementType { Created = DateTime.Now, CreatedBy = user, Code = code };
                                                dc.RMCCementTypes.InsertOnSubmit(cementType);
                                            }

                                            cementType.LastModified = DateTime.Now;
                                            cementType.LastModifiedBy = user;

                                            cementType.Description = description;

                                            cementType.PrimaryCode = primaryCode;
                                            // Percent text goes through SettingsHelper.CastAsInt,
                                            // while the primary and secondary codes are stored as
                                            // text exactly as read.
                                            cementType.PrimaryPercent = SettingsHelper.CastAsInt(primaryPercent);

                                            cementType.SecondaryCode = secondaryCode;
                                            cementType.SecondaryPercent = SettingsHelper.CastAsInt(secondaryPercent);

                                            // The codes and percents of an existing cement type
                                            // are overwritten on every match, including with empty
                                            // values from the file.
                                            dc.SubmitChanges();

                                            i++;
                                        }
                                        else
                                        {
                                            feedback = feedback + string.Format("<br/>row failed: {0} ex: code column blank", index);
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }
                        index++;
                    }
                }

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }

        /// <summary>
        /// Imports strength records keyed by description rather than code, from two columns:
        /// description and a deleted flag.
        /// </summary>
        public static ReturnInfo ImportNewtonStrength(Stream data, string user, ZalroniaDataContext dc)
        {
            int index = 0;
            int i = 0;
            try
            {
                string line = "";
                string feedback = "";
                bool isHeading = true;
                using (StreamReader csvReader = new StreamReader(data))
                {
                    while (csvReader.Peek() >= 0)
                    {
                        line = csvReader.ReadLine();
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {
                                    string[] cols = line.Split(',');
                                    if (!string.IsNullOrEmpty(cols[0]))
                                    {
                                        string description = cols[0];
                                        // The second column is the deleted flag, so a line with
                                        // only a description throws here and is reported.
                                        string deleted = cols[1];

                                        if (!string.IsNullOrEmpty(description))
                                        {
                                            // Matching is on description among non-deleted
                                            // records; a description repeated later in the file
                                            // updates the record saved by the earlier row.
                                            RMCNewtonStrength newtonStrength = dc.RMCNewtonStrengths.FirstOrDefault(
                                                a => a.Deleted == false && a.Description == description);

                                            if (newtonStrength == null)
                                            {
                                                newtonStrength = new RMCNewtonStrength { Created = DateTime.Now, CreatedBy = user, Description = description };
                                                dc.RMCNewtonStrengths.InsertOnSubmit(newtonStrength);
                                            }

                                            newtonStrength.Description = description;
                                            // The flag goes through CastAsBool with false as the
                                            // second argument and is written onto the record. A
                                            // record the file marks deleted drops out of the
                                            // Deleted == false lookup, so importing the same
                                            // description again inserts a fresh record.
                                            newtonStrength.Deleted = SettingsHelper.CastAsBool(deleted, false);

                                            newtonStrength.LastModified = DateTime.Now;
                                            newtonStrength.LastModifiedBy = user;

                                            dc.SubmitChanges();

                                            i++;
                                        }
                                        else
                                        {
                                            feedback = feedback + string.Format("<br/>row failed: {0} ex: code column blank", index);
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }

                        index++;
                    }
                }

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }

        /// <summary>
        /// Inserts one strength chart per data line from 24 columns. No existing chart is looked
        /// up, so importing the same file twice stores every chart twice.
        /// </summary>
        public static ReturnInfo ImportNewtonChart(Stream data, string user, ZalroniaDataContext dc)
        {
            int index = 0;
            int i = 0;
            try
            {
                string line = "";
                string feedback = "";
                bool isHeading = true;
                using (StreamReader csvReader = new StreamReader(data))
                {
                    while (csvReader.Peek() >= 0)
                    {
                        line = csvReader.ReadLine();
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {
                                    string[] cols = line.Split(',');
                                    // All twenty-four fields are read before the insert, so a line
                                    // with fewer fails on the first missing index before anything
                                    // is queued.
                                    if (!string.IsNullOrEmpty(cols[0]))
                                    {
                                        string description = cols[0];
                                        string familyCode = cols[1];
                                        string newtonStrength = cols[2];
                                        string aggregateSizeCode = cols[3];
                                        string slumpCode = cols[4];
                                        string minimumCemConent = cols[5];
                                        string outletCode = cols[6];
                                        string cementCode = cols[7];
                                        string mixCode = cols[8];
                                        string classCode = cols[9];
                                        string aggregateCode = cols[10];
                                        string newtonCode = cols[11];
                                        string wra = cols[12];
                                        string airE = cols[13];
                                        string pumpableMix = cols[14];
                                        string idCode = cols[15];
                                        string temp1 = cols[16];
                                        string temp2 = cols[17];
                                        string temp3 = cols[18];
                                        string temp4 = cols[19];
                                        string temp5 = cols[20];
                                        string temp6 = cols[21];
                                        string temp7 = cols[22];
                                        string deleted = cols[23];

                                        if (!string.IsNullOrEmpty(description))
                                        {
                                            // The description is set in the initializer and then
                                            // replaced by a trimmed copy below; the blank check
                                            // above uses the untrimmed text.
                                            RMCNewtonStrengthChart newtonStrengthChart = new RMCNewtonStrengthChart { Created = DateTime.Now, CreatedBy = user, Description = description };
                                            dc.RMCNewtonStrengthCharts.InsertOnSubmit(newtonStrengthChart);

                                            newtonStrengthChart.Description = description.Trim();
                                            newtonStrengthChart.FamilyCode = familyCode.Trim();

                                            // NewtonStrength holds the number parsed from the
                                            // third column, not the id of a strength record.
                                            newtonStrengthChart.NewtonStrength = SettingsHelper.CastAsInt(newtonStrength);
                                            // Each code is turned into an id by a helper that also
                                            // receives the importing user; these calls run against
                                            // the same data context before the chart is saved.
                                            newtonStrengthChart.AggregateSizeId = RMCAggregateSizeHelper.GetOrCreateAggregateSizeIdFromCode(aggregateSizeCode, user, dc);
                                            // The slump column is parsed as an integer with 0
                                            // passed as the fallback argument, so the helper is
                                            // given a number rather than the slump text.
                                            newtonStrengthChart.SlumpId = RMCSlumpHelper.GetOrCreateSlumpIdFromSlump(SettingsHelper.CastAsInt(slumpCode, 0), user, dc);
                                            newtonStrengthChart.MinimumCemContent = SettingsHelper.CastAsInt(minimumCemConent);
                                            // The outlet code is passed as both the first and
                                            // second argument, and the Id of the returned outlet
                                            // is stored.
                                            newtonStrengthChart.OutletId = OutletHelper.GetOrCreateOutletFromCode(outletCode, outletCode, user, dc).Id;
                                            newtonStrengthChart.CementTypeId = RMCCementTypeHelper.GetOrCreateCementTypeIdFromCode(cementCode, user, dc);
                                            newtonStrengthChart.MixTypeId = RMCMixTypeHelper.GetOrCreateMixTypeIdFromCode(mixCode, user, dc);
                                            newtonStrengthChart.ClassId = RMCClassHelper.GetOrCreateClassIdFromCode(classCode, user, dc);
                                            newtonStrengthChart.AggregateTypeId = RMCAggregateTypeHelper.GetOrCreateAggregateTypeIdFromCode(aggregateCode, user, dc);
                                            // NewtonCode, IdCode and the seven Temp values are
                                            // stored as raw text without trimming.
                                            newtonStrengthChart.NewtonCode = newtonCode;
                                            // WRA, AirE, PumpableMix and Deleted go through
                                            // CastAsBool with a single argument.
                                            newtonStrengthChart.WRA = SettingsHelper.CastAsBool(wra);
                                            newtonStrengthChart.AirE = SettingsHelper.CastAsBool(airE);
                                            newtonStrengthChart.PumpableMix = SettingsHelper.CastAsBool(pumpableMix);
                                            newtonStrengthChart.IdCode = idCode;
                                            newtonStrengthChart.Temp1 = temp1;
                                            newtonStrengthChart.Temp2 = temp2;
                                            newtonStrengthChart.Temp3 = temp3;
                                            newtonStrengthChart.Temp4 = temp4;
                                            newtonStrengthChart.Temp5 = temp5;
                                            newtonStrengthChart.Temp6 = temp6;
                                            newtonStrengthChart.Temp7 = temp7;
                                            newtonStrengthChart.Deleted = SettingsHelper.CastAsBool(deleted);

                                            newtonStrengthChart.LastModified = DateTime.Now;
                                            newtonStrengthChart.LastModifiedBy = user;

                                            // One save per line stores the chart together with
                                            // whatever the helper calls above queued on the data
                                            // context.
                                            dc.SubmitChanges();

                                            i++;
                                        }
                                        else
                                        {
                                            feedback = feedback + string.Format("<br/>row failed: {0} ex: code column blank", index);
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }

                        index++;
                    }
                }

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }

        #region Mix

        /// <summary>
        /// Imports concrete grades from code, description and deleted columns. The match key is the
        /// description, and the code is only copied onto the record.
        /// </summary>
        public static ReturnInfo ImportConcreteGrade(Stream data, string user, ZalroniaDataContext dc)
        {
            int index = 0;
            int i = 0;
            try
            {
                string line = "";
                string feedback = "";
                bool isHeading = true;
                using (StreamReader csvReader = new StreamReader(data))
                {
                    while (csvReader.Peek() >= 0)
                    {
                        line = csvReader.ReadLine();
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {
                                    string[] cols = line.Split(',');
                                    // The first field, the code, gates the row: a line with an
                                    // empty code is skipped silently, while a line with a code but
                                    // an empty description is reported as a failed row.
                                    if (!string.IsNullOrEmpty(cols[0]))
                                    {
                                        string code = cols[0];
                                        string description = cols[1];
                                        string deleted = cols[2];

                                        if (!string.IsNullOrEmpty(description))
                                        {
                                            // Matching is on description among non-deleted grades,
                                            // so two lines with the same description and different
                                            // codes leave one grade carrying the later code.
                                            RMCConcreteGrade concreteGrade = dc.RMCConcreteGrades.FirstOrDefault(
                                                a => a.Deleted == false && a.Description == description);

                                            if (concreteGrade == null)
                                            {
                                                concreteGrade = new RMCConcreteGrade { Created = DateTime.Now, CreatedBy = user, Description = description };
                                                dc.RMCConcreteGrades.InsertOnSubmit(concreteGrade);
                                            }

                                            concreteGrade.LastModified = DateTime.Now;
                                            concreteGrade.LastModifiedBy = user;

                                            concreteGrade.Code = code;
                                            concreteGrade.Description = description;

                                            // The deleted flag uses CastAsBool with false as the
                                            // second argument; a grade marked deleted here is no
                                            // longer matched by later imports.
                                            concreteGrade.Deleted = SettingsHelper.CastAsBool(deleted, false);

                                            dc.SubmitChanges();

                                            i++;
                                        }
                                        else
                                        {
                                            feedback = feedback + string.Format("<br/>row failed: {0} ex: code column blank", index);
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }

                        index++;
                    }
                }

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }

        /// <summary>
        /// Imports mix types from code, description, notes and deleted columns, keyed by code among
        /// non-deleted records.
        /// </summary>
        public static ReturnInfo ImportConcreteMixType(Stream data, string user, ZalroniaDataContext dc)
        {
            int index = 0;
            int i = 0;
            try
            {
                string line = "";
                string feedback = "";
                bool isHeading = true;
                using (StreamReader csvReader = new StreamReader(data))
                {
                    while (csvReader.Peek() >= 0)
                    {
                        line = csvReader.ReadLine();
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {
                                    string[] cols = line.Split(',');
                                    if (!string.IsNullOrEmpty(cols[0]))
                                    {
                                        string code = cols[0];
                                        string description = cols[1];
                                        string notes = cols[2];
                                        // The deleted flag is parsed before the lookup so that it
                                        // can go into a new record's initializer as well as the
                                        // assignment below.
                                        bool deleted = SettingsHelper.CastAsBool(cols[3]);

                                        if (!string.IsNullOrEmpty(code.ToString()))
                                        {
                                            RMCMixType mixType = dc.RMCMixTypes.FirstOrDefault(
                                                a => a.Deleted == false && a.Code == code);

                                            if (mixType == null)
                                            {
                                                // The initializer fills every field on insert, and
                                                // the assignments below set the same fields again so
                                                // that an existing record receives the file's values
                                                // too.
                                                mixType = new RMCMixType { Created = DateTime.Now, CreatedBy = user, Code = code, Description = description, Notes = notes, Deleted = deleted };
                                                dc.RMCMixTypes.InsertOnSubmit(mixType);
                                            }

                                            mixType.LastModified = DateTime.Now;
                                            mixType.LastModifiedBy = user;

                                            mixType.Code = code.Trim();
                                            mixType.Description = description;
                                            mixType.Notes = notes;
                                            mixType.Deleted = deleted;

                                            // A mix type saved with Deleted true falls outside the
                                            // lookup, so a later import of that code creates
                                            // another record.
                                            dc.SubmitChanges();

                                            i++;
                                        }
                                        else
                                        {
                                            feedback = feedback + string.Format("<br/>row failed: {0} ex: code column blank", index);
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }

                        index++;
                    }
                }

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }

        /// <summary>
        /// Imports concrete classes from code, lower, upper and deleted columns. The match key is
        /// the parsed lower bound, not the code.
        /// </summary>
        public static ReturnInfo ImportConcreteClass(Stream data, string user, ZalroniaDataContext dc)
        {
            int index = 0;
            int i = 0;
            try
            {
                string line = "";
                string feedback = "";
                bool isHeading = true;
                using (StreamReader csvReader = new StreamReader(data))
                {
                    while (csvReader.Peek() >= 0)
                    {
                        line = csvReader.ReadLine();
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {
                                    string[] cols = line.Split(',');
                                    if (!string.IsNullOrEmpty(cols[0]))
                                    {
                                        string code = cols[0];
                                        // Lower and upper are nullable integers from
                                        // SettingsHelper.CastAsInt, so either may have no value.
                                        int? lower = SettingsHelper.CastAsInt(cols[1]);
                                        int? upper = SettingsHelper.CastAsInt(cols[2]);
                                        bool deleted = SettingsHelper.CastAsBool(cols[3]);

                                        // A nullable int with no value prints as an empty string,
                                        // so this branch runs only when lower has a value. For
                                        // example, "C2,10,20,false" gives lower 10 and is matched;
                                        // if CastAsInt gives null for the lower column, the row is
                                        // reported as failed.
                                        if (!string.IsNullOrEmpty(lower.ToString()))
                                        {
                                            // A second row with the same lower bound, such as 10,
                                            // updates the class saved by the first row instead of
                                            // adding another, so the later code and upper bound
                                            // win.
                                            RMCClass cclass = dc.RMCClasses.FirstOrDefault(
                                                a => a.Deleted == false && a.Lower == lower);

                                            if (cclass == null)
                                            {
                                                cclass = new RMCClass { Created = DateTime.Now, CreatedBy = user, Lower = lower };
                                                dc.RMCClasses.InsertOnSubmit(cclass);
                                            }

                                            cclass.LastModified = DateTime.Now;
                                            cclass.LastModifiedBy = user;

                                            // The code is trimmed before storing, and upper is
                                            // stored even when it has no value.
                                            cclass.Code = code.Trim();
                                            cclass.Lower = lower;
                                            cclass.Upper = upper;
                                            cclass.Deleted = deleted;

                                            dc.SubmitChanges();

                                            i++;
                                        }
                                        else
                                        {
                                            feedback = feedback + string.Format("<br/>row failed: {0} ex: code column blank", index);
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }

                        index++;
                    }
                }

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }

        /// <summary>
        /// Imports slumps from description, slump value, deleted flag and water adjustment columns,
        /// keyed by the text of the slump column.
        /// </summary>
        public static ReturnInfo ImportConcreteSlump(Stream data, string user, ZalroniaDataContext dc)
        {
            int index = 0;
            int i = 0;
            try
            {
                string line = "";
                string feedback = "";
                bool isHeading = true;
                using (StreamReader csvReader = new StreamReader(data))
                {
                    while (csvReader.Peek() >= 0)
                    {
                        line = csvReader.ReadLine();
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {
                                    string[] cols = line.Split(',');
                                    if (!string.IsNullOrEmpty(cols[0]))
                                    {
                                        // Double quotes are stripped from the description and the
                                        // deleted flag, so "S3" is stored as S3. The split ignores
                                        // quotes, so a quoted value containing a comma is still
                                        // cut in two.
                                        string description = cols[0].Replace("\"", "");
                                        // The second field is used twice: as text for Code and the
                                        // lookup, and parsed as a nullable integer for Slump. For
                                        // "S3",75,"false",5 this gives description S3, code 75,
                                        // slump 75, deleted from false and water adjustment from
                                        // 5.
                                        string code = cols[1];
                                        int? slump = SettingsHelper.CastAsInt(cols[1]);
                                        bool deleted = SettingsHelper.CastAsBool(cols[2].Replace("\"", ""));
                                        string waterAdjustment = cols[3];

                                        // The row is gated by description, but the lookup below is
                                        // by code, so two lines with the same code update one
                                        // record and the later description wins.
                                        if (!string.IsNullOrEmpty(description))
                                        {
                                            RMCSlump rmcSlump = dc.RMCSlumps.FirstOrDefault(
                                                a => a.Deleted == false && a.Code == code);

                                            if (rmcSlump == null)
                                            {
                                                rmcSlump = new RMCSlump { Created = DateTime.Now, CreatedBy = user, Code = code, Description = description };
                                                dc.RMCSlumps.InsertOnSubmit(rmcSlump);
                                            }
                                            rmcSlump.LastModified = DateTime.Now;
                                            rmcSlump.LastModifiedBy = user;

                                            rmcSlump.Code = code;
                                            rmcSlump.Slump = slump;
                                            rmcSlump.Description = description;
                                            rmcSlump.Deleted = deleted;
                                            // Water adjustment goes through CastAsDecimal with no
                                            // fallback argument.
                                            rmcSlump.WaterAdjustment = SettingsHelper.CastAsDecimal(waterAdjustment);

                                            dc.SubmitChanges();

                                            i++;
                                        }
                                        else
                                        {
                                            feedback = feedback + string.Format("<br/>row failed: {0} ex: code column blank", index);
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }

                        index++;
                    }
                }

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }

        #endregion

        #region Polynomial

        /// <summary>
        /// Imports polynomials and their items from one file in which each line holds a polynomial
        /// (description, base, kg increase, deleted) followed by one item (product code, K1 to K4,
        /// deleted). Consecutive lines with the same description and base text form one group: the
        /// first line saves the polynomial, then every line of the group, the first included, adds
        /// or updates an item under it. The line that ends a group is kept and handled as the start
        /// of the next group.
        /// </summary>
        public static ReturnInfo ImportPolynomial(Stream data, string user, ZalroniaDataContext dc)
        {
            int index = 0;
            int i = 0;
            // PNID holds the id of the polynomial saved last and links the items read after it.
            int PNID = 0;
            try
            {
                string line = "";
                string feedback = "";
                bool isHeading = true;
                // nextRow is false when the inner loop has already read the next line ahead, so
                // the outer loop must handle that line instead of reading another.
                bool nextRow = true;
                using (StreamReader csvReader = new StreamReader(data))
                {
                    // The extra line != null test keeps the loop going when the reader is
                    // exhausted but a read-ahead line is still waiting. For an empty stream the
                    // starting empty line lets the loop run once; ReadLine returns null, nothing
                    // is processed and the feedback reads 0 rows loaded of 0.
                    while (csvReader.Peek() >= 0 || line != null)
                    {
                        if (nextRow)
                            line = csvReader.ReadLine();
                        // Reset before the try, so after a failure the next pass reads a new line.
                        nextRow = true;
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {
                                    // Ten fields are used per line, four for the polynomial and
                                    // six for the item. A line with only the four polynomial
                                    // fields saves the polynomial and then fails at the product
                                    // code, so the row is reported while the polynomial stays
                                    // saved.
                                    string[] cols = line.Split(',');
                                    if (!string.IsNullOrEmpty(cols[0]))
                                    {
                                        string description = cols[0];
                                        string pNBase = cols[1];
                                        string kgIncrease = cols[2];
                                        string deletedPN = cols[3];
                                        int ipbase = SettingsHelper.CastAsInt(pNBase, 0); //added to remove error when base is put in as ""

                                        if (!string.IsNullOrEmpty(description))
                                        {
                                            // Description and parsed base are matched together, so
                                            // the same description with bases 0 and 100 gives two
                                            // polynomials.
                                            RMCPolynomial polynomial = dc.RMCPolynomials.FirstOrDefault(
                                                a => a.Deleted == false && a.Description == description && a.Base == ipbase);

                                            if (polynomial == null)
                                            {
                                                polynomial = new RMCPolynomial { Created = DateTime.Now, CreatedBy = user, Description = description, Base = ipbase };
                                                dc.RMCPolynomials.InsertOnSubmit(polynomial);
                                            }
                                            polynomial.LastModified = DateTime.Now;
                                            polynomial.LastModifiedBy = user;

                                            polynomial.Description = description;
                                            polynomial.Base = ipbase;
                                            polynomial.KgIncrease = SettingsHelper.CastAsInt(kgIncrease);
                                            // KgIncrease and Deleted come from the first line of
                                            // the group only; later lines of the group repeat
                                            // these columns, but they are not read.
                                            polynomial.Deleted = SettingsHelper.CastAsBool(deletedPN);

                                            dc.SubmitChanges();
                                            // The thread pauses for one second after each
                                            // polynomial save, so a file with 50 groups takes at
                                            // least 50 seconds.
                                            System.Threading.Thread.Sleep(1000);
                                            // The id is read after SubmitChanges, and every item
                                            // of this group is linked through PNID.
                                            PNID = polynomial.Id;
                                            i++;
                                        }
                                        else
                                        {
                                            feedback = feedback + string.Format("<br/>row failed: {0} ex: code column blank", index);
                                        }
                                        // PNItem
                                        while (description == cols[0] && line != null && pNBase == cols[1])
                                        {
                                            // This loop runs first for the polynomial's own line,
                                            // since description and base still equal cols[0] and
                                            // cols[1], and then for each following line whose
                                            // first two fields match as text. The match is on
                                            // text, not on the parsed base.
                                            DateTime dtLastMod = DateTime.Now;
                                            // When the product code gives no id, the line's item
                                            // is skipped without feedback, but the loop still
                                            // reads on to the next line.
                                            int? iProduct = ProductHelper.GetProductIdFromCode(cols[4], dc);
                                            if (iProduct != null)
                                            {
                                                string k1 = cols[5];
                                                string k2 = cols[6];
                                                string k3 = cols[7];
                                                string k4 = cols[8];
                                                string deletedItem = cols[9];

                                                if (!string.IsNullOrEmpty(PNID.ToString()))
                                                {
                                                    // Items are matched on polynomial and product among
                                                    // non-deleted items, so a product listed twice in a
                                                    // group updates one item and the later K values win.
                                                    RMCPolynomialItem polynomialItem = dc.RMCPolynomialItems.FirstOrDefault(
                                                        a => a.Deleted == false
                                                        && a.RMCPolynomialId == PNID
                                                        && a.ProductId == iProduct);


                                                    if (polynomialItem == null)
                                                    {
                                                        polynomialItem = new RMCPolynomialItem { Created = DateTime.Now, CreatedBy = user, RMCPolynomialId = PNID };
                                                        dc.RMCPolynomialItems.InsertOnSubmit(polynomialItem);
                                                    }
                                                    polynomialItem.RMCPolynomialId = PNID;
                                                    polynomialItem.LastModified = DateTime.Now;
                                                    polynomialItem.LastModifiedBy = user;

                                                    // Each K value is parsed as a decimal with 0m as the
                                                    // fallback argument.
                                                    polynomialItem.K1 = SettingsHelper.CastAsDecimal(k1, 0m);
                                                    polynomialItem.K2 = SettingsHelper.CastAsDecimal(k2, 0m);
                                                    polynomialItem.K3 = SettingsHelper.CastAsDecimal(k3, 0m);
                                                    polynomialItem.K4 = SettingsHelper.CastAsDecimal(k4, 0m);
                                                    polynomialItem.ProductId = iProduct;
                                                    polynomialItem.Deleted = SettingsHelper.CastAsBool(deletedItem);

                                                    dc.SubmitChanges();

                                                    // i counts items as well as polynomials, while index
                                                    // advances once per group. Example: a heading, two
                                                    // lines for P1 base 100 with products A and B, and
                                                    // one line for P2 give i 5 and index 3, so the
                                                    // feedback reads 5 rows loaded of 2.
                                                    i++;
                                                }
                                            }
                                            // Reading ahead happens here. At the end of the stream
                                            // line becomes null, which ends this loop and, once
                                            // the pass finishes, the outer loop too.
                                            line = csvReader.ReadLine();
                                            if (line != null)
                                                cols = line.Split(',');
                                        }
                                        // Tells the outer loop that the line now held in line
                                        // belongs to the next group and must not be replaced by a
                                        // fresh read.
                                        nextRow = false;
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // The reported row is the group's position, not its line in the file,
                            // because index counts groups.
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }

                        index++;
                    }
                }

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }

        /// <summary>
        /// Updates or adds polynomial items by numeric id from id, product id, K1 to K4 and deleted
        /// columns. Unlike the item part of the polynomial import, it takes the product id as a
        /// number rather than a product code.
        /// </summary>
        public static ReturnInfo ImportPolynomialItem(Stream data, string user, ZalroniaDataContext dc)
        {
            int index = 0;
            int i = 0;
            try
            {
                string line = "";
                string feedback = "";
                bool isHeading = true;
                using (StreamReader csvReader = new StreamReader(data))
                {
                    while (csvReader.Peek() >= 0)
                    {
                        line = csvReader.ReadLine();
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {
                                    string[] cols = line.Split(',');
                                    if (!string.IsNullOrEmpty(cols[0]))
                                    {
                                        string id = cols[0];
                                        string productId = cols[1];
                                        string k1 = cols[2];
                                        string k2 = cols[3];
                                        string k3 = cols[4];
                                        string k4 = cols[5];
                                        string deleted = cols[6];

                                        if (!string.IsNullOrEmpty(id))
                                        {
                                            // Convert.ToInt16 accepts only -32768 to 32767, so an
                                            // id such as 40000, or text that is not a number,
                                            // makes the row fail and be reported.
                                            RMCPolynomialItem polynomialItem = dc.RMCPolynomialItems.FirstOrDefault(
                                                a => a.Deleted == false && a.Id == Convert.ToInt16(id));

                                            if (polynomialItem == null)
                                            {
                                                // A new item is given the id from the file rather
                                                // than one assigned when it is saved.
                                                polynomialItem = new RMCPolynomialItem { Created = DateTime.Now, CreatedBy = user, Id = Convert.ToInt16(id) };
                                                dc.RMCPolynomialItems.InsertOnSubmit(polynomialItem);
                                            }
                                            polynomialItem.LastModified = DateTime.Now;
                                            polynomialItem.LastModifiedBy = user;

                                            polynomialItem.Id = Convert.ToInt16(id);
                                            polynomialItem.K1 = SettingsHelper.CastAsDecimal(k1, 0m);
                                            polynomialItem.K2 = SettingsHelper.CastAsDecimal(k2, 0m);
                                            polynomialItem.K3 = SettingsHelper.CastAsDecimal(k3, 0m);
                                            polynomialItem.K4 = SettingsHelper.CastAsDecimal(k4, 0m);
                                            // The product id is parsed with 0 as the fallback
                                            // argument and stored directly, with no product
                                            // lookup.
                                            polynomialItem.ProductId = SettingsHelper.CastAsInt(productId, 0);
                                            polynomialItem.Deleted = SettingsHelper.CastAsBool(deleted);

                                            // Each item is saved on its own, so a duplicate id
                                            // later in the file updates the item saved by the
                                            // earlier line.
                                            dc.SubmitChanges();

                                            i++;
                                        }
                                        else
                                        {
                                            feedback = feedback + string.Format("<br/>row failed: {0} ex: code column blank", index);
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }

                        index++;
                    }
                }

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }

        #endregion

        #region Batch Plant

        /// <summary>
        /// Updates or adds batch plants by numeric id from twelve columns: id, code, name, outlet
        /// code, connect type, four external references, notes, and the last sent and received
        /// times.
        /// </summary>
        public static ReturnInfo ImportConcreteBatchPlant(Stream data, string user, ZalroniaDataContext dc)
        {
            int index = 0;
            int i = 0;
            try
            {
                string line = "";
                string feedback = "";
                bool isHeading = true;
                using (StreamReader csvReader = new StreamReader(data))
                {
                    while (csvReader.Peek() >= 0)
                    {
                        line = csvReader.ReadLine();
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {
                                    string[] cols = line.Split(',');
                                    // All twelve fields are read before any lookup, so a shorter
                                    // line fails as a whole before any record is touched.
                                    if (!string.IsNullOrEmpty(cols[0]))
                                    {
                                        string id = cols[0];
                                        string code = cols[1];
                                        string name = cols[2];
                                        string outletCode = cols[3];
                                        string connectType = cols[4];
                                        string extReference1 = cols[5];
                                        string extReference2 = cols[6];
                                        string extReference3 = cols[7];
                                        string extReference4 = cols[8];
                                        string notes = cols[9];
                                        string lastSentOut = cols[10];
                                        string lastRecievedIn = cols[11];

                                        if (!string.IsNullOrEmpty(id))
                                        {
                                            // The id goes through Convert.ToInt16 here and in the
                                            // assignments below, so it must lie between -32768 and
                                            // 32767.
                                            BatchPlant batchPlant = dc.BatchPlants.FirstOrDefault(
                                                a => a.Deleted == false && a.Id == Convert.ToInt16(id));

                                            if (batchPlant == null)
                                            {
                                                batchPlant = new BatchPlant { Created = DateTime.Now, CreatedBy = user, Id = Convert.ToInt16(id) };
                                                dc.BatchPlants.InsertOnSubmit(batchPlant);
                                            }
                                            batchPlant.LastModified = DateTime.Now;
                                            batchPlant.LastModifiedBy = user;

                                            batchPlant.Id = Convert.ToInt16(id);
                                            batchPlant.Code = code;
                                            batchPlant.Name = name;
                                            // The outlet code is resolved with
                                            // GetOutletIdFromCode, which takes no user argument,
                                            // unlike the outlet call in the strength chart import.
                                            batchPlant.OutletId = OutletHelper.GetOutletIdFromCode(outletCode, dc);
                                            // ConnectType is stored as the integer from CastAsInt,
                                            // with no fallback argument.
                                            batchPlant.ConnectType = SettingsHelper.CastAsInt(connectType);
                                            batchPlant.ExtReference1 = extReference1;
                                            batchPlant.ExtReference2 = extReference2;
                                            batchPlant.ExtReference3 = extReference3;
                                            batchPlant.ExtReference4 = extReference4;
                                            batchPlant.Notes = notes;
                                            // Both timestamps are parsed from text with
                                            // SettingsHelper.CastAsDateTime.
                                            batchPlant.LastSentOut = SettingsHelper.CastAsDateTime(lastSentOut);
                                            batchPlant.LastReceivedIn = SettingsHelper.CastAsDateTime(lastRecievedIn);

                                            dc.SubmitChanges();

                                            i++;
                                        }
                                        else
                                        {
                                            feedback = feedback + string.Format("<br/>row failed: {0} ex: code column blank", index);
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }

                        index++;
                    }
                }

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }

        #endregion

        #region Water Cement Ratio

        /// <summary>
        /// Inserts one water-cement ratio per data line from nine columns. Nothing is looked up
        /// first, so re-importing a file adds duplicates.
        /// </summary>
        public static ReturnInfo ImportConcreteWaterCementRatio(Stream data, string user, ZalroniaDataContext dc)
        {
            int index = 0;
            int i = 0;
            try
            {
                string line = "";
                string feedback = "";
                bool isHeading = true;
                using (StreamReader csvReader = new StreamReader(data))
                {
                    while (csvReader.Peek() >= 0)
                    {
                        line = csvReader.ReadLine();
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {

                                    string[] cols = line.Split(',');
                                    // Here the gate is the ratio in the eighth field, cols[7], not
                                    // the first field. A line with a blank ratio is reported as
                                    // failed, and a line with fewer than eight fields, a blank
                                    // line included, throws and is reported too.
                                    if (!string.IsNullOrEmpty(cols[7]))
                                    {
                                        string aggregateCode = cols[0];
                                        string aggregateTypeCode = cols[1];
                                        string minimumCemContent = cols[2];
                                        string slumpCode = cols[3];
                                        string outletCode = cols[4];
                                        string cementTypeCode = cols[5];
                                        string mixTypeCode = cols[6];
                                        // Convert.ToDecimal uses the current culture, so 0.45
                                        // parses as 0.45 under a culture whose decimal separator
                                        // is a point; text that does not parse throws
                                        // FormatException and fails the row.
                                        decimal waterCementRatio = Convert.ToDecimal(cols[7]);
                                        string deleted = cols[8];

                                        // The record is queued for insert before the helper
                                        // lookups below run.
                                        RMCWaterCementRatio waterCementRatioR = new RMCWaterCementRatio { Created = DateTime.Now, CreatedBy = user };
                                        dc.RMCWaterCementRatios.InsertOnSubmit(waterCementRatioR);

                                        waterCementRatioR.LastModified = DateTime.Now;
                                        waterCementRatioR.LastModifiedBy = user;

                                        // Every code goes through a helper that takes only the
                                        // code and the data context, not the user.
                                        waterCementRatioR.AggregateSizeId = RMCAggregateSizeHelper.GetAggregateSizeIdFromCode(aggregateCode, dc);
                                        waterCementRatioR.AggregateTypeId = RMCAggregateTypeHelper.GetAggregateTypeIdFromCode(aggregateTypeCode, dc);
                                        waterCementRatioR.MinimumCemContent = SettingsHelper.CastAsInt(minimumCemContent);
                                        // Unlike the strength chart import, the slump is resolved
                                        // from its code text rather than from a parsed number.
                                        waterCementRatioR.SlumpId = RMCSlumpHelper.GetSlumpIdFromCode(slumpCode, dc);
                                        waterCementRatioR.OutletId = OutletHelper.GetOutletIdFromCode(outletCode, dc);
                                        waterCementRatioR.CementTypeId = RMCCementTypeHelper.GetCementTypeIdFromCode(cementTypeCode, dc);
                                        waterCementRatioR.MixTypeId = RMCMixTypeHelper.GetMixTypeIdFromCode(mixTypeCode, dc);
                                        waterCementRatioR.WaterCementRatio = waterCementRatio;
                                        waterCementRatioR.Deleted = SettingsHelper.CastAsBool(deleted);

                                        // Each ratio is saved as it is read, so ratios saved
                                        // before a later failure stay in the database.
                                        dc.SubmitChanges();

                                        i++;
                                    }
                                    else
                                    {
                                        feedback = feedback + string.Format("<br/>row failed: {0} ex: code column blank", index);
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }

                        index++;
                    }
                }

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }

        #endregion

        /// <summary>
        /// Imports batch books from 25 columns and, for each one, keeps a Product with an attached
        /// RMCProduct in step with it. A row saves the batch book, then finds the product whose
        /// RMCProduct carries the same batch book reference or creates one, and finally copies the
        /// batch book's resolved ids and the remaining columns onto the RMCProduct. Several saves
        /// happen per row, so a failure late in a row leaves the earlier saves in place while the
        /// row is reported as failed.
        /// </summary>
        public static ReturnInfo ImportBatchBook(Stream data, string user, ZalroniaDataContext dc)
        {
            int index = 0;
            int i = 0;
            try
            {
                string line = "";
                string feedback = "";
                bool isHeading = true;
                using (StreamReader csvReader = new StreamReader(data))
                {
                    while (csvReader.Peek() >= 0)
                    {
                        line = csvReader.ReadLine();
                        try
                        {
                            if (line != null)
                            {
                                if (isHeading)
                                    isHeading = false;
                                else
                                {
                                    string[] cols = line.Split(',');
                                    // Rows are gated on the batch book reference in the first
                                    // field, and here a blank reference, a blank line included, is
                                    // reported as failed rather than skipped.
                                    if (!string.IsNullOrEmpty(cols[0]))
                                    {
                                        string batchBookRef = cols[0];
                                        string familyCode = cols[1];
                                        string description = cols[2];
                                        string outletCode = cols[3];
                                        string mixTypeCode = cols[4];
                                        string aggregateSizeCode = cols[5];
                                        string aggregateTypeCode = cols[6];
                                        string cementTypeCode = cols[7];
                                        string slumpCode = cols[8];
                                        string newtonRef = cols[9];
                                        string systemId = cols[10];
                                        string productCost = cols[11];
                                        string polynomialId = cols[12];
                                        string polyDescription = cols[13];
                                        string fixedMix = cols[14];
                                        string concreteGradeCode = cols[15];
                                        string classCode = cols[16];
                                        string minimumCem = cols[17];
                                        string wCRatio = cols[18];
                                        string pumpMix = cols[19];
                                        string chloride = cols[20];
                                        // dc1 holds the DC column's text; the name keeps it apart
                                        // from the data context dc.
                                        string dc1 = cols[21];
                                        string density = cols[22];
                                        string fullDescription = cols[23];
                                        string conformDescription = cols[24];

                                        // The reference is the key among non-deleted batch books,
                                        // so a later row with the same reference updates the batch
                                        // book saved by an earlier one.
                                        RMCBatchBook batchBook = dc.RMCBatchBooks.FirstOrDefault(
                                            a => a.BatchBookReference == batchBookRef && a.Deleted == false);

                                        if (batchBook == null)
                                        {
                                            batchBook = new RMCBatchBook { Created = DateTime.Now, CreatedBy = user, BatchBookReference = batchBookRef };
                                            dc.RMCBatchBooks.InsertOnSubmit(batchBook);
                                        }
                                        batchBook.LastModified = DateTime.Now;
                                        batchBook.LastModifiedBy = user;

                                        batchBook.FamilyCode = familyCode;
                                        batchBook.Description = description;
                                        batchBook.OutletId = OutletHelper.GetOutletIdFromCode(outletCode, dc);
                                        batchBook.MixTypeId = RMCMixTypeHelper.GetMixTypeIdFromCode(mixTypeCode, dc);
                                        batchBook.AggregateSizeId = RMCAggregateSizeHelper.GetAggregateSizeIdFromCode(aggregateSizeCode, dc);
                                        batchBook.AggregateTypeId = RMCAggregateTypeHelper.GetAggregateTypeIdFromCode(aggregateTypeCode, dc);
                                        batchBook.CementTypeId = RMCCementTypeHelper.GetCementTypeIdFromCode(cementTypeCode, dc);
                                        batchBook.SlumpId = RMCSlumpHelper.GetSlumpIdFromCode(slumpCode, dc);
                                        // The newton strength link is cleared on every import, and
                                        // no column of the file sets it.
                                        batchBook.NewtonStrengthId = null;
                                        batchBook.SystemId = systemId;
                                        // A blank cost cell leaves LatestProductionCost as it was,
                                        // so an existing cost survives an import without one.
                                        if (!string.IsNullOrEmpty(productCost))
                                        {
                                            batchBook.LatestProductionCost = SettingsHelper.CastAsDecimal(productCost, 0m);
                                        }
                                        // polynominalId stays null for a blank column; text that
                                        // is not a number makes Convert.ToInt32 throw and the row
                                        // fail.
                                        int? polynominalId = null;
                                        if (!string.IsNullOrEmpty(polynomialId))
                                        {
                                            polynominalId = Convert.ToInt32(polynomialId);
                                        }
                                        // With an id the polynomial is found by Id, otherwise by
                                        // description, and this lookup does not filter on Deleted.
                                        // If nothing matches, PolynomialId keeps its previous
                                        // value.
                                        RMCPolynomial polynomial = dc.RMCPolynomials.FirstOrDefault(a => ((polynominalId != null) ? a.Id == polynominalId : a.Description == polyDescription));
                                        if (polynomial != null)
                                        {
                                            batchBook.PolynomialId = polynomial.Id;
                                        }
                                        // The batch book is saved before the product work, so it
                                        // stays saved even if a later step in the row throws.
                                        dc.SubmitChanges();

                                        // create product

                                        Product product = dc.Products.FirstOrDefault(a => a.RMCProduct != null && a.RMCProduct.BatchBookRef == batchBookRef && !a.Deleted);
                                        // Products are found through their RMCProduct's batch book
                                        // reference, so re-importing a reference updates the same
                                        // product rather than adding one. A new product takes the
                                        // description, or the reference when the description is
                                        // blank, and is saved at once so that its Id exists for
                                        // the code below.
                                        if (product == null)
                                        {
                                            product = new Product { Created = DateTime.Now, CreatedBy = user, Description = string.IsNullOrEmpty(description) ? batchBookRef : description };
                                            dc.Products.InsertOnSubmit(product);
                                            dc.SubmitChanges();
                                        }
                                        product.LastModified = DateTime.Now;
                                        product.LastModifiedUser = user;

                                        // The code is rebuilt from the id on every import; for
                                        // example, a product with Id 1234 gets RMC-1234.
                                        product.Code = string.Format("RMC-{0}", product.Id.ToString());
                                        // The activity code C is looked up by code again for each
                                        // row.
                                        product.ActivityCodeId = ActivityCodeHelper.GetActivityCodeIdFromCode("C", dc);

                                        // The unit code CM is passed as both arguments; if the
                                        // helper returns null, UnitOfSaleId keeps its current
                                        // value.
                                        var unit = UnitOfSaleHelper.GetOrCreateUnitFromCode("CM", "CM", user, dc);
                                        if (unit != null)
                                        {
                                            product.UnitOfSaleId = unit.Id;
                                        }

                                        // The default outlet is resolved again from the same
                                        // outlet code that set the batch book's OutletId.
                                        product.DefaultOutletId = OutletHelper.GetOutletIdFromCode(outletCode, dc);

                                        // create RMC product
                                        if (product.RMCProduct == null)
                                            product.RMCProduct = new RMCProduct { Created = DateTime.Now, CreatedBy = user, BatchBookRef = batchBookRef };
                                        // A new RMCProduct is attached only when the product has
                                        // none, and is saved before its fields are filled.
                                        dc.SubmitChanges();

                                        // The RMCProduct takes the batch book's stored ids instead
                                        // of resolving the codes a second time, so both records
                                        // share the same aggregate, cement, slump and mix links.
                                        product.RMCProduct.AggregateTypeId = batchBook.AggregateTypeId;
                                        product.RMCProduct.AggregateSizeId = batchBook.AggregateSizeId;
                                        product.RMCProduct.CementTypeId = batchBook.CementTypeId;
                                        product.RMCProduct.SlumpId = batchBook.SlumpId;
                                        product.RMCProduct.MixTypeId = batchBook.MixTypeId;
                                        product.RMCProduct.FixedMix = SettingsHelper.CastAsBool(fixedMix);
                                        // Grade and class are looked up only here; the batch book
                                        // does not store them.
                                        product.RMCProduct.ConrceteGradeId = RMCConcreteGradeHelper.GetConcreteGradeIdFromCode(concreteGradeCode, dc);
                                        product.RMCProduct.ClassId = RMCClassHelper.GetClassIdFromCode(classCode, dc);
                                        product.RMCProduct.MinimumCemContent = SettingsHelper.CastAsInt(minimumCem);
                                        product.RMCProduct.WaterCemRatio = SettingsHelper.CastAsDecimal(wCRatio);
                                        product.RMCProduct.PumpMix = SettingsHelper.CastAsBool(pumpMix);
                                        // Chloride, DC and Density are parsed as integers with
                                        // CastAsInt and no fallback argument.
                                        product.RMCProduct.Chloride = SettingsHelper.CastAsInt(chloride);
                                        product.RMCProduct.DC = SettingsHelper.CastAsInt(dc1);
                                        product.RMCProduct.Density = SettingsHelper.CastAsInt(density);
                                        product.RMCProduct.FullDescription = fullDescription;
                                        product.RMCProduct.ConformDescription = conformDescription;
                                        // This final save stores the RMCProduct fields, and i then
                                        // counts the row once despite the several saves.
                                        dc.SubmitChanges();
                                        
                                        i++;
                                    }
                                    else
                                    {
                                        feedback = feedback + string.Format("<br/>row failed: {0} ex: BATCHBOOK REF column blank", index);
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // A row that fails after its first save is still reported here,
                            // although its batch book, and possibly its product, are already
                            // stored.
                            feedback = feedback + string.Format("<br/>row failed: {0} ex: {1}", index, ex.Message);
                        }

                        index++;
                    }
                }

                // The loaded count covers batch book rows, not the products or RMCProducts created
                // alongside them.
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", i, index - 1, feedback)
                };
            }
            catch (Exception ex)
            {
                // Errors outside the row try, such as a failed read, end the import here, and the
                // batch books and products saved by earlier rows remain.
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", index, ex.Message)
                };
            }
        }
    }
}
