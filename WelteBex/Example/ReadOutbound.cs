// Shows what WelteBex put on a handheld's outbound queue.
using System.Text;
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;

// Opens the queues held in the ZalroniaMessages database; outbound queues are fetched per device
// identifier.
var queues = new SQLServerMessageQueuingSystem("Data Source=127.0.0.1,1433;User ID=zalronia;Password=zalronia;Encrypt=False;Initial Catalog=ZalroniaMessages");
var outbound = queues.GetMessageQueueOutbound("HANDHELD-1");
Console.WriteLine(outbound.GetCount() + " message(s) for HANDHELD-1");
var message = outbound.Peek();
Console.WriteLine(message.Label);
// The body bytes are shown as UTF-8 text.
Console.WriteLine(Encoding.UTF8.GetString(message.Body));
