/*
 * Posts one invoice, credit or journal to a Sage 50 company as a single transaction through the
 * SageDataObject270 engine. PostInvoice applies connection details from the finance settings,
 * opens a workspace and connects. It then finds the customer or supplier record by account
 * reference and fills a TransactionPost header. Next it adds one split line per item and commits
 * everything with Update. It returns true only when Update succeeds; a missing account, a failed
 * Update or an exception is logged and leaves the result false.
 */
using System;
using System.Collections.Generic;
using Zalronia.Core;
using Zalronia.DataBase;
namespace FenbeNia.Finance.CreditControl.Sage50
{
	public class Sage50Version270Direct : Sage50Version270
	{
		public static bool PostInvoice(bool isPurchase, string accRef, DateTime date, DateTime postedDate, string postHeaderRef, string invoiceNo, string type, List<SageDirectPostItem> SageDirectPostItems, FinanceSetting fSetting, ZalroniaDataContext dc)
		{
			LogHelper.LogEventTo4Net(string.Format("Sage 50 Post Invoice() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));
			// Connection details are applied before the engine and workspace are created and
			// before Connect is called.
			Sage50Version270.SetConnectionDetails(fSetting, dc);
			SageDataObject270.SDOEngine sDOEngine = new SageDataObject270.SDOEngine();
			SageDataObject270.WorkSpace workSpace = (SageDataObject270.WorkSpace)sDOEngine.Workspaces.Add("Zalronia Demo Company");
			bool result = false;
			bool connected = false;
			try
			{
				connected = Sage50Version270.Connect(sDOEngine, workSpace);
				if (connected)
				{
					// Starts as sdoSI, so a type string that matches none of the six cases below
					// is posted as a sales invoice.
					SageDataObject270.TransType transType = SageDataObject270.TransType.sdoSI;
					switch (type)
					{
					case "SI":
						transType = SageDataObject270.TransType.sdoSI;
						break;
					case "SC":
						transType = SageDataObject270.TransType.sdoSC;
						break;
					case "PI":
						transType = SageDataObject270.TransType.sdoPI;
						break;
					case "PC":
						transType = SageDataObject270.TransType.sdoPC;
						break;
					case "JC":
						transType = SageDataObject270.TransType.sdoJC;
						break;
					case "JD":
						transType = SageDataObject270.TransType.sdoJD;
						break;
					}
					// Declared dynamic so that Fields and Find can be called the same way on
					// either a purchase or a sales record.
					dynamic obj = null;
					if (isPurchase)
					{
						obj = (SageDataObject270.PurchaseRecord)workSpace.CreateObject("PurchaseRecord");
					}
					else
					{
						obj = (SageDataObject270.SalesRecord)workSpace.CreateObject("SalesRecord");
					}
					SageDataObject270.TransactionPost transactionPost = (SageDataObject270.TransactionPost)workSpace.CreateObject("TransactionPost");
					obj.Fields.Item("ACCOUNT_REF").Value = accRef;
					// Find(false) looks for the record whose ACCOUNT_REF was just set; if none is
					// found, nothing is posted and the result stays false.
					if (obj.Find(false))
					{
						// The account reference written to the header is read back from the record
						// that was found, not taken from the argument.
						Sage50Version270.Write(transactionPost.Header, "ACCOUNT_REF", (string)Sage50Version270.Read(obj, "ACCOUNT_REF"));
						Sage50Version270.Write(transactionPost.Header, "DATE", date);
						// POSTED_DATE keeps only the date part, while DATE is written with
						// whatever time the caller passed.
						Sage50Version270.Write(transactionPost.Header, "POSTED_DATE", postedDate.Date);
						Sage50Version270.Write(transactionPost.Header, "TYPE", (byte)transType);
						Sage50Version270.Write(transactionPost.Header, "DETAILS", postHeaderRef);
						Sage50Version270.Write(transactionPost.Header, "INV_REF", invoiceNo);
						foreach (SageDirectPostItem sageDirectPostItem in SageDirectPostItems)
						{
							LogHelper.LogEventTo4Net(string.Format("Sage 50 SI Date:{0}, Type:{1}, Ref:{2}, Nom:{3}, Dept:{4}, VatCode:{5}, Net:{6}, Vat:{7}", new object[]
							{
								date,
								transType,
								postHeaderRef,
								sageDirectPostItem.NominalCode,
								sageDirectPostItem.DeptCode,
								sageDirectPostItem.VatCode,
								sageDirectPostItem.NettAmount,
								sageDirectPostItem.VATAmount
							}));
							SageDataObject270.SplitData splitData = (SageDataObject270.SplitData)Sage50Version270.Add(transactionPost.Items);
							// Each split copies TYPE and DATE back from the header, so every line
							// matches the header's transaction type and date.
							Sage50Version270.Write(splitData, "TYPE", Sage50Version270.Read(transactionPost.Header, "TYPE"));
							Sage50Version270.Write(splitData, "DATE", (object)(DateTime)Sage50Version270.Read(transactionPost.Header, "DATE"));
							Sage50Version270.Write(splitData, "NOMINAL_CODE", sageDirectPostItem.NominalCode);
							Sage50Version270.Write(splitData, "DETAILS", postHeaderRef);
							// The setting is read again for every item; when it is false, no
							// department number is written on the split.
							if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
							{
								Sage50Version270.Write(splitData, "DEPT_NUMBER", sageDirectPostItem.DeptCode);
							}
							switch (transType)
							{
							case SageDataObject270.TransType.sdoSC:
							case SageDataObject270.TransType.sdoSI:
							case SageDataObject270.TransType.sdoPC:
							case SageDataObject270.TransType.sdoPI:
								Sage50Version270.Write(splitData, "TAX_CODE", sageDirectPostItem.VatCode);
								Sage50Version270.Write(splitData, "NET_AMOUNT", (object)(double)sageDirectPostItem.NettAmount);
								if (!string.IsNullOrEmpty(sageDirectPostItem.VATAmount))
								{
									Sage50Version270.Write(splitData, "TAX_AMOUNT", (object)Convert.ToDouble(sageDirectPostItem.VATAmount));
								}
								break;
							// Journal debits and credits get a tax code and net amount but never a
							// tax amount.
							case SageDataObject270.TransType.sdoJD:
							case SageDataObject270.TransType.sdoJC:
								Sage50Version270.Write(splitData, "TAX_CODE", sageDirectPostItem.VatCode);
								Sage50Version270.Write(splitData, "NET_AMOUNT", (object)(double)sageDirectPostItem.NettAmount);
								break;
							}
						}
						// Update commits the header and all splits together; when it fails, the
						// engine's LastError supplies the code and text that are logged.
						result = transactionPost.Update();
						if (!result)
						{
							LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", new object[]
							{
								string.Format("{0}-{1}", sDOEngine.LastError.Code, sDOEngine.LastError.Text),
								invoiceNo,
								" ",
								accRef,
								transType
							}));
						}
						else
						{
							LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}", new object[]
							{
								invoiceNo,
								" ",
								accRef,
								transType
							}));
						}
					}
					else
					{
						LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
					}
					// The flag is cleared before Disconnect, so if Disconnect throws, the catch
					// block does not try to disconnect a second time.
					connected = false;
					Sage50Version270.Disconnect(workSpace);
				}
			}
			catch (Exception ex)
			{
				LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}", new object[]
				{
					string.Format("{0}-{1}", sDOEngine.LastError.Code, sDOEngine.LastError.Text),
					accRef,
					invoiceNo,
					ex.Message,
					type
				}));
				// Disconnects only when the exception came after a successful Connect and before
				// the normal disconnect above.
				if (connected)
				{
					Sage50Version270.Disconnect(workSpace);
				}
			}
			return result;
		}
	}
}
