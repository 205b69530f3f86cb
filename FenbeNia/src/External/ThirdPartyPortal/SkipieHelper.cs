/*
 * Pulls online skip orders from the skip.ie orders API and turns each one into a portal-created
 * skip order with delivery and collection jobs. Run logs in with the configured username and
 * decrypted password, sends the returned token as a Bearer header to fetch the order list, and
 * passes the parsed list to ProcessSkipOrders. That method maps each order onto a SkipOrder model
 * and resolves product and waste type through third party lookups. It builds jobs with
 * GetSkipJobModel and saves through ThirdPartyPortalHelper.CreateUpdateSkipOrder, then
 * CreateSkipJob. Run stores its settings in a static field before any request, and each order is
 * handled in its own try block so one failure does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Data.Linq;

using FenbeNia.Models.External.ThirdPartyPortal;
using FenbeNia.Models;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using Zalronia.Core;
using Zalronia.Core.Modules.Skip;
using Zalronia.Core.External.ThirdPartyPortal;
using SkipOrder = FenbeNia.Models.External.ThirdPartyPortal.SkipOrder;
using SkipJob = FenbeNia.Models.External.ThirdPartyPortal.SkipJob;
using Type = Zalronia.Core.External.ThirdPartyPortal.Type;
using FenbeNia.Settings.Objects;
using Common = FenbeNia;

namespace FenbeNia.External.ThirdPartyPortal
{
    public class SkipieHelper
    {
        /// <summary>
        /// Shared static state set by Run on every call; it holds the last settings passed in, so
        /// overlapping runs with different settings would overwrite each other.
        /// </summary>
        private static ThirdPartyPortalObject Settings = null;

        /// <summary>
        /// Only proceeds when both username and password are non-blank; otherwise it logs an error
        /// and makes no request. Exceptions from the login request or its parsing are not caught
        /// here; when called through ThirdPartyPortalHelper.Run they reach that method's handler.
        /// </summary>
        public static void Run(ThirdPartyPortalObject _settings, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            Settings = _settings;

            if (!string.IsNullOrWhiteSpace(Settings.Username) && !string.IsNullOrWhiteSpace(Settings.Password))
            {
                Settings.URL = Settings.URL.TrimEnd('/');

                // Login and get token

                LoginMessage message = new LoginMessage
                {
                    username = Settings.Username,
                    password = Encryption.RijndaelHelper.Decrypt(Settings.Password)
                };

                string messageJson = JsonConvert.SerializeObject(message);

                // The call blocks on .Result, so Run waits for the response before going on.
                string responseString = HttpClientHelper.Post(Settings.URL + "/orders-api/login", "application/json", messageJson).Result;

                LoginMessageResponse loginResponse = JsonConvert.DeserializeObject<LoginMessageResponse>(responseString);

                // Three outcomes: an error text from the service is logged as is, a missing
                // success flag or empty token is logged as a failed login, and only a successful
                // login with a token goes on to fetch orders.
                if (!string.IsNullOrWhiteSpace(loginResponse.error))
                {
                    Common.LogHelper.LogErrorTo4Net("Third Party Portal - skip.ie login error: " + loginResponse.error);
                }
                else if (!loginResponse.success || string.IsNullOrWhiteSpace(loginResponse.token))
                {
                    Common.LogHelper.LogErrorTo4Net(string.Format("Third Party Portal - skip.ie login failed: success {0}, token has value {1}", loginResponse.success, !string.IsNullOrWhiteSpace(loginResponse.token)));
                }
                else
                {
                    Common.LogHelper.LogEventTo4Net("Third Party Portal - skip.ie login successful");

                    // Get orders

                    string responseStringOrders = HttpClientHelper.Get(Settings.URL + "/orders-api/orders",
                        new AuthenticationHeaderValue("Bearer", loginResponse.token)).Result;

                    // Only the parsing and processing of the order list is guarded; a body that is
                    // not a JSON array of orders is logged here instead of ending the run.
                    try
                    {
                        List<OrderMessageResponse> responseOrders = JsonConvert.DeserializeObject<List<OrderMessageResponse>>(responseStringOrders);

                        // A null result (for example an empty body) and an empty array are both
                        // treated as "no orders".
                        if (responseOrders != null && responseOrders.Any())
                        {
                            Common.LogHelper.LogEventTo4Net(string.Format("Third Party Portal - skip.ie processing {0} orders", responseOrders.Count()));
                            ProcessSkipOrders(responseOrders, dc, dcStore);
                        }
                        else
                        {
                            Common.LogHelper.LogEventTo4Net("Third Party Portal - skip.ie no orders");
                        }
                    }
                    catch (Exception e)
                    {
                        Common.LogHelper.LogErrorTo4Net("Third Party Portal - skip.ie error on get orders: " + e.Message);
                    }
                }
            }
            else
            {
                Common.LogHelper.LogErrorTo4Net("Third Party Portal - skip.ie username and password not defined");
            }
        }

        /// <summary>
        /// Reads the default VAT rate (falls back to 20) and the VAT rounding precision (falls back
        /// to 3 decimal places) once, then handles each order in turn.
        /// </summary>
        private static void ProcessSkipOrders(List<OrderMessageResponse> orders, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // Get default values

            decimal defaultVatRate = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("invoicedefaultvatrate", dc), 20M);
            int decimalPlacesAgainstVAT = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("invoicevatdecimalplaces", dc), 3);

            foreach (OrderMessageResponse order in orders)
            {
                // Any exception for one order is logged with its stack trace and the loop moves to
                // the next order.
                try
                {
                    // Check the product and waste type is set up
                    // and is a value, else don't create this job

                    List<string> failMessages = new List<string>();
                    // Turns false only when the product cannot be resolved; in that case the order
                    // is still saved, but no jobs are built or created, and the collected messages
                    // are logged against the saved order.
                    bool fieldsPopulated = true;

                    // Fixed values fill the account number, SIC code and sales rep code, and
                    // CollectionPrice starts at zero; AccountNo is later used by
                    // CreateUpdateSkipOrder to get or create the account.
                    SkipOrder skipOrder = new SkipOrder
                    {
                        AccountNo = "DEBTORS",
                        Date = order.order_created_at.ToNullDateTime(),
                        OrderReference = order.order_ref_no,
                        CustomerOrderNo = order.order_ref_no,
                        ContactFirstname = order.customer_first_name,
                        ContactSurname = order.customer_last_name,
                        ContactEmail = order.customer_email,
                        ContactPhone = order.customer_phone,
                        AddressName = order.customer_first_name + " " + order.customer_last_name,
                        AddressLine1 = order.customer_address_1 ,
                        AddressLine2 = order.customer_address_2,
                        AddressLine3 = order.customer_address_3,
                        County = order.customer_county,
                        Town = order.customer_town,
                        Postcode = order.customer_county,
                        ZoneCode = order.customer_county,
                        Notes = order.order_instructions,
                        ShortNotes = order.order_instructions,
                        SICCode = "M",
                        SalesRepCode = "CSH",
                        CollectionPrice = 0M,
                        SendOrderedBySMS = true,
                        SendSiteContactSMS = true                        
                    };

                    // Uses the same filter as CreateUpdateSkipOrder (not deleted, portal-created,
                    // ExternalRef1 equal to the order reference), so an order already imported is
                    // skipped rather than updated.
                    bool orderExists = dc.SkipOrders.Any(a => a.Deleted == false && a.PortalCreated == true && a.ExternalRef1 == skipOrder.OrderReference);

                    if (!orderExists)
                    {
                        LogHelper.LogEventTo4Net("Third Party Portal - skip.ie order " + skipOrder.OrderReference + " creating");

                        // Product and waste type codes - check the first configured product lookup exists with the code

                        int? productId = ThirdPartyLookupHelper.GetIdFromThirdPartyCode(order.skip_name, LookupType.Product, dc);

                        // productId.Value is used later for both jobs; that is only reached when
                        // this branch has set the product, because the job-building branch runs
                        // only while fieldsPopulated is true.
                        if (productId.HasValue)
                        {
                            skipOrder.ProductCode = ProductHelper.GetProductCode(productId, dc);
                        }
                        else
                        {
                            fieldsPopulated = false;
                            failMessages.Add("Product " + order.skip_name + " not found, please set manually and check it exists in third party lookups");
                        }

                        // Waste type, if not found, no issue, can use the system default

                        int? wasteTypeId = ThirdPartyLookupHelper.GetIdFromThirdPartyCode(order.order_usage_type, LookupType.Product, dc);

                        // No waste type found, try default for bulky

                        if (!wasteTypeId.HasValue)
                        {
                            // Falls back to the product with code "BULKYMMW"; only when that
                            // lookup also returns nothing is a waste type message added, and
                            // fieldsPopulated is left unchanged.
                            wasteTypeId = ProductHelper.cq_GetProductId_ByCode("BULKYMMW", dc);
                        }

                        // Found waste type, set codes

                        if (wasteTypeId.HasValue)
                        {
                            Product wasteType = ProductHelper.cq_GetProduct_ById(wasteTypeId, dc);

                            if (wasteType != null)
                            {
                                skipOrder.WasteTypeCode = wasteType.Code;
                                // When the waste type has no EWC code an empty string is stored,
                                // which makes CreateUpdateSkipOrder derive the EWC code from the
                                // waste type code.
                                skipOrder.EWCCode = wasteType.EWCCode != null ? wasteType.EWCCode.Code : "";
                            }
                        }
                        else
                        {
                            failMessages.Add("Waste Type " + order.order_usage_type + " not found, please set manually and check it exists in third party lookups");
                        }

                        // Client part requirement

                        if (!string.IsNullOrWhiteSpace(order.discount_name))
                        {
                            // PrivateNotes starts null; string concatenation treats null as empty,
                            // so the first += simply sets the text.
                            skipOrder.PrivateNotes += "Discount: " + order.discount_name;
                        }

                        // Two blank lines go between the entries only when both are present, e.g.
                        // "Discount: X\n\nVoucher: Y".
                        if ((!string.IsNullOrWhiteSpace(order.discount_name)) && (!string.IsNullOrWhiteSpace(order.order_voucher)))
                        {
                            skipOrder.PrivateNotes += "\n\n";
                        }

                        if (!string.IsNullOrWhiteSpace(order.order_voucher))
                        {
                            skipOrder.PrivateNotes += "Voucher: " + order.order_voucher;
                        }

                        // The delivery and collection dates arrive as Unix timestamps and are
                        // shown as short dates in the message; a missing date becomes an empty
                        // string.
                        if (!fieldsPopulated)
                        {
                            failMessages.Add(string.Format("Could not create jobs as required fields were missing (see previous logs), job details: Delivery date {0}, time {1}, collection date {2}, time {3}",
                                order.order_start_date == null ? "" : order.order_start_date.Value.ToDateTimeFromUnix().ToShortDateString(),
                                order.order_delivery_time,
                                order.order_end_date == null ? "" : order.order_end_date.Value.ToDateTimeFromUnix().ToShortDateString(),
                                order.order_collection_time));
                        }
                        else
                        {
                            // Always delivery but also may have collection

                            List<SkipJob> skipOrderJobs = new List<SkipJob>();

                            // A job is built for each date that is present: a start date gives a
                            // delivery job and an end date gives a collection job.
                            if (order.order_start_date != null)
                            {
                                SkipJob deliveryJob = GetSkipJobModel(order, JobType.Delivery, skipOrder.Notes, skipOrder.ShortNotes, productId.Value, decimalPlacesAgainstVAT, defaultVatRate, dc);
                                // The delivery job's net price is copied to the delivery, exchange
                                // and wait-and-load prices of the order.
                                skipOrder.DeliveryPrice = deliveryJob.PaymentNet;
                                skipOrder.ExchangePrice = deliveryJob.PaymentNet;
                                skipOrder.WaitAndLoadPrice = deliveryJob.PaymentNet;

                                skipOrderJobs.Add(deliveryJob);
                            }

                            if (order.order_end_date != null)
                            {
                                SkipJob collectionJob = GetSkipJobModel(order, JobType.Collection, skipOrder.Notes, skipOrder.ShortNotes, productId.Value, decimalPlacesAgainstVAT, defaultVatRate, dc);

                                // If no delivery, then use a collection price

                                if (!skipOrder.DeliveryPrice.HasValue)
                                {
                                    // Both jobs are priced from the same order_total_cost, so when
                                    // a delivery exists the collection job's amounts are zeroed to
                                    // keep the total on the delivery job only; without a delivery
                                    // the collection net becomes the order's collection price.
                                    skipOrder.CollectionPrice = collectionJob.PaymentNet;
                                }
                                else
                                {

                                    collectionJob.PaymentNet = 0;
                                    collectionJob.PaymentVAT = 0;
                                    collectionJob.PaymentTotal = 0;
                                }

                                skipOrderJobs.Add(collectionJob);
                            }

                            // Set back on the skip order outside of the class constructor
                            // as will already be set

                            skipOrder.Jobs = skipOrderJobs;
                        }

                        // Finally, create order, and jobs

                        long? skipOrderId = ThirdPartyPortalHelper.CreateUpdateSkipOrder(skipOrder, Type.SkipIE, dc);

                        if (skipOrderId.HasValue)
                        {
                            // Only create jobs if all required fields (products and waste types) are complete

                            if (fieldsPopulated)
                            {
                                // Jobs were assigned only in the fieldsPopulated branch, which is
                                // the same condition that guards this loop.
                                foreach (SkipJob job in skipOrder.Jobs)
                                {
                                    ThirdPartyPortalHelper.CreateSkipJob(
                                        skipOrderId.Value,
                                        job,
                                        Type.SkipIE,
                                        dc,
                                        dcStore);
                                }
                            }

                            // If any fail messages, log under this order

                            foreach (string message in failMessages)
                            {
                                // Messages are logged only when the order was saved, since they
                                // are tied to the order id; if the save returned null they are
                                // discarded.
                                LogHelper.Log(LogAction.Error, message, null, null, skipOrderId.ToString(), LogType.Order, dc);
                            }
                        }
                    }
                    else
                    {
                        LogHelper.LogEventTo4Net("Third Party Portal - skip.ie order " + skipOrder.OrderReference + " already exists so skipping");
                    }
                }
                catch (Exception e)
                {
                    LogHelper.LogErrorTo4Net("Third Party Portal - skip.ie ProcessSkipOrders() error: " + e.Message + "\r\n" + e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Precondition: for a delivery, order_start_date must have a value; for a collection,
        /// order_end_date must have one, or .Value throws. The caller checks this before calling.
        /// </summary>
        private static SkipJob GetSkipJobModel(OrderMessageResponse order, JobType jobType, string notes, string shortNotes, int productId, int decimalPlacesAgainstVAT, decimal defaultVATRate, ZalroniaDataContext dc)
        {
            SkipJob skipJob = new SkipJob
            {
                PaymentMethod = PaymentMethodType.BACS,
                JobType = jobType,
                CustomerOrderNo = order.order_ref_no,
                Notes = notes,
                ShortNotes = shortNotes
            };

            switch (jobType)
            {
                case JobType.Delivery:
                    skipJob.Date = order.order_start_date.Value.ToDateTimeFromUnix();
                    skipJob.Time = order.order_delivery_time;
                    break;
                case JobType.Collection:
                    skipJob.Date = order.order_end_date.Value.ToDateTimeFromUnix();
                    skipJob.Time = order.order_collection_time;
                    break;
            }

            // TimeType is not set in this method, so whether the time text is kept depends on the
            // value the SkipJob model holds when constructed; any non-Custom value clears it.
            if (skipJob.TimeType != (int)TimeType.Custom)
            {
                skipJob.Time = "";
            }

            // Final Price, deal with VAT default values, lookups and product overrides

            if (order.order_total_cost != null && order.order_total_cost > 0)
            {
                int? productVatCodeId = ProductHelper.GetProductVATCodeIdFromId(productId, dc);

                decimal vatRate = VATCodeHelper.GetVATRate(null, productVatCodeId, null, skipJob.Date, defaultVATRate, dc);

                // Net is the VAT-inclusive total divided by (100 + rate) / 100, rounded to the
                // configured places. Example: total 100, rate 20: 100 / 1.2 = 83.333 (three
                // places), total 100.00, VAT 100.00 - 83.333 = 16.667. A null or zero total leaves
                // the payment fields unset.
                skipJob.PaymentNet = Math.Round(order.order_total_cost.Value / ((100 + vatRate) / 100), decimalPlacesAgainstVAT);
                skipJob.PaymentTotal = Math.Round(order.order_total_cost.Value, 2);
                skipJob.PaymentVAT = skipJob.PaymentTotal - skipJob.PaymentNet;
            }

            return skipJob;
        }

        #region Messages

        /// <summary>
        /// With default serializer settings the property names become the JSON keys of the login
        /// request.
        /// </summary>
        private class LoginMessage
        {
            public string username { get; set; }
            public string password { get; set; }
        }

        private class LoginMessageResponse
        {
            public bool success { get; set; }
            public string token { get; set; }
            public string error { get; set; }
        }

        /// <summary>
        /// Property names match the order JSON keys. order_start_date and order_end_date are Unix
        /// timestamps, converted with ToDateTimeFromUnix, and order_total_cost is the VAT-inclusive
        /// amount.
        /// </summary>
        private class OrderMessageResponse
        {
            // Account

            public string customer_first_name { get; set; }
            public string customer_last_name { get; set; }
            public string customer_email { get; set; }
            public string customer_town { get; set; }
            public string customer_county { get; set; }
            public string customer_phone { get; set; }
            public string customer_address_1 { get; set; }
            public string customer_address_2 { get; set; }
            public string customer_address_3 { get; set; }
            public string customer_account_no { get; set; }

            // Order 

            public string order_delivery_time { get; set; }
            public string order_collection_time { get; set; }
            public string order_ref_no { get; set; }
            public string order_voucher { get; set; }
            public string order_usage_type { get; set; }
            public string order_instructions { get; set; }
            public string order_created_at { get; set; }
            public int? order_start_date { get; set; }
            public int? order_end_date { get; set; }
            public decimal? order_total_cost { get; set; }

            public string skip_name { get; set; }
            public string discount_name { get; set; }
        }

        #endregion
    }
}
