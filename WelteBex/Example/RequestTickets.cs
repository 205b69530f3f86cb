// Seeds a vehicle with one skip job for today, then puts a handheld's ticket request on WelteBex's inbound queue.
using System.Text;
using Zalronia.DataBase;
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;

var server = "Data Source=127.0.0.1,1433;User ID=zalronia;Password=zalronia;Encrypt=False;Initial Catalog=";
var dc = new ZalroniaDataContext(server + "Zalronia");
var vehicle = new Vehicle { Registration = "AB12 CDE", Created = DateTime.Now };
dc.Vehicles.InsertOnSubmit(vehicle);
// Saved at once because vehicle.Id is copied into the device and schedule rows that follow.
dc.SubmitChanges();
dc.MobileDevices.InsertOnSubmit(new MobileDevice { DeviceIdentifier = "HANDHELD-1", VehicleId = vehicle.Id });
var schedule = new VehicleSchedule { VehicleId = vehicle.Id, Date = DateTime.Today, Active = true };
dc.VehicleSchedules.InsertOnSubmit(schedule);
// A second save gives schedule.Id, which the skip job needs.
dc.SubmitChanges();
var order = new SkipOrder { OrderNo = "5001", DeliveryAddressName = "Hill Farm", DeliveryAddressPostcode = "AB1 2CD" };
dc.SkipOrders.InsertOnSubmit(order);
// The order is saved first for the same reason, so order.Id is available to the job.
dc.SubmitChanges();
// The job links today's schedule to the order, with ticket number 1001 and status 0.
dc.SkipJobs.InsertOnSubmit(new SkipJob { VehicleScheduleId = schedule.Id, OrderId = order.Id, TicketNo = "1001", Date = DateTime.Today, Status = 0 });
dc.SubmitChanges();

var body = "<Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets><DeviceIdentifier>HANDHELD-1</DeviceIdentifier><VehicleId>" + vehicle.Id + "</VehicleId></Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets>";
var queues = new SQLServerMessageQueuingSystem(server + "ZalroniaMessages");
// The cast exposes Enqueue_AndJournalMessage on the SQL Server inbound queue.
var inbound = (SQLServerMessageQueue_Inbound)queues.GetMessageQueueInbound("Zalronia_Inbound");
// The label matches the body's root element, and the device identifier matches the MobileDevice
// row added above. The remaining arguments are null or false.
inbound.Enqueue_AndJournalMessage(new Message(DateTime.Now, "Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets", Encoding.UTF8.GetBytes(body)), null, null, null, "HANDHELD-1", false);
Console.WriteLine("Request sent for vehicle " + vehicle.Id);
