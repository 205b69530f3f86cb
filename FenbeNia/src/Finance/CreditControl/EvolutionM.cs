/*
 * Imports customer accounts from an external SQL Server view and turns single invoices or credit
 * notes into CSV rows, then writes those rows to files. GetAccounts reads each row of the view,
 * normalises its flags and passes the values to AccountHelper.CreateAcccountBase. Each
 * BuildInvoiceData call handles one invoice. It writes rows into the PostingBase static buffers:
 * CsvCreator for invoices and CsvCreator1 for credit notes. It also sets the matching has-data
 * flag and updates the shared SIRecords counter and invoiceIds list. WriteInvoiceData then writes
 * only the flagged buffers, and IsClearToPostFiles checks for the same static file names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Zalronia.DataBase;
using FenbeNia.Finance.Posting;
using System.Data.Linq.SqlClient;
using System.Linq.Expressions;
using System.Data.Linq;

namespace FenbeNia.Finance.CreditControl
{
	/// <summary>
	/// All state used here lives in PostingBase statics and this class's static file names, so
	/// results carry over between calls until something outside resets them.
	/// </summary>
	public class EvolutionM : PostingBase
	{
		/// <summary>
		/// Does nothing when LocalPath1 is null or empty. That setting is used as the SQL
		/// connection string here, not as a file path.
		/// </summary>
		public static void GetAccounts(FinanceSetting fSetting, ZalroniaDataContext dc)
		{
			# region getAccounts

			if (fSetting.LocalPath1 != null && fSetting.LocalPath1 != "")
			{
				string connstr = fSetting.LocalPath1;

				LogHelper.LogEventTo4Net("EvolutionM GetAccounts() Started");

				// Loaded once, before the query runs, and shared by every account created from the
				// view.
				SettingsHelper.DefaultNewAccountSettings dSettings = SettingsHelper.LoadDefaultNewAccountSettings(dc);

				SqlConnection myConnection = new SqlConnection(connstr);
				// SQLText and the three value strings below are declared outside the try so the
				// catch block can log the query and the values of the last row read.
				string SQLText = "";

				string Credit = "";
				string OnHold = "";
				string TotalBalance = "";
				try
				{
					myConnection.Open();
					SQLText = "select Code,Active,CustomerName,AddressLine1,AddressLine2,AddressLine3,AddressTown,AddressPostCode,Contact,AddressTelephone,AddressEmailAddress,InvoiceEmailAddress,InvoiceDispatchMethod,AddressFax,Credit,OnHold,TotalBalance from dbo.CustomerAccountView12 ";
					// The filter from settings is appended as raw SQL text after "where". When it
					// is empty, the whole view is read.
					if (!String.IsNullOrEmpty(fSetting.SQLWhere))
					{
						SQLText += "where " + fSetting.SQLWhere;
					}

					using (SqlCommand command = new SqlCommand(SQLText, myConnection))
					{
						// CloseConnection ties the connection to the reader; the finally block
						// disposes the connection whether or not the loop completes.
						SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);

						int count = 0;
						while (reader.Read())
						{
							string Code = reader["Code"].ToString();
							LogHelper.LogEventTo4Net(count + " - " + Code);
							// Rows with an empty Code are skipped entirely, so no account is
							// created for them.
							if (!string.IsNullOrEmpty(Code))
							{
								string Active = reader["Active"].ToString();
								// Only the exact value "y" counts as active; any other value,
								// including an empty one from a null column, gives "Not Active".
								string SuspensionReason = Active == "y" ? "Active" : "Not Active";
								string EInvoice = "0";
								string CustomerName = reader["CustomerName"].ToString();
								string AddressLine1 = reader["AddressLine1"].ToString();
								string AddressLine2 = reader["AddressLine2"].ToString();
								string AddressLine3 = reader["AddressLine3"].ToString();
								string AddressTown = reader["AddressTown"].ToString();
								string AddressPostCode = reader["AddressPostCode"].ToString();
								string Contact = reader["Contact"].ToString();
								string AddressTelephone = reader["AddressTelephone"].ToString();
								string AddressEmailAddress = reader["AddressEmailAddress"].ToString();
								string InvoiceEmailAddress = reader["InvoiceEmailAddress"].ToString();
								// A non-empty invoice email replaces the general address email as
								// the one stored on the account.
								if (!string.IsNullOrEmpty(InvoiceEmailAddress))
								{
									AddressEmailAddress = InvoiceEmailAddress;
								}
								string InvoiceDispatchMethod = reader["InvoiceDispatchMethod"].ToString();
								// Only a dispatch method of exactly "e" marks the account for
								// e-invoicing; every other value leaves EInvoice at "0".
								if (!string.IsNullOrEmpty(InvoiceDispatchMethod) && InvoiceDispatchMethod == "e")
								{
									EInvoice = "1";
								}
								string AddressFax = reader["AddressFax"].ToString();
								Credit = reader["Credit"].ToString();
								OnHold = reader["OnHold"].ToString();
								// Normalises the hold flag from either a bit column
								// ("True"/"False") or a character column ("y"/"n") to "1"/"0". Any
								// other value, such as "" from a null, is passed on unchanged.
								if (OnHold == "False" || OnHold == "n")
								{
									OnHold = "0";
								}
								else if (OnHold == "True" || OnHold == "y")
								{
									OnHold = "1";
								}
								TotalBalance = reader["TotalBalance"].ToString();

								// The setting is read for every row and defaults to true. When it
								// is false, the external credit limit is blanked before the
								// account is created.
								if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cccreditlimitexternal", dc), true))
								{
									Credit = "";
								}

								AccountHelper.CreateAcccountBase(dSettings, Code, CustomerName, AddressPostCode, Contact, AddressEmailAddress, AddressTelephone, "", AddressLine1, AddressLine2, AddressLine3, AddressTown, "", EInvoice, TotalBalance, SuspensionReason,
								 Credit, OnHold, "", "EvolutionM", null, fSetting, dc);
							}
                        }

					}

				}
				catch (Exception ex)
				{
					// Any exception ends the import for all remaining rows, but accounts already
					// created stay as they are; the log includes the query and the last row's
					// credit, hold and balance values.
					LogHelper.LogEventTo4Net("EvolutionM GetAccounts() failed message: " + ex.Message + ex.StackTrace + ex.Source + SQLText + "(" + Credit + "," + OnHold + "," + TotalBalance);
				}
				finally
				{
					myConnection.Dispose();
				}
				LogHelper.LogEventTo4Net("EvolutionM GetAccounts() Ended");

			}
			# endregion
		}

		/// <summary>
		/// Default output names. Because they are static, an override applied in WriteInvoiceData
		/// persists for later calls, including IsClearToPostFiles.
		/// </summary>
		static string InvoiceFilename = "Invoices.csv";
		static string CreditNotesFilename = "CreditNotes.csv";

		/// <summary>
		/// A VAT amount as the export writes it: two decimal places, a point as separator.
		/// </summary>
		static string FormatVat(decimal vat)
		{
			return vat.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Appends one invoice's header row and its line rows, plus a balancing total row for
		/// internal customers. When the id matches no invoice, nothing is written and no shared
		/// counter changes.
		/// </summary>
		public static void BuildInvoiceData(int? runId, long invoiceId, FinanceSetting fSetting, ZalroniaDataContext dc)
		{
			// Used only on the internal-customer total row, to negate the per-VAT-code sums so
			// they offset the header.
			int TotalMultiplier = -1;

			// vatdecplaces (default 3) is the digit count used when rounding VAT, nett and header
			// totals. invdecplaces (default 0) mainly switches that rounding on or off; it only
			// supplies the digit count on the internal total row.
			int vatdecplaces = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("invoicevatdecimalplaces", dc), 3);
			int invdecplaces = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("evomdecimalplaces", dc), 0);
			// AccountCode prefers AccountNoAlternative, then AccountNoLedger, then AccountNo, and
			// is empty without an account. RunType defaults to "D", and IECustomer is "I" for
			// internal accounts and "E" otherwise.
			InvoicePostOut item = dc.Invoices.Where(inv => inv.Id == invoiceId)
									  .Select(inv => new InvoicePostOut()
									  {
										  Id = inv.Id,
										  DocumentId = inv.DocumentId,
										  AccountId = inv.AccountId,
										  AccountCode = inv.AccountId != null ? inv.Account.AccountNoAlternative != null && inv.Account.AccountNoAlternative != "" ? inv.Account.AccountNoAlternative : inv.Account.AccountNoLedger != null && inv.Account.AccountNoLedger != "" ? inv.Account.AccountNoLedger : inv.Account.AccountNo : "",
										  Nett = inv.TotalNett,
										  VatCode = "T0",
										  VatRate = inv.VatRate,
										  Vat = inv.TotalVat,
										  InvoiceDate = inv.InvoiceDate,
										  RunType = inv.RunType != null ? inv.RunType : "D",
										  IECustomer = inv.Account.Internal == true ? "I" : "E",
										  TotalGross = inv.TotalGross,

										  CompanyCode = inv.InvoiceRunTracker.Company != null ? inv.InvoiceRunTracker.Company.CompanyCode : ""
									  }).FirstOrDefault();
			if (item != null) //if an invoice does not exist cancel the output of the file creation
			{
				if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablelinkedaccounts", dc), false))
				{
					item.AccountCode = AccountHelper.GetLinkedAccountNo(item.AccountCode, item.AccountId, fSetting.CompanyId, dc);
				}
				// SIRecords counts invoices already appended, so the column-label row goes into
				// both buffers only before the first one. Each label joins the header meaning and
				// the line meaning with a slash.
				if (PostingBase.SIRecords == 0)
				{
					CsvCreator.AppendRecord("TH/TL", "Type / ProductCode", "DocumentId", "Account / TotalNett", "Empty / VAT", "InvoiceDate / VATCode", "Reference1 / NominalSalesCode", "Source / CostCenterSalesCode", "TotalVat / DepartmentSalesCode", "Vat Standard / NominalCostCode", "Vat Exempt / CostCenterCostCode", "Vat Else", "TotalInclVat");
					CsvCreator1.AppendRecord("TH/TL", "Type / ProductCode", "DocumentId", "Account / TotalNett", "Empty / VAT", "InvoiceDate / VATCode", "Reference1 / NominalSalesCode", "Source / CostCenterSalesCode", "TotalVat / DepartmentSalesCode", "Vat Standard / NominalCostCode", "Vat Exempt / CostCenterCostCode", "Vat Else", "TotalInclVat");
				}

				string DocType = "TH";
				bool creditnote = false;
				int CreditMultiplier = 1;
				// A "C" run is a credit note: it uses the THC type, goes to CsvCreator1 and has
				// every amount negated. For example, a stored VAT of 20.00 is written as -20.00.
				if (item.RunType == "C")
				{
					creditnote = true;
					DocType = "THC";
					CreditMultiplier = -1;
				}
				InvoicePostOut invoice = item;

				// A null total VAT counts as zero.
				decimal VATTotal = ((invoice.Vat == null ? 0 : (decimal)invoice.Vat) * CreditMultiplier);

				string TotalVATString = FormatVat(VATTotal);
				string invdate = invoice.InvoiceDate.HasValue ? invoice.InvoiceDate.Value.ToShortDateString() : "";
				string vat1total = "0";
				string vat0total = "0";
				string vat2total = "0";
				// When no line matches, the database sum is null and the column stays "0". Code
				// "1" VAT fills vat1total, code "2" fills vat0total and the other codes fill
				// vat2total, and the header writes them in that order.
				decimal? vat1 = dc.InvoiceItems.Where(r => r.InvoiceId == invoice.Id && r.Deleted == false && r.TotalPrice != 0 && r.VatCode == "1").Sum(r => r.Vat * CreditMultiplier);
				if (vat1.HasValue)
				{
					vat1total = FormatVat(vat1.Value);
				}
				decimal? vat2 = dc.InvoiceItems.Where(r => r.InvoiceId == invoice.Id && r.Deleted == false && (r.TotalPrice != 0 && r.VatCode == "2")).Sum(r => r.Vat * CreditMultiplier);
				if (vat2.HasValue)
				{
					vat0total = FormatVat(vat2.Value);
				}
				decimal? vat0 = dc.InvoiceItems.Where(r => r.InvoiceId == invoice.Id && r.Deleted == false && (r.TotalPrice != 0 && r.VatCode != "2") && r.VatCode != "1").Sum(r => r.Vat * CreditMultiplier);
				if (vat0.HasValue)
				{
					vat2total = FormatVat(vat0.Value);
				}
				// Only non-deleted lines with a non-zero price are exported. InvoiceId is set to
				// the invoice's DocumentId, so line rows carry the document number rather than the
				// database id. Tax takes TaxLiable for tax-inclusive transactions and Tax
				// otherwise.
				List<InvoiceItem> invitems = dc.InvoiceItems.Where(r => r.InvoiceId == invoice.Id && r.Deleted == false && r.TotalPrice.Value != 0)
				.Select(r => new InvoiceItem
				{
					InvoiceId = invoice.DocumentId.Value,
					ItemId = r.Id,
					InvoiceDate = invoice.InvoiceDate,
					Nett = (r.TotalPrice == null ? 0 : r.TotalPrice) * CreditMultiplier,
					Vat = (r.Vat == null ? 0 : r.Vat) * CreditMultiplier,
					VatCode = r.VatCode,
					ProductId = r.ProductId,
					ProductCode = r.ProductCode,
					OutletId = r.OutletId,
					AccountId = invoice.AccountId,
					VehicleId = r.TransactionItem == null ? null : r.TransactionItem.Transaction.VehicleId,
					CashSale = r.TransactionItem != null ? (r.TransactionItem.Transaction.CashSale != null ? r.TransactionItem.Transaction.CashSale.Value : false) : false,
					HaulagePriceTotal = (r.HaulPriceTotal ?? 0) * CreditMultiplier,
					Tax = ((r.TransactionItem.TaxInclusive ?? false) ? (r.TransactionItem.TaxLiable ?? 0) : (r.TransactionItem.Tax ?? 0)) * CreditMultiplier
				}).ToList();

				if (!creditnote)
				{
					// The last column is the rounded sum of each line's nett plus VAT. For
					// example, lines of 100.00+20.00 and 50.00+10.00 give 180.00. Setting the flag
					// makes WriteInvoiceData write this buffer.
					CsvCreator.AppendRecord(invoice.IECustomer + "TH", DocType, invoice.DocumentId, invoice.AccountCode, "", invdate, "", "ZALRONIA", TotalVATString, vat1total, vat0total, vat2total, Math.Round(invitems.Sum(x => (x.Nett ?? 0) + (x.Vat ?? 0)), vatdecplaces, MidpointRounding.AwayFromZero));
					PostingBase.CsvCreatorHasData = true;
				}
				else
				{
					CsvCreator1.AppendRecord(invoice.IECustomer + "TH", DocType, invoice.DocumentId, invoice.AccountCode, "", invdate, "", "ZALRONIA", TotalVATString, vat1total, vat0total, vat2total, Math.Round(invitems.Sum(x => (x.Nett ?? 0) + (x.Vat ?? 0)), vatdecplaces, MidpointRounding.AwayFromZero));
					PostingBase.CsvCreatorHasData1 = true;
				}

				foreach (InvoiceItem invItem in invitems)
				{
					// Only the first code in each analysis list is used; empty lists leave the
					// matching fields unset.
					PostingBase.AnalysisAdvancedCodes analysisCodes = PostingHelper.GetInvoiceAnalysisCodes(invItem.ItemId, dc);


					if (analysisCodes.ProductSales.Codes.Count > 0)
					{
						invItem.NominalCode = analysisCodes.ProductSales.Codes[0].NominalCode;
						invItem.CostCentreCode = analysisCodes.ProductSales.Codes[0].CostCentreCode;
						invItem.DepartmentCode = analysisCodes.ProductSales.Codes[0].DepartmentCode;
						// For P and PC runs, product cost codes replace the sales codes whenever
						// any cost code exists.
						if ((invoice.RunType == "P" || invoice.RunType == "PC") && analysisCodes.ProductCosts.Codes.Count > 0)
						{
							invItem.NominalCode = analysisCodes.ProductCosts.Codes[0].NominalCode;
							invItem.CostCentreCode = analysisCodes.ProductCosts.Codes[0].CostCentreCode;
							invItem.DepartmentCode = analysisCodes.ProductCosts.Codes[0].DepartmentCode;
						}

					}

					if (analysisCodes.HaulageSales.Codes.Count > 0)
					{
						invItem.HaulageNominalCode = analysisCodes.HaulageSales.Codes[0].NominalCode;
						invItem.HaulageCostCentreCode = analysisCodes.HaulageSales.Codes[0].CostCentreCode;
						invItem.HaulageDepartmentCode = analysisCodes.HaulageSales.Codes[0].DepartmentCode;
						if (analysisCodes.HaulageCosts.Codes.Count > 0)
						{
							invItem.HaulageNominalCostCode = analysisCodes.HaulageCosts.Codes[0].NominalCode;
                            invItem.HaulageCostCentreCostCode = analysisCodes.HaulageCosts.Codes[0].CostCentreCode;
                            invItem.HaulageDepartmentCostCode = analysisCodes.HaulageCosts.Codes[0].DepartmentCode;

						}
					}
					if (analysisCodes.TaxSales.Codes.Count > 0)
					{
						invItem.TaxNominalCode = analysisCodes.TaxSales.Codes[0].NominalCode;
						invItem.TaxCostCentreCode = analysisCodes.TaxSales.Codes[0].CostCentreCode;
						invItem.TaxDepartmentCode = analysisCodes.TaxSales.Codes[0].DepartmentCode;
					}

					string invItemVatCode = invItem.VatCode;
					// With invdecplaces at 0, the nett is left unrounded; otherwise it is rounded
					// to vatdecplaces.
					decimal? invItemNett = invdecplaces == 0 ? invItem.Nett : Math.Round((invItem.Nett ?? 0), vatdecplaces, MidpointRounding.AwayFromZero);
					if (!creditnote)
					{
                        // A line with no haulage and no tax goes out as a single TL row carrying
                        // the VAT stored on the line.
                        if(invItem.HaulagePriceTotal == 0 && invItem.Tax == 0)
                        {
                            CsvCreator.AppendRecord(invoice.IECustomer + "TL", invItem.ProductCode, invItem.InvoiceId, invItemNett, Math.Round(invItem.Vat ?? 0, vatdecplaces, MidpointRounding.AwayFromZero), invItemVatCode, invItem.NominalCode, invItem.CostCentreCode, invItem.DepartmentCode, invItem.NominalCostCode, invItem.CostCentreCostCode, invItem.DepartmentCostCode);
                        }
                        else
                        {
                            decimal? VATRate = VATCodeHelper.GetVatRateFromCode(invItemVatCode, dc);

                            // The line is split into product, haulage and tax rows. Example: nett
                            // 120, haulage 15, tax 5 and a 20% rate give a product nett of 100 and
                            // a product VAT of 20.00. With a stored VAT of 23.00, the haulage row
                            // gets 3.00.
                            invItemNett = invItemNett - (invdecplaces == 0 ? (invItem.HaulagePriceTotal + invItem.Tax) : Math.Round(invItem.HaulagePriceTotal + invItem.Tax, vatdecplaces, MidpointRounding.AwayFromZero));

                            // The rate is a percentage looked up from the VAT code; an unknown
                            // code gives a null rate and therefore zero product VAT.
                            decimal productVAT = Math.Round(((invItemNett ?? 0) / 100) * (VATRate ?? 0), vatdecplaces, MidpointRounding.AwayFromZero);

                            CsvCreator.AppendRecord(invoice.IECustomer + "TL", invItem.ProductCode, invItem.InvoiceId, invItemNett, productVAT, invItemVatCode, invItem.NominalCode, invItem.CostCentreCode, invItem.DepartmentCode, invItem.NominalCostCode, invItem.CostCentreCostCode, invItem.DepartmentCostCode);
                            if (invItem.HaulagePriceTotal != 0)
                            {
                                // Haulage VAT is whatever remains of the stored line VAT, so the
                                // product and haulage rows together add up to the original VAT.
                                decimal haulageVAT = (invdecplaces == 0 ? ((invItem.Vat ?? 0) - productVAT) : Math.Round((invItem.Vat ?? 0) - productVAT, vatdecplaces, MidpointRounding.AwayFromZero));
                                string lineTypeCode = invoice.IECustomer + "H";
                                // This setting writes haulage as an ordinary TL row instead of an
                                // H row, keeping the haulage analysis codes.
                                if (fSetting.EvolutionM_OutputHaulageAsTLLine)
                                {
                                    lineTypeCode = invoice.IECustomer + "TL";
                                }
                                CsvCreator.AppendRecord(lineTypeCode, invItem.ProductCode, invItem.InvoiceId, invItem.HaulagePriceTotal, haulageVAT, invItemVatCode, invItem.HaulageNominalCode, invItem.HaulageCostCentreCode, invItem.HaulageDepartmentCode, invItem.HaulageNominalCostCode, invItem.HaulageCostCentreCostCode, invItem.HaulageDepartmentCostCode);
                            }
                            if (invItem.Tax != 0)
                            {
                                // The tax row always carries zero VAT and only the tax analysis
                                // codes.
                                CsvCreator.AppendRecord(invoice.IECustomer + "T", invItem.ProductCode, invItem.InvoiceId, invItem.Tax, 0, invItemVatCode, invItem.TaxNominalCode, invItem.TaxCostCentreCode, invItem.TaxDepartmentCode);
                            }
                        }
					}
					else
					{
						// This branch mirrors the invoice branch but writes to CsvCreator1. Its
						// plain-line VAT uses the default rounding, so 2.125 becomes 2.12 here
						// against 2.13 above, and its haulage VAT is not rounded.
						if (invItem.HaulagePriceTotal == 0 && invItem.Tax == 0)
						{
							CsvCreator1.AppendRecord(invoice.IECustomer + "TL", invItem.ProductCode, invItem.InvoiceId, invItemNett, Math.Round(invItem.Vat ?? 0, vatdecplaces), invItemVatCode, invItem.NominalCode, invItem.CostCentreCode, invItem.DepartmentCode, invItem.NominalCostCode, invItem.CostCentreCostCode, invItem.DepartmentCostCode);
						}
						else
						{
							decimal? VATRate = VATCodeHelper.GetVatRateFromCode(invItemVatCode, dc);

							invItemNett = invItemNett - (invdecplaces == 0 ? (invItem.HaulagePriceTotal + invItem.Tax) : Math.Round(invItem.HaulagePriceTotal + invItem.Tax, vatdecplaces, MidpointRounding.AwayFromZero));

							decimal productVAT = Math.Round(((invItemNett ?? 0) / 100) * (VATRate ?? 0), vatdecplaces, MidpointRounding.AwayFromZero);

							CsvCreator1.AppendRecord(invoice.IECustomer + "TL", invItem.ProductCode, invItem.InvoiceId, invItemNett, productVAT, invItemVatCode, invItem.NominalCode, invItem.CostCentreCode, invItem.DepartmentCode, invItem.NominalCostCode, invItem.CostCentreCostCode, invItem.DepartmentCostCode);
							if (invItem.HaulagePriceTotal != 0)
							{
								decimal haulageVAT = ((invItem.Vat ?? 0) - productVAT);
								string lineTypeCode = invoice.IECustomer + "H";
								if (fSetting.EvolutionM_OutputHaulageAsTLLine)
								{
									lineTypeCode = invoice.IECustomer + "TL";
								}
								CsvCreator1.AppendRecord(lineTypeCode, invItem.ProductCode, invItem.InvoiceId, invItem.HaulagePriceTotal, haulageVAT, invItemVatCode, invItem.HaulageNominalCode, invItem.HaulageCostCentreCode, invItem.HaulageDepartmentCode, invItem.HaulageNominalCostCode, invItem.HaulageCostCentreCostCode, invItem.HaulageDepartmentCostCode);
							}
							if (invItem.Tax != 0)
							{
								CsvCreator1.AppendRecord(invoice.IECustomer + "T", invItem.ProductCode, invItem.InvoiceId, invItem.Tax, 0, invItemVatCode, invItem.TaxNominalCode, invItem.TaxCostCentreCode, invItem.TaxDepartmentCode);
							}
						}
					}

					// The product analysis codes actually used are saved back on the stored line.
					// Changes are submitted per line, so earlier lines stay saved if a later one
					// throws.
					Zalronia.DataBase.InvoiceItem dbInvoiceItem = dc.InvoiceItems.FirstOrDefault(a => a.Id == invItem.ItemId);
					if (dbInvoiceItem != null)
					{
						dbInvoiceItem.PostedNominalCode = invItem.NominalCode;
						dbInvoiceItem.PostedDepartmentCode = invItem.DepartmentCode;
						dbInvoiceItem.PostedCostCentreCode = invItem.CostCentreCode;
						dc.SubmitChanges();
					}
				}

				// For internal customers, a second TH row labelled TOTAL CREDIT repeats the header
				// totals negated, so a header total of 180.00 is matched by -180.00. Its third
				// column holds the invoice date rather than the document number.
				if (invoice.IECustomer == "I")
				{
					if (!creditnote)
					{
						CsvCreator.AppendRecord(invoice.IECustomer + "TH", DocType, invoice.InvoiceDate, "TOTAL CREDIT", "", invdate, "", "ZALRONIA", (VATTotal * -1), vat1 * TotalMultiplier, vat2 * TotalMultiplier, vat0 * TotalMultiplier, (invdecplaces == 0 ? invitems.Sum(x => x.Nett + x.Vat) * TotalMultiplier : Math.Round(invitems.Sum(x => (x.Nett ?? 0) + (x.Vat ?? 0)) * -1, invdecplaces, MidpointRounding.AwayFromZero)));
						PostingBase.CsvCreatorHasData = true;
					}
					else
					{
						CsvCreator1.AppendRecord(invoice.IECustomer + "TH", DocType, invoice.InvoiceDate, "TOTAL CREDIT", "", invdate, "", "ZALRONIA", (VATTotal * -1), vat1 * TotalMultiplier, vat2 * TotalMultiplier, vat0 * TotalMultiplier, (invdecplaces == 0 ? invitems.Sum(x => x.Nett + x.Vat) * TotalMultiplier : Math.Round(invitems.Sum(x => (x.Nett ?? 0) + (x.Vat ?? 0)) * -1, invdecplaces, MidpointRounding.AwayFromZero)));
						PostingBase.CsvCreatorHasData1 = true;
					}
				}

				// Each processed id is added after a comma, so ids 12 then 15 append ",12,15".
				// Incrementing SIRecords stops later calls from writing the label row again.
				PostingBase.invoiceIds = PostingBase.invoiceIds + "," + invoice.Id.ToString();
				PostingBase.SIRecords++;

			}
		}

		/// <summary>
		/// Non-blank settings replace the static file names before writing, and a blank setting
		/// keeps whatever name was last set. A buffer is written only when BuildInvoiceData has
		/// flagged it as holding data.
		/// </summary>
		public static void WriteInvoiceData(string localPath, FinanceSetting fSetting, ZalroniaDataContext dc)
		{
			if (!string.IsNullOrWhiteSpace(fSetting.LedgerOutputFilename))
			{
				InvoiceFilename = fSetting.LedgerOutputFilename;
			}
			if (!string.IsNullOrWhiteSpace(fSetting.CreditOutputFilename))
			{
				CreditNotesFilename = fSetting.CreditOutputFilename;
			}

			if (PostingBase.CsvCreatorHasData)
			{
				PostingBase.WriteFile(localPath, PostingBase.CsvCreator, ReplaceFilenamePlaceholder(InvoiceFilename), false, dc);
			}
			if (PostingBase.CsvCreatorHasData1)
			{
				PostingBase.WriteFile(localPath, PostingBase.CsvCreator1, ReplaceFilenamePlaceholder(CreditNotesFilename), false, dc);
			}
		}

		/// <summary>
		/// Returns false when either output file already exists in localPath. The check uses the
		/// current static names joined with a backslash, without the placeholder replacement that
		/// WriteInvoiceData applies.
		/// </summary>
		public static bool IsClearToPostFiles(string localPath)
		{
			LogHelper.LogErrorTo4Net("Calling IsClearToPostFiles()" + localPath + "\\" + InvoiceFilename);

			if (System.IO.File.Exists(localPath + "\\" + InvoiceFilename) || System.IO.File.Exists(localPath + "\\" + CreditNotesFilename))
			{
				LogHelper.LogErrorTo4Net("Invoices exist not clear");
				return false;
			}
			return true;
		}
	}
}
