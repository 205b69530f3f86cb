/*
 * Manages the batch plants an outlet uses for ready-mix jobs: it lists and soft-deletes plants,
 * picks a plant for a job, and sends, deletes, exports and receives job data over one of two
 * connection kinds. Most entry points load the record by id, read the plant's ConnectType and
 * switch on it. The PIL kind exchanges CSV files through folders named in ExtReference1 to
 * ExtReference3. The CommandSeries kind builds a CallProperties from the plant's port, server and
 * version and passes it to CommandSeriesHelper. Job progress is kept in RMCJob fields such as
 * SelectedBatchPlantId, SendingToPlant, SentToPlant, PlantLastMessage and PlantCompleted, saved
 * through the shared data context; export and delete do nothing until a plant has been selected,
 * which SendJobToBatchPlant does.
 */
using System;
using System.Linq;
using Zalronia.DataBase;
using System.Data.Linq.SqlClient;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZalroniaStoreDatabase;
using Zalronia.Core.Modules.RMC;
using FenbeNia.Modules.RMC.BatchPlants.CommandSeries;
using FenbeNia.Messaging;
using System.Data.Linq;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using FenbeNia.External;
using Zalronia.Core;
using Core = Zalronia.Core;

namespace FenbeNia.Modules.RMC.BatchPlants
{
    /// <summary>
    /// Holds only static methods and the nested selector type; every bit of state is read from and
    /// written to the data contexts passed in.
    /// </summary>
    public class BatchPlantHelper
    {
		/// <summary>
		/// Soft delete: the row stays and only the Deleted flag and audit stamps change. An unknown
		/// id is ignored without error.
		/// </summary>
		public static void DeleteBatchPlant(int id, string user, ZalroniaDataContext dc)
		{
			BatchPlant t = dc.BatchPlants.FirstOrDefault(a => a.Id == id);
			if (t != null)
			{
				t.Deleted = true;
				t.LastModified = DateTime.Now;
				t.LastModifiedBy = user;
				dc.SubmitChanges();
			}
		}
		/// <summary>
		/// Uses the BatchPlantOutlets link table and skips deleted links, links with no plant and
		/// deleted plants. No Distinct is applied, so a plant joined by two live links appears
		/// twice.
		/// </summary>
		public static List<BatchPlant> GetBatchPlants(int outletId, ZalroniaDataContext dc)
		{
			return dc.BatchPlantOutlets.Where(a => a.Deleted == false && a.BatchPlant != null && a.BatchPlant.Deleted == false && a.OutletId == outletId).Select(a => a.BatchPlant).ToList();
		}
		/// <summary>
		/// Does not filter on Deleted, so a soft-deleted plant is still returned; null when no row
		/// matches.
		/// </summary>
		public static BatchPlant GetBatchPlant(int id, ZalroniaDataContext dc)
		{
			return dc.BatchPlants.FirstOrDefault(a => a.Id == id);
		}
		/// <summary>
		/// Returns a selector with Plants filled only when no plant was passed in and the outlet
		/// has more than one live plant, so the caller can ask the user and call again with
		/// selectedPlantId. Every other path returns an empty selector. A missing job, or one whose
		/// SentToPlant is already set, is left untouched.
		/// </summary>
		public static BatchPlantSelector SendJobToBatchPlant(long rmcJobId, bool direct, int? selectedPlantId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
		{
			RMCJob t = dc.RMCJobs.FirstOrDefault(a => a.Id == rmcJobId);
			if (t != null && t.SentToPlant == null)
			{
				Outlet outlet = t.Outlet;
				// The weighbridge job's outlet, when present, takes precedence over the job's own
				// outlet when looking for plants.
				if (t.WeighbridgeJob != null && t.WeighbridgeJob.Outlet != null)
				{
					outlet = t.WeighbridgeJob.Outlet;
				}

				BatchPlant plant = null;
				if (selectedPlantId == null)
				{
					List<BatchPlant> plants = BatchPlantHelper.GetBatchPlants(outlet.Id, dc);
					// Example: two live plants return the list and save nothing. Zero plants leave
					// plant null, so no plant id is stored, yet the log entry and mix update below
					// still run.
					if (plants.Count > 1)
					{
						return new BatchPlantSelector()
						{
							Plants = plants.Select(a => new BatchPlantSelector.BatchClass
							{
								Id = a.Id,
								Code = a.Code,
								Name = a.Name,
								Ref1 = a.ExtReference1
							}).ToList()
						};
					}
					else if(plants.Count == 1)
					{
						plant = plants.First();
					}
				}
				else
				{
					// An explicit id goes through GetBatchPlant, which checks neither the outlet
					// link nor the Deleted flag.
					plant = BatchPlantHelper.GetBatchPlant(selectedPlantId.Value, dc);
				}

				if (plant != null)
				{
					// Saved at once, ahead of the logging, mix update and send steps, so the
					// choice is stored even if one of those throws.
					t.SelectedBatchPlantId = plant.Id;
					dc.SubmitChanges();
				}

				LoggedDataHelper.Log(Core.LogAction.File, string.Format("Ticket {0} Sending to batch plant", t.TicketNo), t.RMCOrder.AccountId, t.RMCOrder.AddressId, t.Id.ToString(), Core.LogType.RMCOperation, user, dc, true);

				RMCJobHelper.UpdateMixQuantities(t, user, dc);

				// Only a job whose scheduled vehicle is mobile posts a message, on a queue whose
				// connection text comes from a stored setting.
				if (t.VehicleSchedule != null && t.VehicleSchedule.Vehicle != null && t.VehicleSchedule.Vehicle.IsMobile)
				{
					ZalroniaMessageContext cn = new ZalroniaMessageContext(SettingsHelper.LoadSetting("appservicemessagequeconn", dc));
					ExternalMQConcreteHelper.SendBatchingPlantAssigned(t.Id, dc, cn);
				}

				if (direct == false)
				{
					// Queue this up for batch plant extension for below action
					t.SendingToPlant = DateTime.Now;
					// PlantLastMessage holds the enum's string value rather than a number, so
					// readers must compare against the same string value.
					t.PlantLastMessage = Core.Modules.RMC.BatchPlant.CommandSeries.BatchStatusType.FlaggedToSendToBatchPlant.GetStringValue();
					dc.SubmitChanges();
				}
				else
				{
					// On the direct path a job with no plant, or a plant with no ConnectType, is
					// skipped without error; a connect type other than the two below only reaches
					// the save.
					if (plant != null && plant.ConnectType != null)
					{
						switch ((BatchPlantConnectType)plant.ConnectType)
						{
							case BatchPlantConnectType.PIL:
								// Passing false writes the CSV to the plant folders; the returned
								// stream is not used here.
								SendJobViaPILFile(t, plant, false, user, dc);
								break;
							case BatchPlantConnectType.CommandSeries:
								SendJobViaCommandSeries(t, plant, user, dc, dcImage);
								break;
						}
						dc.SubmitChanges();
					}
				}
			}
			return new BatchPlantSelector();
		}

		/// <summary>
		/// Needs a selected plant, otherwise nothing changes. PIL plants get only the status
		/// change; CommandSeries plants are also sent a delete command.
		/// </summary>
		public static void DeletJobFromBatchPlant(long rmcJobId, bool markAsNotScheduled, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
		{
			RMCJob t = dc.RMCJobs.FirstOrDefault(a => a.Id == rmcJobId);
			if (t != null && t.SelectedBatchPlantId != null)
			{
				if (markAsNotScheduled == true)
				{
					// Queue this up for batch plant extension for below action
					t.SendingToPlant = null;
				}

				// The status is saved before any remote call, so it stays recorded even if the
				// send fails.
				t.PlantLastMessage = Core.Modules.RMC.BatchPlant.CommandSeries.BatchStatusType.AwaitingDelete.GetStringValue();
				dc.SubmitChanges();

				BatchPlant plant = BatchPlantHelper.GetBatchPlant(t.SelectedBatchPlantId.Value, dc);
				if (plant != null && plant.ConnectType != null)
				{
					switch ((BatchPlantConnectType)plant.ConnectType)
					{
						case BatchPlantConnectType.PIL:

							break;
						case BatchPlantConnectType.CommandSeries:
							// The run is built from the job's BatchPlant relation and retagged as
							// a delete before it is sent.
							var cs = BatchPlantHelper.GetCommandSeriesRun(rmcJobId, user, dc);
							cs.RunType = Core.Modules.RMC.BatchPlant.CommandSeries.MessageType.DeleteJob;
							CommandSeriesHelper.SendDeleteJob(cs, user, dc, dcImage);
							break;
					}
				}
			}
		}

		/// <summary>
		/// A job already marked PlantCompleted is left unchanged. Clearing SentToPlant reopens the
		/// guard in SendJobToBatchPlant, and the status is set to the same flagged value the
		/// deferred send uses.
		/// </summary>
		public static void ReSendJobToBatchPlant(long rmcJobId, string user, ZalroniaDataContext dc)
		{
			RMCJob t = dc.RMCJobs.FirstOrDefault(a => a.Id == rmcJobId);
			if (t != null && t.PlantCompleted == null)
			{
				// Queue this up for batch plant extension for below action
				t.SendingToPlant = DateTime.Now;
				t.SentToPlant = null;
				t.PlantLastMessage = Core.Modules.RMC.BatchPlant.CommandSeries.BatchStatusType.FlaggedToSendToBatchPlant.GetStringValue();
				dc.SubmitChanges(); 
				
				LogHelper.Log(Core.LogAction.Created, string.Format("{0} reset to resend to batch plant", t.TicketNo), t.RMCOrder.AccountId, t.RMCOrder.AddressId, t.Id.ToString(), Core.LogType.RMCOperation, dc);
			}
		}

		/// <summary>
		/// Only PIL plants yield a stream: the CSV is built in memory and returned without writing
		/// files or stamping SentToPlant. CommandSeries plants are sent straight away and, like
		/// every other case, the method returns null.
		/// </summary>
		public static Stream ExportJobToBatchPlant(long rmcJobId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
		{
			RMCJob t = dc.RMCJobs.FirstOrDefault(a => a.Id == rmcJobId);
			if (t != null && (t.SelectedBatchPlantId != null))
			{
				BatchPlant plant = BatchPlantHelper.GetBatchPlant(t.SelectedBatchPlantId.Value, dc);
				if (plant != null && plant.ConnectType != null)
				{
					switch ((BatchPlantConnectType)plant.ConnectType)
					{
						case BatchPlantConnectType.PIL:
							return SendJobViaPILFile(t, plant, true, user, dc);
						case BatchPlantConnectType.CommandSeries:
							SendJobViaCommandSeries(t, plant, user, dc, dcImage);
							break;
					}
					dc.SubmitChanges();
				}
			}
			return null;
		}

		/// <summary>
		/// With a job id, asks that job's CommandSeries plant for its data; PIL plants do nothing
		/// on this path. Without an id, it walks every non-deleted plant that has a connect type
		/// and reads result files for each PIL plant.
		/// </summary>
		public static void ReceiveJobFromBatchPlant(long? jobId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
		{
			if (jobId != null)
			{
				RMCJob t = dc.RMCJobs.FirstOrDefault(a => a.Id == jobId);
				if (t != null && t.BatchPlant != null)
				{
					BatchPlant plant = t.BatchPlant;
					switch ((BatchPlantConnectType)plant.ConnectType.Value)
					{
						case BatchPlantConnectType.PIL:
							break;
						case BatchPlantConnectType.CommandSeries:
							CommandSeriesHelper.SendGetData(BatchPlantHelper.GetCommandSeriesRun(jobId.Value, user, dc), user, dc, dcImage);
							break;
					}
				}
			}
			else
			{
				var plants = dc.BatchPlants.Where(a => a.Deleted == false && a.ConnectType != null);
				foreach (var plant in plants)
				{
					switch ((BatchPlantConnectType)plant.ConnectType)
					{
						case BatchPlantConnectType.PIL:
							ReceiveJobViaPILFile(plant, user, dc);
							break;
						case BatchPlantConnectType.CommandSeries:							
							if (jobId != null)
							{
								CommandSeriesHelper.SendGetData(BatchPlantHelper.GetCommandSeriesRun(jobId.Value, user, dc), user, dc, dcImage);
							}
							break;
					}
				}			
			}
		}

		/// <summary>
		/// Builds a two-row CSV, a header and one data row, for the job's first live item whose
		/// product has an aggregate type. With returnStream true the CSV comes back as a stream;
		/// otherwise it goes to the folders and null is returned. Nothing happens when
		/// ExtReference1 is empty.
		/// </summary>
		private static Stream SendJobViaPILFile(RMCJob job, BatchPlant plant, bool returnStream, string user, ZalroniaDataContext dc)
		{
			string fileLocation = "";
			string fileLocationServer = "";

			if (!string.IsNullOrEmpty(plant.ExtReference1))
			{
				fileLocation = ""; 
				fileLocationServer = ""; 

				// Both folders are created before the try block, so an error here reaches the
				// caller instead of being logged.
				if (!Directory.Exists(plant.ExtReference1))
				{
					Directory.CreateDirectory(plant.ExtReference1);
				}
				if (!Directory.Exists(plant.ExtReference2))
				{
					Directory.CreateDirectory(plant.ExtReference2);
				}
				try
				{
					// Only one item is exported. A job with no qualifying item writes no file and
					// logs nothing.
					RMCJobItem rmcJobItem = job.RMCJobItems.FirstOrDefault(a => a.Deleted == false && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId != null);
					if (rmcJobItem != null)
					{
						CsvBuilder csv = new CsvBuilder();

						string orderNumber = "";
						string truckCode = "";						
						string deliveryAddress = "";
						decimal qty = 0;
						// The weighbridge vehicle's registration is preferred over the scheduled
						// vehicle's; blank when neither exists.
						if (job.WeighbridgeJob != null && job.WeighbridgeJob.Vehicle != null)
						{
							truckCode = job.WeighbridgeJob.Vehicle.Registration;
						}
						else if (job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null)
						{
							truckCode = job.VehicleSchedule.Vehicle.Registration;
						}

						// Weighbridged units win over the ordered Qty; for example, 7.5 weighed
						// against 8 ordered gives "7.5". Zero is used when neither is set.
						if (rmcJobItem.WeighbridgeJobItem != null && rmcJobItem.WeighbridgeJobItem.QtyUnits != null)
						{
							qty = rmcJobItem.WeighbridgeJobItem.QtyUnits.Value;
						}
						else if (rmcJobItem.Qty != null)
						{
							qty = rmcJobItem.Qty.Value;
						}

						deliveryAddress = AddressHelper.GetAddressStringFromAddressDetails("", job.RMCOrder.DeliveryAddressLine1, job.RMCOrder.DeliveryAddressLine2, job.RMCOrder.DeliveryAddressLine3, job.RMCOrder.DeliveryAddressLine4, "", job.RMCOrder.DeliveryAddressPostcode);
						csv.AppendRecord(new object[] { "CustomerCode", "DocketNumber", "CustomerName", "CustomerAddress", "TruckCode", "RecipeCode", "Quantity", "Slump", "Radial", "OrderNumber" });
						// Values follow the header order. The Radial column takes orderNumber,
						// which is not assigned above, and OrderNumber takes the order's OrderNo.
						csv.AppendRecord(new object[] { job.RMCOrder.Account != null ? job.RMCOrder.Account.AccountNo : "", job.TicketNo, job.RMCOrder.DeliveryAddressName, deliveryAddress, truckCode, rmcJobItem.BatchBookRef, qty.ToString(), RMCSlumpHelper.GetSlumpCodeFromId(rmcJobItem.SlumpId, dc), orderNumber, job.RMCOrder.OrderNo});

						if (returnStream == true)
						{
							// Encoding.ASCII turns characters outside ASCII into '?'.
							var datas = Encoding.ASCII.GetBytes(csv.ToString());
							return new System.IO.MemoryStream(datas);
						}
						else
						{
							// Example: job 1234 with ticket T55 gives "1234-T55.csv".
							// ReceiveJobViaPILFile reads the job id back from the text before the
							// first hyphen, so this prefix must keep that form.
							string fileName = string.Format("{0}-{1}.csv", job.Id, job.TicketNo);
							fileLocation = string.Format(@"{0}\{1}", plant.ExtReference1, fileName);
							fileLocationServer = string.Format(@"{0}\{1}", plant.ExtReference2, fileName);
							// If either copy already exists nothing is written and no sent stamp
							// is set; each existing file is logged as an error instead.
							if (!File.Exists(fileLocation) && !File.Exists(fileLocationServer))
							{
								using (StreamWriter sw = File.AppendText(fileLocation))
								{
									sw.Write(csv);
								}
								// The file is written locally and then copied without overwrite;
								// the local file is removed only once the copy exists.
								File.Copy(fileLocation, fileLocationServer, false);
								if (File.Exists(fileLocationServer))
								{ 
									File.Delete(fileLocation);
								}
								job.SentToPlant = DateTime.Now;
								plant.LastSentOut = DateTime.Now;
								dc.SubmitChanges();

								string logMsg = string.Format("Batch Plant File write sent, ticket {0}, plant: {1}, location {2}", job.TicketNo, plant.Code, fileLocation);
								LogHelper.Log(Core.LogAction.Imported, logMsg, job.RMCOrder.AccountId, job.RMCOrder.AddressId, job.Id.ToString(), Core.LogType.RMCOperation, dc);
							}
							else
							{
								if (File.Exists(fileLocation))
								{
									string logMsg = string.Format("Batch Plant File write failed, ticket {0}, file a exists: ", job.TicketNo, plant.Code, fileLocation);
									LogHelper.Log(Core.LogAction.Error, logMsg, job.RMCOrder.AccountId, job.RMCOrder.AddressId, job.Id.ToString(), Core.LogType.RMCOperation, dc);
								}
								if (File.Exists(fileLocationServer))
								{
									string logMsg = string.Format("Batch Plant File write failed, ticket {0}, file b exists: ", job.TicketNo, plant.Code, fileLocationServer);
									LogHelper.Log(Core.LogAction.Error, logMsg, job.RMCOrder.AccountId, job.RMCOrder.AddressId, job.Id.ToString(), Core.LogType.RMCOperation, dc);
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Any failure in the try block is logged with the ticket and path and not
					// rethrown, so the caller sees no error.
					string logMsg = string.Format("Batch Plant File write failed, ticket {0}, reason: {1}, location {2}", job.TicketNo, ex.Message, fileLocation);
					LogHelper.Log(Core.LogAction.Error, logMsg, job.RMCOrder.AccountId, job.RMCOrder.AddressId, job.Id.ToString(), Core.LogType.RMCOperation, dc);
				}
			}
			return null;
		}

		/// <summary>
		/// Reads result CSVs from the folder in ExtReference3. The first line is skipped as a
		/// header. Each later line is used only when it splits into exactly six comma fields:
		/// quantity at index 1, slump at 3, completion time at 4 and batch reference at 5. Example:
		/// a row a,7.5,b,S3,&lt;time&gt;,B9 sets PlantQty 7.5, PlantSlump "S3" and PlantBatchRef
		/// "B9".
		/// </summary>
		private static void ReceiveJobViaPILFile(BatchPlant plant, string user, ZalroniaDataContext dc)
		{
			if (!string.IsNullOrEmpty(plant.ExtReference3))
			{
				if (Directory.Exists(plant.ExtReference3))
				{
					foreach (string file in Directory.GetFiles(plant.ExtReference3))
					{
						// Becomes true when any row in the file is stored; that decides whether
						// the file moves to Archive or Error.
						bool success = false;
						using (StreamReader sr = new StreamReader(file))
						{
							bool firstLine = true;
							string line;
							while ((line = sr.ReadLine()) != null)
							{
								if (firstLine == false)
								{
									string[] headers = line.Split(new char[1] { ',' });

									string strQty = "";
									string strDateTime = "";
									string jobId = "";
									string strSlump = "";
									string strBatchRef = "";

									// A row with any other field count leaves quantity and time
									// empty, so it fails the parse check below and is logged as a
									// failure.
									if (headers.Length == 6)
									{
										strQty = headers[1];
										strDateTime = headers[4];

										strSlump = headers[3];
										strBatchRef = headers[5];
									}

									// The id comes from the file name, not the row, so every row
									// in a file updates the same job and the last good row's
									// values win.
									jobId = file.Substring(file.LastIndexOf(@"\") + 1).Split(new char[1] { '-' })[0];
									long parsedJobId;
									if (!string.IsNullOrEmpty(jobId) && long.TryParse(jobId, out parsedJobId))
									{
										RMCJob t = dc.RMCJobs.FirstOrDefault(a => a.Id == parsedJobId);

										// A non-numeric prefix or an unknown job id skips the row
										// without any log entry.
										if (t != null)
										{
											DateTime plantCompleted;
											decimal plantQty;
											if (!string.IsNullOrEmpty(strQty) && !string.IsNullOrEmpty(strDateTime) && DateTime.TryParse(strDateTime, out plantCompleted) && decimal.TryParse(strQty, out plantQty))
											{
												t.RecievedFromPlant = DateTime.Now;
												// Parsing uses the current culture; text it cannot
												// read makes the row a logged failure.
												t.PlantCompleted = plantCompleted;
												t.PlantQty = plantQty;
												t.PlantSlump = strSlump;
												t.PlantBatchRef = strBatchRef;
												plant.LastReceivedIn = DateTime.Now;
												dc.SubmitChanges();

												success = true;

												string logMsg = string.Format("Batch Plant File read success, ticket {0}, qty {1}, dispatch {2}", t.TicketNo, strQty, strDateTime);
												LogHelper.Log(Core.LogAction.Created, logMsg, t.RMCOrder.AccountId, t.RMCOrder.AddressId, t.Id.ToString(), Core.LogType.RMCOperation, dc);
											}
											else
											{
												string logMsg = string.Format("Batch Plant File read failed, ticket {0}, qty: {1}, dateTime: {2}, file {3}", jobId, strQty, file, strDateTime);
												LogHelper.Log(Core.LogAction.Error, logMsg, t.RMCOrder.AccountId, t.RMCOrder.AddressId, t.Id.ToString(), Core.LogType.RMCOperation, dc);
											}
										}
									}
								}
								firstLine = false;
							}
						}
						// Archive file once processed
						string path = file.Substring(0, file.LastIndexOf(@"\"));
						string fileName = file.Substring(file.LastIndexOf(@"\") + 1);
						string folderLocation = (success == true) ? "Archive" : "Error";
						File.Move(file, string.Format(@"{0}\{1}\{2}", path, folderLocation, fileName));
					}
				}
			}
		}

		/// <summary>
		/// The run comes from the job's BatchPlant relation, not the plant argument; ExtReference1
		/// and ExtReference2 are read here only for log text. Success stamps plant.LastSentOut but
		/// not job.SentToPlant. Failures and exceptions are logged, not thrown.
		/// </summary>
		private static void SendJobViaCommandSeries(RMCJob job, BatchPlant plant, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
		{
			string serverPort = plant.ExtReference1;
			string serverName = plant.ExtReference2;

			try
			{
				var props = GetCommandSeriesRun(job.Id, user, dc);
				bool success = CommandSeriesHelper.SendTicket(props, user, dc, dcImage);
				if (success)
				{
					plant.LastSentOut = DateTime.Now;
					dc.SubmitChanges();

					string logMsg = string.Format("Batch Plant File write sent, ticket {0}, plant: {1}, port: {2}, ip: {3}", job.TicketNo, plant.Code, serverPort, serverName);
					LogHelper.Log(Core.LogAction.Imported, logMsg, job.RMCOrder.AccountId, job.RMCOrder.AddressId, job.Id.ToString(), Core.LogType.RMCOperation, dc);
				}
				else
				{
					string logMsg = string.Format("Batch Plant File write failed, ticket {0}, port: {1}, ip: {2}", job.TicketNo, serverPort, serverName);
					LogHelper.Log(Core.LogAction.Error, logMsg, job.RMCOrder.AccountId, job.RMCOrder.AddressId, job.Id.ToString(), Core.LogType.RMCOperation, dc);
				}

			}
			catch (Exception ex)
			{
				string logMsg = string.Format("Batch Plant File write failed, ticket {0}, reason: {1}, port: {2}, ip: {3}", job.TicketNo, ex.Message, serverPort, serverName);
				LogHelper.Log(Core.LogAction.Error, logMsg, job.RMCOrder.AccountId, job.RMCOrder.AddressId, job.Id.ToString(), Core.LogType.RMCOperation, dc);
			}
		}

		/// <summary>
		/// ExtReference1 is the port (empty gives 0) and ExtReference2 the server. Returns null
		/// when the job is missing or has no BatchPlant. Convert.ToInt32 throws FormatException
		/// when the port text is not a number.
		/// </summary>
		public static CommandSeriesHelper.CallProperties GetCommandSeriesRun(long rmcJobId, string user, ZalroniaDataContext dc)
		{
			var job = dc.RMCJobs.FirstOrDefault(a => a.Id == rmcJobId);
			if (job != null && job.BatchPlant != null)
			{
				return new CommandSeriesHelper.CallProperties()
				{
					Job = new CommandSeriesHelper.JobProperties()
					{
						TicketId = job.Id,
						TicketNo = job.TicketNo,
						AccountId = job.RMCOrder.AccountId,
						AddressId = job.RMCOrder.AddressId
					},
					Plant = new CommandSeriesHelper.PlantConfig()
					{
						Port = string.IsNullOrEmpty(job.BatchPlant.ExtReference1) ? 0 : Convert.ToInt32(job.BatchPlant.ExtReference1),
						Server = job.BatchPlant.ExtReference2,
						Version = job.BatchPlant.Version
					}
				};
			}
			return null;
		}

		/// <summary>
		/// Same plant settings without Job, for plant-wide commands such as purge and connection
		/// tests; a soft-deleted plant is still found.
		/// </summary>
		public static CommandSeriesHelper.CallProperties GetCommandSeriesRunWithoutJob(long batchPlantId, string user, ZalroniaDataContext dc)
		{
			var plant = dc.BatchPlants.FirstOrDefault(a => a.Id == batchPlantId);
			if (plant != null)
			{
				return new CommandSeriesHelper.CallProperties()
				{
					Plant = new CommandSeriesHelper.PlantConfig()
					{
						Port = string.IsNullOrEmpty(plant.ExtReference1) ? 0 : Convert.ToInt32(plant.ExtReference1),
						Server = plant.ExtReference2,
						Version = plant.Version
					}
				};
			}
			return null;
		}

		/// <summary>
		/// Sends to each user named in a comma-separated setting; an empty list sends nothing.
		/// Template slots: {0} ticket, {1} schedule date if scheduled, else job date, {2} account
		/// number, {3} first delivery line, {4} plant code, {5} status, {6} job id, {7} the
		/// highlightGood or highlight class.
		/// </summary>
		public static void SendBatchPlantNotifications(long jobId, string status, bool success, ZalroniaDataContext dc)
		{
			List<string> users = StringHelper.ConvertToList(SettingsHelper.LoadSetting("rmcBatchPlantMessageUsers", dc), ',');
			if (users.Any())
			{
				var job = dc.RMCJobs.FirstOrDefault(a => a.Id == jobId);
				if (job != null)
				{
					string batchPlant = "";
					if (job.SelectedBatchPlantId != null)
					{
						BatchPlant plant = BatchPlantHelper.GetBatchPlant(job.SelectedBatchPlantId.Value, dc);
						if (plant != null)
						{
							batchPlant = plant.Code;
						}
					}

					string title = string.Format("Batch Plant Notification");
					string html = "<table class='genericTable'><tr><td>Ticket No</td><td>{0}</td></tr><tr><td>Date</td><td>{1}</td></tr><tr><td>Account</td><td>{2}</td></tr><tr><td>Address</td><td>{3}</td></tr><tr><td>Batch Plant</td><td>{4}</td></tr><tr><td><br/></td><td></td></tr><tr><td>Message</td><td class='{7}'>{5}</td></tr><tr><td><br/></td><td></td></tr><tr><td colspan='2'><a href='/RMC/Operations/DispatchOverview'>Dispatch Overview</a> | <a href='/RMC/BatchPlant/BatchPlantJobs'>Batch Plant Jobs</a> | <a href='/RMC/Operations/OutstandingTickets'>Oustanding Tickets</a></td></tr><tr><td><br/></td><td></td></tr><tr><td colspan='2'><a href='/RMC/Operations/ExportJobLog/{6}'>Export Job Logs</a></td></tr></table>" ;
					string html2 = string.Format(html, job.TicketNo, job.VehicleSchedule == null ? job.Date.Value.ToShortDateString() : job.VehicleSchedule.Date.Value.ToShortDateString(), job.RMCOrder.Account != null ? job.RMCOrder.Account.AccountNo : "", job.RMCOrder.DeliveryAddressLine1, batchPlant, status, job.Id, success == true ? "highlightGood" : "highlight");

					foreach (string user in users)
					{
						NotificationHelper.Add(Zalronia.Core.NotificationType.BatchPlant, job.Id.ToString(), null, title, html2, user, "", dc);
					}
				}
			}
		}
		/// <summary>
		/// Works from a ticket number without loading a job. An empty ticket number drops the
		/// ticket row, and the ticket number is also the notification reference.
		/// </summary>
		public static void SendBatchPlantNotifications(string ticketNo, string status, bool success, ZalroniaDataContext dc)
		{
			List<string> users = StringHelper.ConvertToList(SettingsHelper.LoadSetting("rmcBatchPlantMessageUsers", dc), ',');
			if (users.Any())
			{				
				string title = string.Format("Batch Plant Notification");
				string html2 = "";
				if (!string.IsNullOrEmpty(ticketNo))
				{
					string html = "<table class='genericTable'><tr><td>Ticket No</td><td>{0}</td></tr><tr><td><br/></td><td></td></tr><tr><td>Message</td><td class='{2}'>{1}</td></tr><tr><td><br/></td><td></td></tr><tr><td colspan='2'><a href='/RMC/Operations/DispatchOverview'>Dispatch Overview</a> | <a href='/RMC/BatchPlant/BatchPlantJobs'>Batch Plant Jobs</a> | <a href='/RMC/Operations/OutstandingTickets'>Oustanding Tickets</a></td></tr><tr><td><br/></td><td></td></tr></table>";
					html2 = string.Format(html, ticketNo, status, success == true ? "highlightGood" : "highlight");
				}
				else
				{
					string html = "<table class='genericTable'><tr><td>Message</td><td class='{1}'>{0}</td></tr><tr><td><br/></td><td></td></tr><tr><td colspan='2'><a href='/RMC/Operations/DispatchOverview'>Dispatch Overview</a> | <a href='/RMC/BatchPlant/BatchPlantJobs'>Batch Plant Jobs</a> | <a href='/RMC/Operations/OutstandingTickets'>Oustanding Tickets</a></td></tr><tr><td><br/></td><td></td></tr></table>";
					html2 = string.Format(html, status, success == true ? "highlightGood" : "highlight");
				}
				foreach (string user in users)
				{
					NotificationHelper.Add(Zalronia.Core.NotificationType.BatchPlant, ticketNo, null, title, html2, user, "", dc);
				}
			}
		}

		/// <summary>
		/// Only CommandSeries plants are sent a purge; a PIL plant leads only to the save.
		/// </summary>
		public static void PurgeBatchPlant(int plantId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
		{
			BatchPlant plant = BatchPlantHelper.GetBatchPlant(plantId, dc);
			if (plant != null && plant.ConnectType != null)
			{
				switch ((BatchPlantConnectType)plant.ConnectType)
				{
					case BatchPlantConnectType.PIL:
						break;
					case BatchPlantConnectType.CommandSeries:
						CommandSeriesHelper.SendPurgeResults(BatchPlantHelper.GetCommandSeriesRunWithoutJob(plantId, user, dc), user, dc, dcImage);
						break;
				}
				dc.SubmitChanges();
			}
		}

		/// <summary>
		/// Answers with text: a missing plant or connect type gives the last message, a PIL plant
		/// "Unknown test", a CommandSeries plant without a server the server message, otherwise
		/// whatever TestServer returns.
		/// </summary>
		public static string TestConnection(int plantId, string user, ZalroniaDataContext dc)
		{
			BatchPlant plant = BatchPlantHelper.GetBatchPlant(plantId, dc);
			if (plant != null && plant.ConnectType != null)
			{
				switch ((BatchPlantConnectType)plant.ConnectType)
				{
					case BatchPlantConnectType.PIL:
						break;
					case BatchPlantConnectType.CommandSeries:
						if (string.IsNullOrEmpty(plant.ExtReference2))
						{
							return "No server ip specified";
						}
						return CommandSeriesHelper.TestServer(BatchPlantHelper.GetCommandSeriesRunWithoutJob(plantId, user, dc), dc);
				}
				return "Unknown test";
			}
			return "Batch has no known connect type";
		}

		public static void ViewTicket(long? rmcJobId, string user, ZalroniaDataContext dc)
		{
			var job = dc.RMCJobs.FirstOrDefault(a => a.Id == rmcJobId);
			if (job != null)
			{
				
			}
		}

		/// <summary>
		/// Result of SendJobToBatchPlant; an empty Plants list means no choice is needed. The
		/// constructor ensures Plants is not null on a new instance.
		/// </summary>
		public class BatchPlantSelector
		{
			public BatchPlantSelector()
			{
				this.Plants = new List<BatchClass>();
			}
			public List<BatchClass> Plants { get; set; }
			public class BatchClass
			{
				public int Id { get; set; }
				public string Code { get; set; }
				public string Name { get; set; }
				/// <summary>
				/// Carries ExtReference1, which PIL plants use as the output folder and
				/// CommandSeries plants as the port.
				/// </summary>
				public string Ref1 { get; set; }
			}
		}
    }
}
