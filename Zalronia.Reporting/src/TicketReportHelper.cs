/*
 * Builds ticket documents for skip, material, weighbridge, trade collection, RMC and duty-of-care
 * jobs, and e-mails them. Each e-mail method first turns a ticket number or job id into a report
 * stream. It then hands that stream and a MailMessage to MailHelper.SendMail, using the mail
 * settings of the job's company. The stream comes from a Crystal .rpt file when the
 * reportsusecrystallreports setting is true, and otherwise from a per-client PDF layout chosen by
 * a switch on the companycode setting. Skip e-mails also add their job id to a shared, locked
 * pending list, so an async-send callback can stamp the waste completion record afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using FenbeNia;
using FenbeNia.CRM.Events;
using Zalronia.Core;
using Zalronia.Core.Transaction;
using Zalronia.DataBase;
using Zalronia.Reporting.Modules.Trade;
using Zalronia.Reporting.Tickets.RollPrinters;
using ZalroniaStoreDatabase;
using Common = FenbeNia;
namespace Zalronia.Reporting {	
	/// <summary>
	/// Static helpers whose only state of their own is the pending skip-send list and its lock.
	/// Some methods also write static font-size and attachment properties on PDFBase, and those
	/// values stay set for any report built afterwards.
	/// </summary>
	public static class TicketReportHelper {	
		/// <summary>
		/// Shorthand for the overload below, passing an empty original ticket number.
		/// </summary>
		public static void EmailMaterialTicket(string ticketNo, string subject, string body, string email, string cc,string title, Common.CompanyInformation compInfo, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			EmailMaterialTicket(ticketNo, "", subject, body, email, cc, title, compInfo, user, dc, dcImage);
		}
		
		/// <summary>
		/// Resolves the job id from ticketNo alone. If that lookup yields null, the guard in the id
		/// overload sends nothing.
		/// </summary>
		public static void EmailMaterialTicket(string ticketNo, string originalTicketNo, string subject, string body, string email, string cc, string title, Common.CompanyInformation compInfo, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			EmailMaterialTicket(Common.MaterialJobHelper.GetJobIdFromTicketNo(ticketNo, dc), subject, body, email, cc, title, compInfo, user, dc, dcImage);
		}
		
		/// <summary>
		/// Sends one material ticket as a single attachment, and only when email is not the empty
		/// string and jobId has a value. The report comes from Crystal when
		/// reportsusecrystallreports is true, and otherwise from GetMaterialTicketPDFStream. The
		/// message is flagged SendAsync and LogMailSend and carries MaterialJobId.
		/// </summary>
		public static void EmailMaterialTicket(long? jobId, string subject, string body, string email, string cc,string title, Common.CompanyInformation compInfo, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {	
			// Crystal parameter dictionary shared by both Crystal branches below. The built-in PDF
			// branch does not use it.
			var parameters = CrystalHelper.CreateEmailParameters();
		
			if (email != "" && jobId != null) {
				MemoryStream reportStream = new MemoryStream();
				Common.MailHelper.EmailParameters param;
				string filename;
				
				// False is the fallback value given to CastAsBool for every switch setting in this
				// class, so a missing setting selects the built-in layouts here.
				if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false)) {
					var jobid = -1L;
					
					if (jobId != null) {
						jobid = (long) jobId;
					}
					
					// Crystal calls take a list of ids even for one job. list[0] is also the key
					// used to look up the company code and outlet that choose the .rpt file.
					var list = new List<long>();
					list.Add(jobid);
					
					// The company code and outlet pick the .rpt file through ReportFileHelper, and
					// the company id goes into the Crystal parameters. SupplierId is always 0 in
					// this class.
					var codes = Common.MaterialJobHelper.GetCompanyCodeForTicket(list[0], dc);
					
					string filelocation = "";
					// With the material dot-matrix setting on, the ticket is rendered as a string
					// using the layout values from GetDotMatrixSettings, then wrapped as UTF-8
					// bytes. That string is the attachment body, and it later gets an .html name.
					if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportusematerialdotmatrix", dc), false)) {
						//Crystal
						filelocation = ReportFileHelper.GetReportRPT(ReportType.MaterialTicket, codes.CompanyCode, codes.Outlet, dc);
						
						string ticket = PDFBase.CrystalGenerateTicketHtml(list, new PDFBase.CrystalReportParams() {
							SupplierId = 0,
							CompanyId = codes.CompanyId
						}, compInfo, SettingsHelper.LoadSetting("printinteraction", dc), "", filelocation, parameters, GetDotMatrixSettings(user, dc), SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("crystalreports_forceoledbadodriverconversion", dc), false), dc);
						
						reportStream =  new MemoryStream(Encoding.UTF8.GetBytes(ticket));
					} else {
						//Crystal
						filelocation = ReportFileHelper.GetReportRPT(ReportType.MaterialTicket, codes.CompanyCode, codes.Outlet, dc);
						
						// Otherwise Crystal renders the same .rpt file for the Material store type
						// in e-mail format, straight into a stream.
						reportStream = PDFBase.CrystalGenericLongIdReport(list, new PDFBase.CrystalReportParams() {
							SupplierId = 0,
							CompanyId = codes.CompanyId
						}, StoreType.Material, compInfo, SettingsHelper.LoadSetting("printinteraction", dc), "",
								                                                                                           filelocation, false, PDFBase.FormatType.Email, parameters, ReportType.MaterialTicket, dc);	
					}
				} else {		
					// Without Crystal, the job details are loaded with both data contexts.
					// GetMaterialTicketPDFStream then draws them with the client's layout.
					var details = Common.MaterialJobHelper.GetMaterialJobDetailedByTransaction(jobId.Value, dc, dcImage);
				
					reportStream = GetMaterialTicketPDFStream(details, jobId, title, compInfo, dc, dcImage);
				}
			
				// Each \n in the body becomes <br/>, so "Hi\nThanks" is sent as "Hi<br/>Thanks";
				// any \r before it stays. MaterialJobId ties the logged send to the job.
				param = new MailHelper.EmailParameters() { 
					Type = EmailType.MaterialTicket,
					ToAddressString = email,
					CCAddressString = cc,
					User = user,
					LogMailSend = true,
					SendAsync = true,
					MaterialJobId = jobId,
					MailMessage = new System.Net.Mail.MailMessage {
						Subject = subject,
						Body = body.Replace("\n", "<br/>"),
						Priority = System.Net.Mail.MailPriority.Normal
					}
				};
				
				// The attachment name is the caller's title plus an extension, chosen by the
				// material dot-matrix setting alone. For example, the title "Ticket 55" becomes
				// "Ticket 55.html" when that setting is on and "Ticket 55.pdf" when it is off.
				filename = title + ".pdf";
				
				if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportusematerialdotmatrix", dc), false)) {
					//crystal / print mode
					filename = title + ".html";
				}
				
					// Mail settings come from the company of the job record, fetched again by id,
					// so this lookup runs in both the Crystal and the built-in branch.
					Common.MailHelper.SendMail(param, Common.MailHelper.GetEmailSettings(Common.MaterialJobHelper.GetCompanyCodeForJob(MaterialJobHelper.GetMaterialJobById(jobId.Value, dc), dc), dc), reportStream, filename, dc);
				}
		}
		
		/// <summary>
		/// Parses ticketNo with Convert.ToInt64, so a ticket number that is not numeric throws
		/// FormatException before any lookup. The resolved job id is then passed on with a null id
		/// list.
		/// </summary>
		public static void EmailWeighbridgeTicket(string ticketNo, string subject, string body, string email, string cc, Common.CompanyInformation compInfo, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			EmailWeighbridgeTicket(Common.WeighbridgeHelper.GetJobId(Convert.ToInt64(ticketNo), dc), null, subject, body, email, cc, compInfo, user, dc, dcImage);
		}
		
		/// <summary>
		/// Sends one or more weighbridge tickets in a single e-mail. A non-null jobId replaces
		/// whatever jobIds held with a one-item list; when jobId is null, the caller's jobIds is
		/// used as given. Nothing is rendered or sent when email is null or empty. The body is used
		/// exactly as passed, with no &lt;br/&gt; conversion, and a reported send creates a CRM
		/// event.
		/// </summary>
		public static void EmailWeighbridgeTicket(long? jobId, List<long> jobIds, string subject, string body, string email, string cc, Common.CompanyInformation compInfo, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			if (jobId != null) {
				jobIds = new List<long>();
				jobIds.Add(jobId.Value);
			}
			
			var parameters = CrystalHelper.CreateEmailParameters();
			
			if (!string.IsNullOrEmpty(email)) {
				string title;
				MemoryStream reportStream = new MemoryStream();
			
				// Both multi-item settings are passed through unchanged. The resulting ticket
				// list, not jobIds, drives the title, the height rules and the built-in layouts.
				var details = RollPrinterHelper.GetTicketReportByTransactions(jobIds,
				                                                              SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbmultiitemmultiticket", dc), false),
				                                                              SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbmultiitemsingleticket", dc), false),
				                                                              user, dc, dcImage);
				var firstDetails = details.FirstOrDefault();
				
				// For two tickets numbered 101 and 102 the title is "WeighbridgeTickets 101,102",
				// and for a single ticket 101 it is "WeighbridgeTicket 101". The title is both the
				// subject fallback and the attachment name.
				title = (details.Count() > 1 ? "WeighbridgeTickets" : "WeighbridgeTicket") + " " + string.Join(",", details.Select(d => d.TicketNo).ToArray());			
				
				if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false)) {
					string filelocation = "";
					
					// The Crystal branch takes company codes from the first job id only, so every
					// id is rendered with that company's .rpt file.
					var codes = Common.WeighbridgeHelper.GetCompanyCodeForTicket(jobIds[0], dc);
					
					if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportuseweighbridgedotmatrix", dc), false)) {
						//Crystal
						filelocation = ReportFileHelper.GetReportRPT(ReportType.WeighbridgeTicket, codes.CompanyCode, codes.Outlet, dc);
						
						string ticket = PDFBase.CrystalGenerateTicketHtml(jobIds, new PDFBase.CrystalReportParams() {
							SupplierId = 0,
							CompanyId = codes.CompanyId
						}, compInfo, SettingsHelper.LoadSetting("printinteraction", dc), "", filelocation, parameters, GetDotMatrixSettings(user, dc), SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("crystalreports_forceoledbadodriverconversion", dc), false), dc);
						
						reportStream =  new MemoryStream(Encoding.UTF8.GetBytes(ticket));
					} else {
						filelocation = ReportFileHelper.GetReportRPT(ReportType.WeighbridgeTicket, codes.CompanyCode, codes.Outlet, dc);
						
						reportStream = PDFBase.CrystalGenericLongIdReport(jobIds, new PDFBase.CrystalReportParams() {
							SupplierId = 0,
							CompanyId = codes.CompanyId
						}, StoreType.WBTicket, compInfo, SettingsHelper.LoadSetting("printinteraction", dc), "", filelocation, false, PDFBase.FormatType.Email, parameters, ReportType.WBTicket, dc);
					}
				} else {
					// The built-in page height starts at 250 and grows by 60 for each kind of
					// signature found on any ticket. With both a driver and an operator signature
					// it is 370. Most layouts receive this value as a string.
					int height = 250;
					
					if (details.Any(a => a.DriverSignature != null))
						height += 60;
						
					if (details.Any(a => a.OperatorSignature != null))
						height += 60;
					
					// The client code derived from the companycode setting picks the layout. Codes
					// not listed fall to the default, which takes neither company information nor
					// a height.
					var clientCode = ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc));
					
					switch (clientCode) {
						case ClientCode.MelveNex: {
							PDFTicket2 report = new PDFTicket2(3, 0, 3, 0, false, height.ToString());
							// This case passes the printinteraction setting as the third argument,
							// where most cases below pass an empty string.
							reportStream = report.GeneratePDF(details, compInfo, SettingsHelper.LoadSetting("printinteraction", dc));
	                        break;
						}
							
						case ClientCode.LANSATO: {
							PDFTicket3 report = new PDFTicket3(3, 0, 3, 0, false, height.ToString());
							reportStream = report.GeneratePDF(details, compInfo, "");
	                        break;
						}
						
						case ClientCode.Melrozo: {
							PDFTicket7 report = new PDFTicket7(3, 0, 3, 0, false, height.ToString());
							reportStream = report.GeneratePDF(details, compInfo, "");
	                        break;
						}
						
						case ClientCode.DalveDor: {
							PDFTicket92 report = new PDFTicket92(3, 0, 3, 0, false, height.ToString(), true);
							reportStream = report.GeneratePDF(details, compInfo, "", true);
	                        break;
						}
						
						case ClientCode.BrabeRioTen: {
                            var report = new PDFTicket10(3, 0, 3, 0, false, height.ToString());
                            reportStream = report.GeneratePDF(details, compInfo, "");
                            break;
						}
						
						case ClientCode.ROC: {
							// These additions go on top of the shared height. With both signatures
							// the page is 250+60+60+190+90 = 650, and with none it is 250+190 =
							// 440. The second constructor argument is 30 here instead of 0.
							height += 190;
							
							if (details.Any(d => d.DriverSignature != null)) {
								height += 90;
							}
							
							var report = new PDFTicket31(3, 30, 3, 0, false, height.ToString());
							reportStream = report.GeneratePDF(details, compInfo, "");
							break;
						}
						
						case ClientCode.TellaLio: {
							var report = new PDFTicket11(3, 0, 3, 0, false, height.ToString());
							reportStream = report.GeneratePDF(details, compInfo, "");
							break;
						}
						
						case ClientCode.PFS: {
							// This layout takes no height argument, so the height computed above
							// is not used.
							var report = new EmailPDFTicket15(10, 15, 10, 0, false);
							reportStream = report.GeneratePDF(details, compInfo);
							break;
						}
						
						case ClientCode.CalsaRel: {
							var report = new EmailPDFTicket5(10, 15, 10, 0, false, height.ToString());
							reportStream = report.GeneratePDF(details, compInfo);
							break;
						}
						
						case ClientCode.Sytezo: {
							var report = new EmailPDFTicket6(10, 15, 10, 0, false, height.ToString());
							reportStream = report.GeneratePDF(details, compInfo);
							break;
						}
						
						case ClientCode.Cannon: {
							// These additions come on top of the shared increments. With both
							// signatures the height is 250+60+60+115+110 = 595; with only an
							// operator signature it is 250+60+110 = 420.
							if (details.Any(d => d.DriverSignature != null)) {
								height += 115;
							}
							
							if (details.Any(d => d.OperatorSignature != null)) {
								height += 110;
							}
							
							var report = new PDFTicket32(3, 0, 3, 0, false, height.ToString());
							reportStream = report.GeneratePDF(details, compInfo, "");
							break;
						}
						
						case ClientCode.PHR: {
							var report = new PDFTicket29(3, 0, 3, 0, false, height.ToString());
							reportStream = report.GeneratePDF(details, compInfo, "");
							break;
						}
						
						// Two client codes share this layout.
						case ClientCode.RMS:
						case ClientCode.NORNEVIA: {
							var report = new PDFTicket18(3, 0, 3, 0, false, height.ToString());
							reportStream = report.GeneratePDF(details, compInfo, "");
							break;
						}
						
						case ClientCode.Ralnerel: {
							var report = new PDFTicket27(3, 0, 3, 0, false, height.ToString());
							reportStream = report.GeneratePDF(details, compInfo, "");
							break;
						}
						
						case ClientCode.PRIDALIN: {
							// PRIDALIN needs a taller page. The extra 190 is added only for this
							// call and does not change height.
							var report = new PDFTicket8(3, 0, 3, 0, false, (height + 190).ToString());
							reportStream = report.GeneratePDF(details, compInfo, "");
							break;
						}
						
						case ClientCode.TTR: {
							var report = new PDFTicket26(3, 30, 3, 0, false, height.ToString());
							// The last argument is true unless the setting read here parses as
							// false, and true is also its fallback value.
							reportStream = report.GeneratePDF(details, compInfo, "", SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("melvenexshowwbimages", dc), true));
	                        break;
						}
						
						case ClientCode.LanveraEarth: {
							// Height comes from content-based rules instead of the shared value;
							// see GetLanveraTicketHeight.
							var report = new PDFTicket22(3, 30, 3, 0, false, GetLanveraTicketHeight(details));
	                        reportStream = report.GeneratePDF(details, compInfo, SettingsHelper.LoadSetting("printinteraction", dc), dc);	
	                        break;
                        }
					
						case ClientCode.CaltelioGrave: {
							// Uses GetLanveraTicketHeight like the case above, so the height
							// follows the same content rules. This case passes printinteraction
							// but not the data context.
							var report = new PDFTicket21(40, 15, 60, 0, false, GetLanveraTicketHeight(details));
							reportStream = report.GeneratePDF(details, compInfo, SettingsHelper.LoadSetting("printinteraction", dc));
	                        break;
						}

						default: {
							// Fallback for every unlisted client code. It receives neither
							// compInfo nor the computed height.
							EmailPDFTicket1 report = new EmailPDFTicket1(3, 0, 3, 0, false);
							reportStream = report.GeneratePDF(details, "");
	                        break;
						}
					}
				}
				
				// The subject falls back to the generated title when it is null, empty or
				// whitespace. SendAsync is not set here, and the returned result is checked right
				// after the call.
				var param = new MailHelper.EmailParameters() {
					Type = EmailType.WeighbridgeTicket,
					ToAddressString = email,
					CCAddressString = cc,
					User = user,
					LogMailSend = true,
					MailMessage = new System.Net.Mail.MailMessage {
						Subject = !string.IsNullOrWhiteSpace(subject) ? subject : title,
						Body = body,
						Priority = System.Net.Mail.MailPriority.Normal
					}
				};
				
				// As with material tickets, only the weighbridge dot-matrix setting chooses
				// between the .pdf and .html extension.
				string filename = title + ".pdf";
				
				if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportuseweighbridgedotmatrix", dc), false)) {
					//crystal / print mode
					filename = title + ".html";
				}
				
                // Mail settings come from the company of the weighbridge record of the first job
                // id.
                var result = MailHelper.SendMail(param, MailHelper.GetEmailSettings(Common.WeighbridgeHelper.GetCompanyCodeForJob(Common.WeighbridgeHelper.GetWeighbridgeJobById(jobIds[0], dc), dc), dc), reportStream, filename, dc);

                // On a reported send, one CRM weighbridge event is created, using the account,
                // address, id and ticket number of the first ticket only, even when several
                // tickets were attached.
                if (result.Sent)
                {
                    EventHelper.CreateUpdateEvent(firstDetails.AccountId, firstDetails.AddressId, Zalronia.Core.CRM.Case.Types.Weighbridge,
                         firstDetails.Id, "Weighbridge Ticket Email Sent Ticket No: " + firstDetails.TicketNo, "", null,
                         user, dc);
                }
            }
		}
		
		/// <summary>
		/// Shorthand for the overload below, passing an empty original ticket number.
		/// </summary>
		public static void EmailSkipTicket(string ticketNo, string subject, string body, string email, string cc,string title, Common.CompanyInformation compInfo, TicketReportParams param, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			EmailSkipTicket(ticketNo, "", subject, body, email, cc, title, compInfo, param, user, dc, dcImage);
		}
		
		/// <summary>
		/// The job id is looked up from both ticket numbers. The id overload then gets an empty bcc
		/// and viaOST false.
		/// </summary>
		public static void EmailSkipTicket(string ticketNo, string originalTicketNo, string subject, string body, string email, string cc, string title, Common.CompanyInformation compInfo, TicketReportParams param, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			var jobId = Common.SkipJobHelper.GetJobIdFromJobTicketNo(ticketNo, originalTicketNo, dc);		
			EmailSkipTicket(jobId, subject, body, email, cc, "", false, title, compInfo, param, user, dc, dcImage);
		}
		
		/// <summary>
		/// The job id is looked up from the ticket number alone. The bcc is empty and viaOST is
		/// passed through.
		/// </summary>
		public static void EmailSkipTicket(string ticketNo, string subject, string body, string email, string cc,string title, bool viaOST, Common.CompanyInformation compInfo, TicketReportParams param, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			
			var jobId = Common.SkipJobHelper.GetJobIdFromJobTicketNo(ticketNo, dc);
			EmailSkipTicket(jobId, subject, body, email, cc, "", viaOST, title, compInfo, param, user, dc, dcImage);
		}
		
		/// <summary>
		/// E-mails a trade collection ticket. No check is made on email or collectionId, so
		/// SendMail is always reached, and the attachment is always named title plus .pdf.
		/// </summary>
		public static void EmailCollectionTicket(long collectionId, string subject, string body, string email, string cc, string title, Common.CompanyInformation compInfo, TicketReportParams param, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			MemoryStream reportStream = null;
			
			if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false)) {
				var list = new List<long>();
				var printInteraction = SettingsHelper.LoadSetting("printinteraction", dc);

				// An empty print interaction setting falls back to "full" for this call only.
				if (string.IsNullOrEmpty(printInteraction))
					printInteraction = "full";

				list.Add(collectionId);                 

				var codes = Common.Modules.Trade.TradeHelper.GetCompanyCodeForTicket(list[0], dc);
				
				string filelocation = ReportFileHelper.GetReportRPT(ReportType.TradeTicket, codes.CompanyCode, codes.Outlet, dc);
				
				// Unlike the other Crystal calls here, this one receives a new empty parameter
				// dictionary instead of CrystalHelper.CreateEmailParameters().
				reportStream = PDFBase.CrystalGenericLongIdReport(list, new PDFBase.CrystalReportParams() {
					SupplierId = 0,
					CompanyId = codes.CompanyId
				}, StoreType.Collection, compInfo, printInteraction, "", filelocation, false, PDFBase.FormatType.Email, new Dictionary<string, string>(), ReportType.TradeTicket, dc);
                
			} else {
				var details = Common.Modules.Trade.TradeHelper.GetJobDetails(collectionId, dc, dcImage);
				
				// The font sizes are static on PDFBase, so setting them here also affects any
				// later report that reads them. The fallbacks are 8 for headers and 7 for content.
				PDFBase.TableHeaderFontSize = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("reportheadfontsize", dc), 8);
				PDFBase.TableContentFontSize = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("reportcontentfontsize", dc), 7);
				
				// Calls the trade module's own TicketReportHelper with the fixed title "Trade
				// Ticket"; the caller's title only names the attachment.
				reportStream = Reporting.Modules.Trade.TicketReportHelper.GetCollectionTicketPDFStream(details, collectionId, "Trade Ticket", compInfo, dc, dcImage);
			}
			
			// LookupId carries the collection id as text. The body gets the same \n to <br/>
			// conversion as skip and material e-mails.
			var parameters = new Common.MailHelper.EmailParameters() { 
				Type = EmailType.TradeCollection,
				ToAddressString = email,
				CCAddressString = cc,
				User = user,
				LogMailSend = true,
				LookupId = Convert.ToString(collectionId),
				MailMessage = new System.Net.Mail.MailMessage {
					Subject = subject,
					Body = body.Replace("\n", "<br/>"),
					Priority = System.Net.Mail.MailPriority.Normal
				}
			};
		
			string filename = title+".pdf";
				
			Common.MailHelper.SendMail(parameters, Common.MailHelper.GetEmailSettings(Common.Modules.Trade.TradeHelper.GetCompanyCodeForJob(Common.CollectionHelper.GetCollectionById(collectionId, dc), dc), dc), reportStream, filename, dc);
		}
		
		/// <summary>
		/// The full skip e-mail sender, which acts only when email is not the empty string and
		/// jobId has a value. It builds the ticket stream, and with Crystal possibly a certificate
		/// of destruction. It attaches both, registers the job in the pending list, then sends with
		/// SendAsync, the bcc and an optional timeout.
		/// </summary>
		public static void EmailSkipTicket(long? jobId, string subject, string body, string email, string cc, string bcc, bool viaOST, string title, Common.CompanyInformation compInfo, TicketReportParams param, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			var parameters = CrystalHelper.CreateEmailParameters();
		
			string ticketno = "";
			
			if (email != "" && jobId != null) {
				MemoryStream reportStream = new MemoryStream();
				// Stays null unless the certificate branch renders one. While it is null, the
				// e-mail carries one attachment.
				MemoryStream certReportStream = null;
				
				bool useCrystal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false);
				
				// The emailtimeout setting is converted to an int? and passed as TimeOut, so it
				// may stay unset.
				int? timeout = SettingsHelper.LoadSetting("emailtimeout", dc).ToNullInt32();
				
				if (useCrystal) {
					Int64 jobid = -1;
					
					if (jobId != null) {
						jobid = (long)jobId;
					}
					
					var list = new List<Int64>();
					list.Add(jobid);
					// The Crystal branch never loads the job details, so it reads the ticket
					// number separately. That number is used only to name the certificate
					// attachment.
					ticketno = Common.SkipJobHelper.GetTicketNoFromJobId(jobId, dc);

					var codes = Common.SkipJobHelper.GetCompanyCodeForTicket(list[0], dc);
					
					string filelocation = "";
					
					if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportuseskipdotmatrix", dc), false)) {
						//Crystal - Dot Matrix
						filelocation = ReportFileHelper.GetReportRPT(ReportType.SkipTicket, codes.CompanyCode, codes.Outlet, dc);
						
						var t = PDFBase.CrystalGenerateTicketHtml(list, new PDFBase.CrystalReportParams() {
							SupplierId = 0,
							CompanyId = codes.CompanyId
						}, compInfo, SettingsHelper.LoadSetting("printinteraction", dc), "", filelocation, parameters, GetDotMatrixSettings(user, dc), SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("crystalreports_forceoledbadodriverconversion", dc), false), dc);
						
						reportStream = new MemoryStream(Encoding.UTF8.GetBytes(t));
					} else {
						//Crystal - PDF
						filelocation = ReportFileHelper.GetReportRPT(ReportType.SkipTicket, codes.CompanyCode, codes.Outlet, dc);
						
						reportStream = PDFBase.CrystalGenericLongIdReport(list, new PDFBase.CrystalReportParams() {
							SupplierId = 0,
							CompanyId = codes.CompanyId
						}, StoreType.Skip, compInfo, SettingsHelper.LoadSetting("printinteraction", dc), "", filelocation, false, PDFBase.FormatType.Email, parameters, ReportType.SkipTicket, dc);
					}
					
					// A certificate is rendered only when Crystal is on, the job's Type is none of
					// 0, 3 or 5, and its order has CertificateOfDestructionRequired set.
					// FirstOrDefault over a bool yields false when no job matches, so a missing
					// job simply skips the certificate.
					if (useCrystal && (dc.SkipJobs.Where(x => x.Id == jobId && x.Type != 3 && x.Type != 5 && x.Type != 0).Select(x => x.SkipOrder.CertificateOfDestructionRequired).FirstOrDefault())) {
                        filelocation = ReportFileHelper.GetReportRPT(ReportType.CertOfDestruction, codes.CompanyCode, codes.Outlet, dc);

                        // When no certificate .rpt file exists on disk, certReportStream stays
                        // null and the ticket is sent alone.
                        if (File.Exists(filelocation))
						    certReportStream = PDFBase.CrystalGenericLongIdReport(list, new PDFBase.CrystalReportParams() {
							    SupplierId = 0,
							    CompanyId = codes.CompanyId
						    }, StoreType.Skip, compInfo, SettingsHelper.LoadSetting("printinteraction", dc), "", filelocation, false, PDFBase.FormatType.Email, parameters, ReportType.CertOfDestruction, dc);
					}
				} else {
					// The loaded details supply the ticket number here, and they are drawn by the
					// single-job wrapper of GetSkipTicketPDFStream.
					var details = Common.SkipJobHelper.GetSkipJobDetailedByTransaction(jobId.Value, true, dc, dcImage);
					ticketno = details.TicketNo;
					reportStream = GetSkipTicketPDFStream(details, jobId, title, compInfo, param, dc, dcImage);
				}
			
				var p = new Common.MailHelper.EmailParameters() { 
					Type = EmailType.SkipTicket,
					ToAddressString = email,
					CCAddressString = cc,
					BCCAddressString = bcc,
					User = user,
					LogMailSend = true,
					SkipJobId = jobId,
					SendAsync = true,
					TimeOut = timeout,
					MailMessage = new System.Net.Mail.MailMessage {
						Subject = subject,
						Body = body.Replace("\n", "<br/>"),
						Priority = System.Net.Mail.MailPriority.Normal
					}
				};
				
				string filename = title + ".pdf";
				
				if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportuseskipdotmatrix", dc), false)) {
					//crystal / print mode
					filename = title + ".html";
				}
				
				// The ticket is attached first and the certificate second, named with the ticket
				// number, as in "Certificate of Destruction (Ticket: 123).pdf".
				var attachments = new List<MailHelper.EmailAttachment>();
				attachments.Add(new MailHelper.EmailAttachment() { Filename = filename, DataStream = reportStream });
				
				if (certReportStream != null) {
					attachments.Add(new MailHelper.EmailAttachment() { Filename = String.Format("Certificate of Destruction (Ticket: {0}).pdf", ticketno), DataStream = certReportStream });
				}
			
				//update the completion record once the async send has finished
				lock (pendingSkipEmailLock) {
					// The handler is attached only when the list goes from empty to non-empty, so
					// it is subscribed at most once while any skip send is pending. The job is
					// added before SendMail, so a completion that arrives quickly already finds it
					// in the list.
					if (pendingSkipEmailJobIds.Count == 0)
						MailHelper.DoAsyncEmailSentTask += MailHelper_EmailSkipTicketAsycComplete;
					pendingSkipEmailJobIds.Add(jobId);
				}
				
				MailHelper.SendMail(p, Common.MailHelper.GetEmailSettings(Common.SkipJobHelper.GetCompanyCodeForJob(Common.SkipJobHelper.GetSkipJobById(jobId, dc), dc), dc), attachments, dc);
			}
		}
        
        /// <summary>
        /// Guards pendingSkipEmailJobIds together with the subscribe and unsubscribe of the
        /// completion handler, so the list and the subscription always change together.
        /// </summary>
        private static readonly object pendingSkipEmailLock = new object();
        /// <summary>
        /// Job ids of skip sends awaiting completion. The same job sent twice is listed twice, and
        /// each completion removes one entry.
        /// </summary>
        private static readonly List<long?> pendingSkipEmailJobIds = new List<long?>();

        /// <summary>
        /// This runs once per pending skip send. It stamps the newest live waste-completion record
        /// for the ticket with the time the e-mail was sent, and unsubscribes itself when no skip
        /// sends remain pending.
        /// </summary>
        private static void MailHelper_EmailSkipTicketAsycComplete(object sender, MailHelper.AsyncEmailSentEventArgs args)
        {
            // The handler unsubscribes whether or not the send worked, once no skip sends remain
            // pending, so the next skip send does not trigger it twice.
            bool pending;
            lock (pendingSkipEmailLock)
            {
                // Remove returns false for a job id that is not in the list, so completions for
                // ids never registered here are ignored.
                pending = pendingSkipEmailJobIds.Remove(args.JobId);
                if (pending && pendingSkipEmailJobIds.Count == 0)
                    MailHelper.DoAsyncEmailSentTask -= MailHelper_EmailSkipTicketAsycComplete;
            }

            if (!pending)
                return;

            // A failed send has already been removed from the list above, but it leaves the
            // completion record untouched.
            if (args.Sent)
            {
                string TicketNo = Common.SkipJobHelper.GetTicketNoFromJobId(args.JobId, args.dc);
                // Matches on ticket number, not job id. Among the non-deleted records, the one
                // with the latest Created wins; if none match, nothing is written.
                var dbRecord = args.dc.DynamicStatsWasteCompletions.Where(a => a.Deleted == false && a.TicketNo == TicketNo)
					.OrderByDescending(a => a.Created).FirstOrDefault();
                if (dbRecord != null)
                {
                    // Stamps local time from DateTime.Now and saves through the data context
                    // carried in the event arguments.
                    dbRecord.EmailedClientUser = DateTime.Now;
                    args.dc.SubmitChanges();
                }
            }
            
        }
		
		/// <summary>
		/// Wraps one job for the list overload with useEmailTemplate true, which selects the e-mail
		/// variants for the clients that have two layouts.
		/// </summary>
		public static MemoryStream GetSkipTicketPDFStream(Common.SkipJobHelper.SkipJobDetails details, long? jobId, string title, Common.CompanyInformation compInfo, TicketReportParams param, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			return GetSkipTicketPDFStream(new List<Common.SkipJobHelper.SkipJobDetails>() { details }, new long?[] { jobId }, title, compInfo, param, dc, dcImage, true);
		}
		
		/// <summary>
		/// Prepares each details object in place, then renders the whole list with the client's
		/// skip layout. The input objects are changed: the Pdf image fields are filled from the raw
		/// bytes, and the raw signature and photo fields are set to null. Passing the same objects
		/// in again therefore yields no signature or photo images.
		/// </summary>
		public static MemoryStream GetSkipTicketPDFStream(List<Common.SkipJobHelper.SkipJobDetails> detailsList, long?[] jobIds, string title, Common.CompanyInformation compInfo, TicketReportParams param, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, bool useEmailTemplate) {
			MemoryStream reportStream = null;
			var convertedDetails = new List<Common.SkipJobHelper.SkipJobDetails>();

            foreach (var details in detailsList)
			{
				// A raw field is converted only when it has bytes; a null raw value gives a null
				// image without calling ImageHelper.
				details.PdfCustomerSignature = details.CustomerSignature != null ? ImageHelper.CreateImage(details.CustomerSignature) : null;
				details.PdfDriverSignature = details.DriverSignature != null ? ImageHelper.CreateImage(details.DriverSignature) : null;
				details.PDFWBOperatorSigniture = details.WBOperatorSignature != null ? ImageHelper.CreateImage(details.WBOperatorSignature) : null;
				details.PdfPhoto1 = details.Photo1 != null ? ImageHelper.CreateImage(details.Photo1) : null;
				details.PdfPhoto2 = details.Photo2 != null ? ImageHelper.CreateImage(details.Photo2) : null;
						
				details.CustomerSignature = null;
				details.DriverSignature = null;
				details.WBOperatorSignature = null;
				details.Photo1 = null;
				details.Photo2 = null;

				//load attached images
				var tempImageList = dcImage.Images.Where(a => a.Deleted == false && a.Type == (Int64)StoreType.Skip && a.LookupId == details.Id).Select(a => a.ImageData).ToList();
				if (tempImageList != null)
				{
					// AssociatedImagesRaw is replaced by a new list holding every non-deleted
					// image stored under the Skip type with LookupId equal to this job's Id. A job
					// with no stored images ends up with an empty list.
					details.AssociatedImagesRaw = new List<byte[]>();
					foreach(var imageBit in tempImageList)
					{
						details.AssociatedImagesRaw.Add(imageBit);
					}

				}

				convertedDetails.Add(details);
			}

			// The client code from the companycode setting picks the layout; unlisted codes use
			// PDFSkipTicket1.
			switch (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)))
			{
				case ClientCode.BribeVel:
					{
						Modules.Skip.Tickets.PDFSkipTicket25 report = new Modules.Skip.Tickets.PDFSkipTicket25(10, 15, 10, 0, false);
						// This layout ignores the caller's title and always prints "Waste Transfer
						// Note".
						reportStream = report.GeneratePDF("Waste Transfer Note", convertedDetails, compInfo);
						break; 
					}
				case ClientCode.PRIDALIN:
					{
						Modules.Skip.Tickets.PDFSkipTicket8 report = new Modules.Skip.Tickets.PDFSkipTicket8(10, 15, 10, 0, false);
						reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
						break;
					}
				case ClientCode.VRS:
					{
						Modules.Skip.Tickets.PDFSkipTicket3 report = new Modules.Skip.Tickets.PDFSkipTicket3(10, 15, 10, 0, false);
						reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
						break;
					}
				case ClientCode.MelveNex:
					{
						Modules.Skip.Tickets.PDFSkipTicket2 report = new Modules.Skip.Tickets.PDFSkipTicket2(10, 15, 10, 0, false);
						// DeclarationText is set on the report before GeneratePDF, so it is in
						// place when the PDF is drawn.
						report.DeclarationText = SettingsHelper.LoadSetting("DeclarationText", dc);
						reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
						break;
					}
				case ClientCode.Melrozo:
					{
						Modules.Skip.Tickets.PDFSkipTicket7 report = new Modules.Skip.Tickets.PDFSkipTicket7(10, 15, 10, 0, false);
						// Like the case above, this uses the fixed "Waste Transfer Note" title. It
						// also passes the declaration text as a GeneratePDF argument instead of
						// setting a property.
						reportStream = report.GeneratePDF("Waste Transfer Note", convertedDetails, compInfo, SettingsHelper.LoadSetting("DeclarationText", dc));                 
						break;
					}
				case ClientCode.RMS:
				case ClientCode.NORNEVIA:
					{
						Modules.Skip.Tickets.PDFSkipTicket18 report = new Modules.Skip.Tickets.PDFSkipTicket18(10, 15, 10, 0, false);
						reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
						break;
					}
				case ClientCode.CalsaRel:
				{
						Modules.Skip.Tickets.PDFSkipTicket5 report = new Modules.Skip.Tickets.PDFSkipTicket5(10, 15, 10, 0, false);
						reportStream = report.GeneratePDF(title, convertedDetails, compInfo, param);
                        break;
                    	}
				case ClientCode.PFS:
					{
						Modules.Skip.Tickets.PDFSkipTicket15 report = new Modules.Skip.Tickets.PDFSkipTicket15(10, 15, 10, 0, false);
						reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
						break;
					}
				case ClientCode.CPM:
					{
						Modules.Skip.Tickets.PDFSkipTicket20 report = new Modules.Skip.Tickets.PDFSkipTicket20(10, 15, 10, 0, false);
						reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
						break;
					}
				case ClientCode.LorrovikServices:
					{
						Modules.Skip.Tickets.PDFSkipTicket12 report = new Modules.Skip.Tickets.PDFSkipTicket12(10, 15, 10, 0, false, true);
						reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
						break;
					}
				case ClientCode.TTR:
					{
						Modules.Skip.Tickets.PDFSkipTicket26_1 report = new Modules.Skip.Tickets.PDFSkipTicket26_1(10, 15, 10, 0, false);
						reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
                        break;
					}
				case ClientCode.ROC:
					{
						Modules.Skip.Tickets.PDFSkipTicket31Email report = new Modules.Skip.Tickets.PDFSkipTicket31Email(10, 15, 10, 0, false);
						reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
						break;
					}
				case ClientCode.LANSATO:
					{
                        // When useEmailTemplate is true the e-mail variant is used; otherwise
                        // PDFSkipTicket4 is built with true as its last constructor argument.
                        if (useEmailTemplate)
                        {
						    Modules.Skip.Tickets.PDFSkipTicket4_2 report = new Modules.Skip.Tickets.PDFSkipTicket4_2(10, 15, 10, 0, false);
						    reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
					    }
                        else
                        {
                            Modules.Skip.Tickets.PDFSkipTicket4 report = new Modules.Skip.Tickets.PDFSkipTicket4(10, 15, 10, 0, true);
                            reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
                        }
						break;
					}
                case ClientCode.PHR:
                    {
                        Modules.Skip.Tickets.PDFSkipTicket29 report = new Modules.Skip.Tickets.PDFSkipTicket29(10, 10, 10, 0, false);
                        reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
                        break;
                    }
				case ClientCode.Ralnerel:
					{
						// The height rule tests the converted Pdf signature fields, because the
						// raw fields were cleared in the loop above. The height is 250, plus 60
						// for any driver signature and 60 for any operator signature; for example,
						// a driver signature alone gives 310.
						int height = 250;
								
						if (convertedDetails.Any(a => a.PdfDriverSignature != null))
							height += 60;
								
						if (convertedDetails.Any(a => a.PDFWBOperatorSigniture != null))
							height += 60;
								
						Modules.Skip.Tickets.PDFSkipTicket27 report = new Modules.Skip.Tickets.PDFSkipTicket27(3, 0, 3, 0, false, height.ToString());
						reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
						break;
					}
                case ClientCode.CaltelioGrave:
                    {
                        Modules.Skip.Tickets.PDFSkipTicket21 report = new Modules.Skip.Tickets.PDFSkipTicket21(40, 15, 60, 0, false);
                        reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
                        break;
                    }
                case ClientCode.WFRenmevan:
                    {
                        Modules.Skip.Tickets.PDFSkipTicket30 report = new Modules.Skip.Tickets.PDFSkipTicket30(20, 15, 20, 20, false);
                        reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
                        break;
                    }
				case ClientCode.LanveraEarth:
					{
                        Modules.Skip.Tickets.PDFSkipTicket22 report = new Modules.Skip.Tickets.PDFSkipTicket22(20, 20, 20, 0, false);
                        reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
                        break;
					}
				case ClientCode.PelveFen:
					{
                        // With useEmailTemplate false this client gets PDFSkipTicket28; otherwise
                        // it gets the same PDFSkipTicket1 as the default.
                        if (useEmailTemplate)
                        {
						    Modules.Skip.Tickets.PDFSkipTicket1 report = new Modules.Skip.Tickets.PDFSkipTicket1(10, 15, 10, 0, false);
						    reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
					    }
                        else
                        {
                            Modules.Skip.Tickets.PDFSkipTicket28 report = new Modules.Skip.Tickets.PDFSkipTicket28(15, 25, 15, 0, true);
                            reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
                        }
						break;
					}
				default: {
						Modules.Skip.Tickets.PDFSkipTicket1 report = new Modules.Skip.Tickets.PDFSkipTicket1(10, 15, 10, 0, false);
						reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
						break;
					}
			}
			
			return reportStream;
		}
		
		/// <summary>
		/// Single-job wrapper around the list overload.
		/// </summary>
		public static MemoryStream GetMaterialTicketPDFStream(Common.MaterialJobHelper.MaterialJobDetails details, long? jobId, string title, Common.CompanyInformation compInfo, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			return GetMaterialTicketPDFStream(new List<Common.MaterialJobHelper.MaterialJobDetails>() { details }, new long?[] { jobId }, title, compInfo, dc, dcImage);
		}
		
		/// <summary>
		/// Renders material tickets with the client's layout. Unlike the skip and trade renderers,
		/// it copies the details into a new list without any image conversion.
		/// </summary>
		public static MemoryStream GetMaterialTicketPDFStream(List<Common.MaterialJobHelper.MaterialJobDetails> detailsList, long?[] jobIds, string title, Common.CompanyInformation compInfo, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			MemoryStream reportStream = null;
			var convertedDetails = new List<Common.MaterialJobHelper.MaterialJobDetails>();
			
			// Used only in one branch below, as the height string for PDFMaterialTicket15_2.
			var ticketHeight = 320;
			
			foreach (var details in detailsList) {
				convertedDetails.Add(details);
			}
				
			switch (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc))) {
				case ClientCode.MelveNex: {
					Modules.Material.Tickets.PDFMaterialTicket2 report = new Modules.Material.Tickets.PDFMaterialTicket2(10, 15,10, 0, false, compInfo);
					reportStream = report.GeneratePDF(title, convertedDetails);
					break;
				}
				
				case ClientCode.CalsaRel: {
					Modules.Material.Tickets.PDFMaterialTicket5 report = new Modules.Material.Tickets.PDFMaterialTicket5(10, 15, 10, 0, false, compInfo);
					reportStream = report.GeneratePDF(title, convertedDetails);
					break;
				}
				
				case ClientCode.LANSATO: {
					Modules.Material.Tickets.PDFMaterialTicketEmail3 report = new Modules.Material.Tickets.PDFMaterialTicketEmail3(10, 15,10, 0, false);
					reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
					break;
				}
				
				case ClientCode.Melrozo: {
					Modules.Material.Tickets.PDFMaterialTicket7 report = new Modules.Material.Tickets.PDFMaterialTicket7(10, 15, 10, 0, false, compInfo);
					reportStream = report.GeneratePDF(title, convertedDetails);
					break;
				}
				
				case ClientCode.ROC: {
					Modules.Material.Tickets.PDFMaterialTicket31Email report = new Modules.Material.Tickets.PDFMaterialTicket31Email(10, 15, 10, 0, false, compInfo);
					reportStream = report.GeneratePDF(title, convertedDetails);
					break;
				}
				
				case ClientCode.TellaLio: {
					Modules.Material.Tickets.PDFMaterialTicket11 report = new Modules.Material.Tickets.PDFMaterialTicket11(10, 15, 10, 0, false);
					reportStream = report.GeneratePDF(title, convertedDetails);
					break;
				}
				
			    case ClientCode.PFS:
			    {
			        // Reads the outlet of the first ticket only, so detailsList must not be empty
			        // in this case. A missing outlet gives layout 0, which falls to the else
			        // branch.
			        Outlet outlet = OutletHelper.GetOutletFromId(convertedDetails[0].OutletId, dc);

			        var generateTicketLayout = outlet != null ? Convert.ToInt32(outlet.TicketLayout) : 0;

			        if (generateTicketLayout == 151)
			        {
			            var report = new Modules.Material.Tickets.PDFMaterialTicket15_2(3, 0, 3, 0, false, ticketHeight.ToString());
			            reportStream = report.GeneratePDF(title, convertedDetails, compInfo, SettingsHelper.LoadSetting("printinteraction", dc));
			        }
			        else
			        {
			            var report = new Modules.Material.Tickets.PDFMaterialTicket15(10, 15, 10, 0, false);
			            reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
			        }

			        break;
			    }
				
				case ClientCode.PHR: {
					Modules.Material.Tickets.PDFMaterialTicket29 report = new Modules.Material.Tickets.PDFMaterialTicket29(10, 15, 10, 0, false);
					reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
					break;
				}
				
				case ClientCode.RMS:
				case ClientCode.NORNEVIA: {
					Modules.Material.Tickets.PDFMaterialTicket18 report = new Modules.Material.Tickets.PDFMaterialTicket18(10, 15, 10, 0, false);
					reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
					break;
				}
				
				case ClientCode.WFRenmevan: {
					Modules.Material.Tickets.PDFMaterialTicket30 report = new Modules.Material.Tickets.PDFMaterialTicket30(20, 15, 20, 20, false);
					reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
					break;
				}
				
				case ClientCode.TTR: {
					Modules.Material.Tickets.PDFMaterialTicket26 report = new Modules.Material.Tickets.PDFMaterialTicket26(20, 15, 20, 20, false);
					reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
					break;
				}
			
				case ClientCode.CaltelioGrave:
				{
					Modules.Material.Tickets.PDFMaterialTicket21 report = new Modules.Material.Tickets.PDFMaterialTicket21(40, 15, 60, 20, false);
                    // The statement setting is read with the quoted sentence as its fallback and
                    // set on the report before GeneratePDF.
                    report.MatDelStatement = SettingsHelper.LoadSettingWithDefault("materialdeltcktstatement", "All aggregate materials are produced to a quality management scheme conforming to the Quality Protocol.", dc);
					reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
					break;
				}
				
				case ClientCode.LanveraEarth: {
                    Modules.Material.Tickets.PDFMaterialTicket22 report = new Modules.Material.Tickets.PDFMaterialTicket22(20, 20, 20, 0, false);
                    reportStream = report.GeneratePDF(title, convertedDetails, compInfo);
                    break;
				}
				
				default: {
					// Fallback layout for unlisted codes; compInfo is not passed to it.
					Modules.Material.Tickets.PDFMaterialTicket1 report = new Modules.Material.Tickets.PDFMaterialTicket1(10, 15, 10, 0, false);
					reportStream = report.GeneratePDF(title, convertedDetails);
					break;
				}
			}
			
			return reportStream;
		}
		
		/// <summary>
		/// Renders weighbridge tickets with the client's layout, using the same height rules as the
		/// built-in branch of EmailWeighbridgeTicket. The copied list holds the same ticket
		/// objects, and this method does not change them.
		/// </summary>
		public static MemoryStream GetWeighbridgeTicketPDFStream(List<Common.RollPrinterHelper.PdfTicket> details, long? jobId, string title, CompanyInformation compInfo, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			MemoryStream reportStream = null;
			
			var detailsCopies = new List<Common.RollPrinterHelper.PdfTicket>();
			detailsCopies.AddRange(details);
			
			// Base 250 plus 60 for each kind of signature on any ticket: 250 with none, 310 with
			// one kind, 370 with both.
			int height = 250;

			if (detailsCopies.Any(a => a.DriverSignature != null))
				height += 60;
			
			if (detailsCopies.Any(a => a.OperatorSignature != null))
				height += 60;
						
			switch (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc))) {
				case ClientCode.MelveNex: {
					PDFTicket2 report = new PDFTicket2(3, 0, 3, 0, false, height.ToString());
					reportStream = report.GeneratePDF(detailsCopies, compInfo, SettingsHelper.LoadSetting("printinteraction", dc));
                    break;
				}
				
				case ClientCode.LANSATO: {
					PDFTicket3 report = new PDFTicket3(3, 0, 3, 0, false, height.ToString());
					reportStream = report.GeneratePDF(detailsCopies, compInfo, "");
                    break;
				}
				
				case ClientCode.Melrozo: {
					PDFTicket7 report = new PDFTicket7(3, 0, 3, 0, false, height.ToString());
					reportStream = report.GeneratePDF(detailsCopies, compInfo, "");
                    break;
				}
				
				case ClientCode.DalveDor: {
					PDFTicket92 report = new PDFTicket92(3, 0, 3, 0, false, height.ToString(), true);
					reportStream = report.GeneratePDF(detailsCopies, compInfo, "", true);
                    break;
				}
				
				case ClientCode.BrabeRioTen: {
	                var report = new PDFTicket10(3, 0, 3, 0, false, height.ToString());
	                reportStream = report.GeneratePDF(detailsCopies, compInfo, "");
	                break;
				}
				
				case ClientCode.ROC: {
					height += 190;
					
					if (detailsCopies.Any(d => d.DriverSignature != null)) {
						height += 90;
					}
					
					var report = new PDFTicket31(3, 30, 3, 0, false, height.ToString());
					reportStream = report.GeneratePDF(detailsCopies, compInfo, "");
					break;
				}
				
				case ClientCode.TellaLio: {
					var report = new PDFTicket11(3, 0, 3, 0, false, height.ToString());
					reportStream = report.GeneratePDF(detailsCopies, compInfo, "");
					break;
				}
				
				case ClientCode.PFS: {
					var report = new EmailPDFTicket15(10, 15, 10, 0, false);
					reportStream = report.GeneratePDF(detailsCopies, compInfo);
					break;
				}
				
				case ClientCode.CalsaRel: {
					var report = new EmailPDFTicket5(10, 15, 10, 0, false, height.ToString());
					reportStream = report.GeneratePDF(detailsCopies, compInfo);
					break;
				}
				
				case ClientCode.Sytezo: {
					var report = new EmailPDFTicket6(10, 15, 10, 0, false, height.ToString());
					reportStream = report.GeneratePDF(detailsCopies, compInfo);
					break;
				}
				
				case ClientCode.Cannon: {
					if (detailsCopies.Any(d => d.DriverSignature != null)) {
						height += 115;
					}
					
					if (detailsCopies.Any(d => d.OperatorSignature != null)) {
						height += 110;
					}
					
					var report = new PDFTicket32(3, 0, 3, 0, false, height.ToString());
					reportStream = report.GeneratePDF(detailsCopies, compInfo, "");
					break;
				}
				
				case ClientCode.PHR: {
					var report = new PDFTicket29(3, 0, 3, 0, false, height.ToString());
					reportStream = report.GeneratePDF(detailsCopies, compInfo, "");
					break;
				}
				
				case ClientCode.RMS:
				case ClientCode.NORNEVIA: {
					var report = new PDFTicket18(3, 0, 3, 0, false, height.ToString());
					reportStream = report.GeneratePDF(detailsCopies, compInfo, "");
					break;
				}
				
				case ClientCode.Ralnerel: {
					var report = new PDFTicket27(3, 0, 3, 0, false, height.ToString());
					reportStream = report.GeneratePDF(detailsCopies, compInfo, "");
					break;
				}
				
				case ClientCode.TTR: {
					var report = new PDFTicket26(3, 30, 3, 0, false, height.ToString());
					reportStream = report.GeneratePDF(detailsCopies, compInfo, "", SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("melvenexshowwbimages", dc), true));
					break;
				}
				
				// In this method CaltelioGrave uses narrow margins and the shared height, while
				// the e-mail path above uses wide margins and the Lanvera height.
				case ClientCode.CaltelioGrave: {
					var report = new PDFTicket21(3, 0, 3, 0, false, height.ToString());
					reportStream = report.GeneratePDF(detailsCopies, compInfo, "");
	                break;
				}
				
				case ClientCode.LanveraEarth: {
                    // Same content-based height rules as in the e-mail path, but the third
                    // GeneratePDF argument here is an empty string instead of the printinteraction
                    // setting.
                    var report = new PDFTicket22(3, 0, 3, 0, false, GetLanveraTicketHeight(detailsCopies));
                    reportStream = report.GeneratePDF(detailsCopies, compInfo, "", dc);
                    break;
				}
				
				default: {
					EmailPDFTicket1 report = new EmailPDFTicket1(3, 0, 3, 0, false);
					reportStream = report.GeneratePDF(detailsCopies, "");
                    break;
				}
			}
			
			return reportStream;
		}
		
		/// <summary>
		/// Page height for the content-based layouts, returned as a string. It starts at 500 and
		/// adds 130 for any driver signature, 130 for any operator signature, 120 if any ticket is
		/// a material ticket whose Direction is exactly "Out" (case-sensitive), and 80 if any
		/// ticket has more than one item. Each rule fires once however many tickets match, so the
		/// result ranges from 500 to 960; a driver signature plus a two-item ticket gives
		/// 500+130+80 = 710.
		/// </summary>
		public static string GetLanveraTicketHeight(List<Common.RollPrinterHelper.PdfTicket> data)
        {
            int height = 500;

			if (data.Any(d => d.DriverSignature != null)) {
				height += 130;
			}
		
			if (data.Any(d => d.OperatorSignature != null)) {
				height += 130;
			}
			
			if (data.Any(d => d.IsMaterialTicket && d.Direction == "Out")) {
				height += 120;
			}
            
            height += data.Any(a => a.TicketItems.Count > 1) ? 80 : 0;

			return height.ToString();
        }
		
		/// <summary>
		/// Single-collection wrapper around the list overload.
		/// </summary>
		public static MemoryStream GetCollectionTicketPDFStream(Common.Modules.Trade.TradeHelper.TradeJobDetails details, long? collectionId, string title, Common.CompanyInformation compInfo, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			return GetCollectionTicketPDFStream(new List<Common.Modules.Trade.TradeHelper.TradeJobDetails>() { details }, new long?[] { collectionId }, title, compInfo, dc, dcImage);
		}
		
		/// <summary>
		/// Converts each collection's signatures and photos to images in place, then renders with
		/// the client's trade layout. Only the raw photos are cleared afterward; Signature1 and
		/// Signature2 keep their bytes.
		/// </summary>
		public static MemoryStream GetCollectionTicketPDFStream(List<Common.Modules.Trade.TradeHelper.TradeJobDetails> detailsList, long?[] collectionIds, string title, Common.CompanyInformation compInfo, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			MemoryStream reportStream = null;
			
			var convertedDetails = new List<Common.Modules.Trade.TradeHelper.TradeJobDetails>();
			
			foreach (var details in detailsList) {
				details.PdfSignature1 = details.Signature1 != null ? ImageHelper.CreateImage(details.Signature1) : null;
				details.PdfSignature2 = details.Signature2 != null ? ImageHelper.CreateImage(details.Signature2) : null;
				details.PdfPhoto1 = details.Photo1 != null ? ImageHelper.CreateImage(details.Photo1) : null;
				details.PdfPhoto2 = details.Photo2 != null ? ImageHelper.CreateImage(details.Photo2) : null;
						
				details.Photo1 = null;
				details.Photo2 = null;

				convertedDetails.Add(details);
			}

			switch (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)))
			{
				case ClientCode.BribeVel: {
						Modules.Trade.Tickets.PDFTradeTicket25 report = new Modules.Trade.Tickets.PDFTradeTicket25(10, 15, 10, 0, false, compInfo);
						reportStream = report.GeneratePDF(title, convertedDetails);
						break;
					}
				case ClientCode.CPM:
					{
						Modules.Trade.Tickets.PDFTradeTicket20 report = new Modules.Trade.Tickets.PDFTradeTicket20(10, 15, 10, 0, false, compInfo);
						reportStream = report.GeneratePDF(title, convertedDetails);
						break;
					}
                case ClientCode.CalsaRel:
					{
						// This layout gets 15 as its fourth constructor argument, where the other
						// trade layouts get 0.
						Modules.Trade.Tickets.PDFTradeTicket5 report = new Modules.Trade.Tickets.PDFTradeTicket5(10, 15, 10, 15, false, compInfo);
						reportStream = report.GeneratePDF(title, convertedDetails);
						break;
					}
                case ClientCode.Ralnerel:
					{
						Modules.Trade.Tickets.PDFTradeTicket27 report = new Modules.Trade.Tickets.PDFTradeTicket27(10, 15, 10, 0, false, compInfo);
						reportStream = report.GeneratePDF(title, convertedDetails);
						break;
					}
				default:
					{
						Modules.Trade.Tickets.PDFTradeTicket1 report = new Modules.Trade.Tickets.PDFTradeTicket1(10, 15, 10, 0, false, compInfo);
						reportStream = report.GeneratePDF(title, convertedDetails);
						break;
					}
            }

            return reportStream;
		}
		
		/// <summary>
		/// Produces a duty-of-care document, trying sources in a fixed order: a signed Adobe Sign
		/// agreement, then an HTML template converted by HtmlPDFHelper, then a Crystal report, and
		/// finally a built-in layout chosen by module type and client code. The first source whose
		/// condition holds is used even if it yields nothing. In that case the empty stream created
		/// at the start is returned.
		/// </summary>
		public static MemoryStream GetDutyOfCarePDFStream(List<Common.Modules.DutyOfCare.DutyofCareHelper.PDFDutyofcareItem> details, List<int> docIds, string title, Common.CompanyInformation compInfo, HttpContext context, Templates.HtmlPDFHelper.Requester requester, string ModuleType, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {
			var reportStream = new MemoryStream();
			
			var useCrystal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false);
			var useTemplate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("dutyofcaresusewkhtmltopdf", dc), false);
			// The template setting depends on ModuleType in lower case: "skip" and "trade" each
			// have their own setting, and any other value uses the site setting.
			var selectedTemplate = ModuleType.ToLower() == "skip" ? SettingsHelper.LoadSetting("selectedskipdoctemplate", dc) : ModuleType.ToLower() == "trade" ? SettingsHelper.LoadSetting("selecteddoctemplate", dc) : SettingsHelper.LoadSetting("selectedsitedoctemplate", dc);
			var useAdobeSign = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("adobesign_enabledutyofcare", dc), false);
			
			//Adobe Sign
			if (useAdobeSign && docIds != null && docIds.Count() > 0 && AdobeSignHelper.GetAgreementSignedDate(AdobeSignType.DutyOfCare, docIds[0], dc) != null) {
				// Only the first document id is checked for a signed date and fetched; any further
				// ids are ignored in this branch.
				var document = DocumentHelper.GetDocumentData(Convert.ToString(AdobeSignHelper.GetOutAdobeSignAgreementId(AdobeSignType.DutyOfCare, docIds[0], dc)), StoreType.AdobeSign, dcImage);
				
				if (document != null) {					
					// The stream wraps the stored document bytes. A missing stored document leaves
					// the empty stream.
					reportStream = new MemoryStream(document.Data, 0, document.Data.Length);
				}
			} else if (useTemplate && selectedTemplate != "0") {
				// Details are built from docIds only when the caller did not supply them.
				if (details == null && docIds != null) {
					details = Common.Modules.DutyOfCare.DutyofCareHelper.CreatePDFDocs(docIds, ModuleType, dc);
				}
				
				// Only the first item of the template result is converted. A null template result
				// or a null conversion leaves the empty stream.
				var doc = TemplateHelper.getTemplate(Convert.ToInt32(selectedTemplate), null, details, null, "", user, true, false, null, dc);
				
				if (doc != null) {
					var body = Templates.HtmlPDFHelper.ConvertHTML(doc.FirstOrDefault(), context, requester);
					
					if (body != null) {
						reportStream = new System.IO.MemoryStream(body, 0, body.Length);
					}
				}
			} else if (useCrystal) {
				var parameters = CrystalHelper.CreateEmailParameters();
				
				// The Crystal path needs docIds with at least one entry. The first id picks the
				// company, outlet and .rpt file, and all ids are rendered after widening from int
				// to long.
				var item = Common.Modules.DutyOfCare.DutyofCareHelper.GetReportFileParams(docIds[0], dc);
				string filelocation = ReportFileHelper.GetReportRPT(ReportType.DutyOfCare, item.CompanyCode, item.Outlet, dc);
				
				var list = new List<long>();
				
				foreach (int id in docIds) {
					list.Add(Convert.ToInt64(id));
				}
				
				reportStream = PDFBase.CrystalGenericLongIdReport(list, new PDFBase.CrystalReportParams() {
					SupplierId = 0,
					CompanyId = item.CompanyId
				}, StoreType.DutyofCare, compInfo, SettingsHelper.LoadSetting("printinteraction", dc), "", filelocation, false, PDFBase.FormatType.Email, parameters, ReportType.DutyOfCare, dc);	
			} else {
				if (details == null && docIds != null) {
					details = Common.Modules.DutyOfCare.DutyofCareHelper.CreatePDFDocs(docIds, ModuleType, dc);
				}
			
				// Only "skip" and "trade" have built-in layouts. Any other module type returns the
				// empty stream.
				switch (ModuleType.ToLower()) {
					case "skip": {
					    switch (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)))
						{
							case ClientCode.BribeVel: {
							    var report = new PDFDutyOfCareHelper25(false);
							    reportStream = report.GeneratePDF(title, details, compInfo);
							    break;
							}

							default: {
								var report = new PDFDutyofcareHelper0(10, 10, 10, 50, false);
								reportStream = report.GeneratePDF(title, details, compInfo);
								break;
							}
						}
						
						break;
					}
					
					case "trade": {
						switch (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)))
						{
							case ClientCode.PHR: {
								var report = new PDFDutyofcareHelper29(10, 10, 10, 50, false);
								reportStream = report.GeneratePDF(title, details, compInfo);
								break;
							}
							case ClientCode.Ralnerel: {
								var report = new PDFDutyofcareHelper27(10, 10, 10, 50, false);
								reportStream = report.GeneratePDF(title, details, compInfo);
								break;
							}
							case ClientCode.WMR: 
							{
								var report = new PDFDutyofcareHelper17(10, 10, 10, 50, false);
								reportStream = report.GeneratePDF(title, details, compInfo);
								break;
							}
					
							case ClientCode.CPM: 
							{
								var report = new PDFDutyofcareHelper20(10, 10, 10, 50, false);
								reportStream = report.GeneratePDF(title, details, compInfo);
								break;
							}
					
							case ClientCode.BribeVel: {
						        var report = new PDFDutyOfCareHelper25(false);
						        reportStream = report.GeneratePDF(title, details, compInfo);
						        break;
					        }
							
							// These two client codes are grouped with default and get the same
							// layout.
							case ClientCode.TTR:
							case ClientCode.PelveFen:
							default: {
								var report = new PDFDutyofcareHelper0(10, 10, 10, 50, false);
								reportStream = report.GeneratePDF(title, details, compInfo);
								break;
							}
						}
						break;
					}
					
					default: {
						break;
					}
				}
			}
			
			return reportStream;
		}
		
		/// <summary>
		/// Builds one combined ticket stream for many jobs of one event type. With Crystal, null
		/// ids are dropped and the first remaining id chooses the company and .rpt file, so at
		/// least one non-null id is needed. Without Crystal, the skip, material and trade branches
		/// call .Value on every id, which throws InvalidOperationException on a null entry, while
		/// the weighbridge and RMC branches skip nulls. An event type not handled here returns an
		/// empty stream.
		/// </summary>
		public static MemoryStream GetTransactionsTicketsStreamForType(long?[] jobIds, EventType _eventType, string user, string dcConnStr, string dcImgConnStr, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {	
			var compInfo = SettingsHelper.LoadCompanyInfo(dc);
			
			var reportStream = new MemoryStream();
			
			bool useCrystal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false);
			
			var list = new List<long>();
			
			if (useCrystal) {
				foreach (var jobId in jobIds)
					if (jobId != null)
						list.Add(jobId.Value);
			}
			
			switch (_eventType) {
				case EventType.SkipTicket: {				
					if (useCrystal) {
						var codes = Common.SkipJobHelper.GetCompanyCodeForTicket(list[0], dc);
					
						var filelocation = ReportFileHelper.GetReportRPT(ReportType.SkipTicket, codes.CompanyCode, codes.Outlet, dc);
					
						// The Crystal calls in this method take company information from
						// GetCompanyInfoFromOutletCode with a null outlet code instead of
						// compInfo. They read the setting key printinteration and use a fresh
						// CreateEmailParameters dictionary.
						reportStream = PDFBase.CrystalGenericLongIdReport(list, new PDFBase.CrystalReportParams() {
							SupplierId = 0,
							CompanyId = codes.CompanyId
						}, StoreType.Skip, CompanyHelper.GetCompanyInfoFromOutletCode(null, dc), SettingsHelper.LoadSetting("printinteration", dc), "", filelocation, false, PDFBase.FormatType.Email, CrystalHelper.CreateEmailParameters(), ReportType.SkipTicket, dc);
					
					} else {				
						var details = new List<Common.SkipJobHelper.SkipJobDetails>();
						
						foreach (var jobId in jobIds)
							details.Add(Common.SkipJobHelper.GetSkipJobDetailedByTransaction(jobId.Value, true, dc, dcImage));
					
						// Uses the list overload with default TicketReportParams and
						// useEmailTemplate true, so clients with two skip layouts get the e-mail
						// variant.
						reportStream = GetSkipTicketPDFStream(details, jobIds, "Skip Ticket", compInfo, new TicketReportParams(), dc, dcImage, true);
					}
					
					break;
				}
								
				case EventType.MaterialTicket: {
					if (useCrystal) {
						var codes = Common.MaterialJobHelper.GetCompanyCodeForTicket(list[0], dc);
						
						string filelocation = ReportFileHelper.GetReportRPT(ReportType.MaterialTicket, codes.CompanyCode, codes.Outlet, dc);
					
						reportStream = PDFBase.CrystalGenericLongIdReport(list, new PDFBase.CrystalReportParams() {
							SupplierId = 0,
							CompanyId = codes.CompanyId
						}, StoreType.Material, CompanyHelper.GetCompanyInfoFromOutletCode(null, dc), SettingsHelper.LoadSetting("printinteration", dc), "", filelocation, false, PDFBase.FormatType.Email, CrystalHelper.CreateEmailParameters(), ReportType.MaterialTicket, dc);
					
					} else {		
						var details = new List<Common.MaterialJobHelper.MaterialJobDetails>();
						
						foreach (var jobId in jobIds)
							details.Add(Common.MaterialJobHelper.GetMaterialJobDetailedByTransaction(jobId.Value, dc, dcImage));
						
						reportStream = GetMaterialTicketPDFStream(details, jobIds, "Material Ticket", compInfo, dc, dcImage);
					}

					break;
				}
				
				case EventType.WeighbridgeTicket: {
					if (useCrystal) {
						var codes = Common.WeighbridgeHelper.GetCompanyCodeForTicket(list[0], dc);
						
						string filelocation = ReportFileHelper.GetReportRPT(ReportType.WBTicket, codes.CompanyCode, codes.Outlet, dc);
					
						reportStream = PDFBase.CrystalGenericLongIdReport(list, new PDFBase.CrystalReportParams() {
							SupplierId = 0,
							CompanyId = codes.CompanyId
						}, StoreType.WBTicket, CompanyHelper.GetCompanyInfoFromOutletCode(null, dc), SettingsHelper.LoadSetting("printinteration", dc), "", filelocation, false, PDFBase.FormatType.Email, CrystalHelper.CreateEmailParameters(), ReportType.WBTicket, dc);
					
					} else {
						var details = new List<Common.RollPrinterHelper.PdfTicket>();
					
						var jobIdPerTransaction = new List<long>();
						
						foreach (var jobId in jobIds)
							if(jobId.HasValue)
								jobIdPerTransaction.Add(jobId.Value);
						
						details = RollPrinterHelper.GetTicketReportByTransactions(jobIdPerTransaction, SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbmultiitemmultiticket", dc), false), SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbmultiitemsingleticket", dc), false), user, dc, dcImage);
										
						reportStream = GetWeighbridgeTicketPDFStream(details, null, "Weighbridge Ticket", compInfo, dc, dcImage);
					}
					
					break;
				}
				
				case EventType.TradeCollection: {
					if (useCrystal) {
						var codes = Common.Modules.Trade.TradeHelper.GetCompanyCodeForTicket(list[0], dc);
					
						string filelocation = ReportFileHelper.GetReportRPT(ReportType.TradeTicket, codes.CompanyCode, codes.Outlet, dc);
					
						reportStream = PDFBase.CrystalGenericLongIdReport(list, new PDFBase.CrystalReportParams() {
							SupplierId = 0,
							CompanyId = codes.CompanyId
						}, StoreType.Collection, CompanyHelper.GetCompanyInfoFromOutletCode(null, dc), SettingsHelper.LoadSetting("printinteration", dc), "", filelocation, false, PDFBase.FormatType.Email, CrystalHelper.CreateEmailParameters(), ReportType.TradeTicket, dc);
					
					} else {
						var details = new List<Common.Modules.Trade.TradeHelper.TradeJobDetails>();
						
						foreach (var jobId in jobIds)
							details.Add(Common.Modules.Trade.TradeHelper.GetJobDetails(jobId.Value, dc, dcImage));
						
						reportStream = GetCollectionTicketPDFStream(details, jobIds, "Trade Ticket", compInfo, dc, dcImage);
					}
					break;
				}
				
				case EventType.RMCTicket: {
					if (useCrystal) {
                        var codes = Common.Modules.RMC.RMCJobHelper.GetCompanyCodeForTicket(list[0], dc);
                        var comp = CompanyHelper.GetCompanyDetails("", codes.CompanyCode, dc);
                        string filelocation = ReportFileHelper.GetReportRPT(ReportType.RMC, codes.CompanyCode, codes.Outlet, dc);
                        var printInteraction = SettingsHelper.LoadSetting("printinteration", dc);

                        // Only this Crystal branch falls back to "full" for an empty print
                        // interaction. It also uses company details looked up by the codes'
                        // company code.
                        if (string.IsNullOrEmpty(printInteraction))
                            printInteraction = "full";
					
                        reportStream = PDFBase.CrystalGenericLongIdReport(list, 
                            new PDFBase.CrystalReportParams() {
                                SupplierId = 0,
                                CompanyId = codes.CompanyId
                            }, StoreType.RMCJob, comp, printInteraction,
                             "", filelocation, false, PDFBase.FormatType.Email, 
                             CrystalHelper.CreateEmailParameters(), ReportType.RMC, dc);
                    } else {
						var details = new List<Common.Modules.RMC.RMCOutstandingTicketsHelper.OutstandingTicketsJobData>();
						
						foreach (var jobId in jobIds)
							if(jobId.HasValue)
								details.Add(Common.Modules.RMC.RMCOutstandingTicketsHelper.GetTicketData(jobId.Value, "App Service", dc, dcImage));
						
						// These static PDFBase values are set before rendering and stay in effect
						// for later reports. AttachTickets falls back to false.
						PDFBase.TableHeaderFontSize = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("reportheadfontsize", dc), 8);
						PDFBase.TableContentFontSize = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("reportcontentfontsize", dc), 7);
						PDFBase.AttachTickets = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("attachticketstoinvoice", dc), false);
						
						switch (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)))
						{
							// Both cases build the same layout and return its stream straight from
							// the switch.
							case ClientCode.BrabeRioTen: {
	                            var report = new Modules.RMC.Tickets.PDFTicket1(10, 15, 10, 0, false);
	                            return report.GeneratePDF(@"RMC Ticket", details);
							}
							
							default: {
								var report = new Modules.RMC.Tickets.PDFTicket1(10, 15, 10, 0, false);
					            return report.GeneratePDF(@"RMC Ticket", details);
							}
						}
                    }

					break;
				}
			}
			
			return reportStream;
		}
		
		/// <summary>
		/// Single-job counterpart of GetTransactionsTicketsStreamForType for skip, material and
		/// weighbridge events. With Crystal, a null jobId becomes id -1, and any other event type
		/// keeps the skip report and store types with empty company codes. Without Crystal, skip
		/// and material need a non-null jobId, weighbridge accepts null and passes an empty id
		/// list, and other event types return an empty stream.
		/// </summary>
		public static MemoryStream GetTransactionTicketStream(long? jobId, EventType _eventType, string user, string dcConnStr, string dcImgConnStr, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage) {	
			var compInfo = SettingsHelper.LoadCompanyInfo(dc);
			
			var reportStream = new MemoryStream();
			
			if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false)) {	
				var parameters = CrystalHelper.CreateEmailParameters();
			
				var codes = new ReportFileParams();
				var reportType = ReportType.SkipTicket;
				var storeType = StoreType.Skip;
				
				Int64 id = -1;
				
				if (jobId != null) {
					id = (long)jobId;
				}
				
				var list = new List<Int64>();
				list.Add(id);
				
				bool useDotMatrix = false;
				
				switch (_eventType) {
					case EventType.SkipTicket: {
						codes = Common.SkipJobHelper.GetCompanyCodeForTicket(list[0], dc);
						useDotMatrix = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportuseskipdotmatrix", dc), false);
						reportType = ReportType.SkipTicket;
						storeType = StoreType.Skip;
						break;
					}
					
					case EventType.MaterialTicket: {
						codes = Common.MaterialJobHelper.GetCompanyCodeForTicket(list[0], dc);
						useDotMatrix = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportusematerialdotmatrix", dc), false);
						reportType = ReportType.MaterialTicket;
						storeType = StoreType.Material;
						break;
					}
					
					case EventType.WeighbridgeTicket: {
						codes = Common.WeighbridgeHelper.GetCompanyCodeForTicket(list[0], dc);
						useDotMatrix = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportuseweighbridgedotmatrix", dc), false);
						reportType = ReportType.WBTicket;
						storeType = StoreType.WBTicket;
						break;
					}
				}
				
				string filelocation = ReportFileHelper.GetReportRPT(reportType, codes.CompanyCode, codes.Outlet, dc);
				
				// Dot-matrix output is a string encoded as UTF-8. GetDotMatrixSettings receives an
				// empty user name here.
				if (useDotMatrix) {
					//Crystal
					var printer = PDFBase.CrystalGenerateTicketHtml(list, new PDFBase.CrystalReportParams() {
						SupplierId = 0,
						CompanyId = codes.CompanyId
					}, compInfo, SettingsHelper.LoadSetting("printinteraction", dc), "", filelocation, parameters, GetDotMatrixSettings("", dc), SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("crystalreports_forceoledbadodriverconversion", dc), false), dc);
					
					reportStream =  new MemoryStream(Encoding.UTF8.GetBytes(printer));
					
				} else {
					reportStream = PDFBase.CrystalGenericLongIdReport(list, new PDFBase.CrystalReportParams() {
						SupplierId = 0,
						CompanyId = codes.CompanyId
					}, storeType, compInfo, SettingsHelper.LoadSetting("printinteraction", dc), "", filelocation, false, PDFBase.FormatType.Email, parameters, reportType, dc);
				}
							
            } else {							
                switch (_eventType) {
					case EventType.SkipTicket: {
						var details = Common.SkipJobHelper.GetSkipJobDetailedByTransaction(jobId.Value, true, dc, dcImage);
						// Uses the single-job wrapper, so the e-mail variant layouts apply to
						// clients that have two.
						reportStream = GetSkipTicketPDFStream(details, jobId, "Skip Ticket", compInfo, new TicketReportParams(), dc, dcImage);
						break;
					}
					
					case EventType.MaterialTicket: {
						var details = Common.MaterialJobHelper.GetMaterialJobDetailedByTransaction(jobId.Value, dc, dcImage);
						reportStream = GetMaterialTicketPDFStream(details, jobId, "Material Ticket", compInfo, dc, dcImage);
						break;
					}
					
					case EventType.WeighbridgeTicket: {
						var jobIds = new List<long>();
						var details = new List<Common.RollPrinterHelper.PdfTicket>();
						
						if (jobId.HasValue)
							jobIds.Add(jobId.Value);
						
						details = RollPrinterHelper.GetTicketReportByTransactions(jobIds, SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbmultiitemmultiticket", dc), false), SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbmultiitemsingleticket", dc), false), user, dc, dcImage);
										
						reportStream = GetWeighbridgeTicketPDFStream(details, jobId, "Weighbridge Ticket", compInfo, dc, dcImage);
						break;
					}
				}
                
            }
		    
		    return reportStream;
		}
		
		/// <summary>
		/// Dot-matrix layout settings, each read from a setting with a fallback: font size "10pt",
		/// line height 4.2, text area height 150 and width 195, with both print-style flags false.
		/// The user is copied into CurrentUser unchanged.
		/// </summary>
		public static Common.RollPrinterHelper.TextTicketSettings GetDotMatrixSettings(string user, ZalroniaDataContext dc) {
			return new Common.RollPrinterHelper.TextTicketSettings() { 
				FontSize = SettingsHelper.LoadSettingWithDefault("wbticketfontsize", "10pt", dc), 
				LineHeight = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("wbtickettineheight", dc), 4.2m), 
				TextAreaHeight = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("wbtickettextareaheight", dc), 150m), 
				TextAreaWidth = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("wbtickettextareawidth", dc), 195m), 
				UseVbScriptPrint = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbusevbscriptprint", dc), false), 
				CurrentUser = user,
				UseItextSharpOutputStyle = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportuseitextsharpdotmatrix", dc), false)
			};
		}
		
		/// <summary>
		/// Options passed through to the skip ticket layouts; only the CalsaRel layout receives it.
		/// </summary>
		public class TicketReportParams {
			public bool ShowTermsAndConditions {get;set;}
		}
	}
}
