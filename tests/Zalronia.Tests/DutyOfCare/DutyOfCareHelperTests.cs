/*
 * Tests DutyofCareHelper on databases built from the solution's schema script: NewDatabase takes a
 * connection string from the shared fixture and runs Zalronia.sql on it in batches split at GO
 * lines. Each test seeds its rows with one context, then calls the helper with another, so the
 * helper reads saved data rather than cached objects. The cases cover which skip jobs feed a
 * record's product lists, building a record without a service address, what deleting a monthly
 * site record does to the site's dates, the CSV export's first lines, the company filter, and
 * refusing a recurring site charge for an unknown address.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using FenbeNia.Modules.DutyOfCare;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.DutyOfCare
{
    public class DutyOfCareHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public DutyOfCareHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Finds the solution folder by walking up from the test binaries, then runs the script at
        /// relativePath from there, one batch per command on one open connection.
        /// </summary>
        private static void RunScript(string connection, string relativePath)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // If no parent folder holds Zalronia.sln, GetDirectoryName eventually returns null at
            // the root and Path.Combine throws ArgumentNullException instead of looping forever.
            while (!File.Exists(Path.Combine(folder, "Zalronia.sln")))
            {
                // BaseDirectory usually ends with a separator, and GetDirectoryName of "a/b/"
                // gives "a/b"; trimming first makes each step really move up a folder.
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = File.ReadAllText(Path.Combine(folder, relativePath));
            using (var cn = new System.Data.SqlClient.SqlConnection(connection))
            {
                cn.Open();
                // GO is a client-side separator, not T-SQL, so the script is cut at lines holding
                // only GO; Multiline lets ^ and $ match at each line, and the match is case
                // sensitive.
                foreach (string batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline))
                {
                    // Whitespace-only pieces, such as the text after a final GO, are skipped
                    // because an empty command text cannot be executed.
                    if (batch.Trim().Length > 0)
                    {
                        using (var cmd = new System.Data.SqlClient.SqlCommand(batch, cn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        private string NewDatabase(string name)
        {
            // Every test that uses this gets a database with the full schema under its own name.
            string connection = standIn.ConnectionString(name);
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            return connection;
        }

        /// <summary>
        /// A fixed day keeps dates reproducible; records built with it run from 2 March 2026 to the
        /// same day a year later.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 2);

        private static Address Site(string name)
        {
            // The site's AddressNo repeats its name, so tests can tell sites apart by either
            // field.
            return new Address { Name = name, AddressNo = name, Created = Day, LastModified = Day };
        }

        /// <summary>
        /// A skip order at a site with one live job for SKIP8 and one deleted job for SKIP12, both
        /// of the same waste type, and its own duty of care record; returns the record's id.
        /// </summary>
        private static int SkipRecordWithLiveAndDeletedJob(ZalroniaDataContext dc, bool withSite)
        {
            var wasteType = new Product { Code = "GEN", Description = "General waste", RepGroup = "G", Created = Day };
            var skip8 = new Product { Code = "SKIP8", Description = "8 yard skip", Created = Day };
            var skip12 = new Product { Code = "SKIP12", Description = "12 yard skip", Created = Day };
            dc.Products.InsertAllOnSubmit(new[] { wasteType, skip8, skip12 });
            var account = new Account { AccountNo = "HAR01", Name = "Harrow Building Supplies", Created = Day, LastModified = Day };
            dc.Accounts.InsertOnSubmit(account);
            // The products and account are saved first so their identity ids exist before the
            // order and jobs refer to them by id.
            dc.SubmitChanges();

            var order = new SkipOrder { OrderNo = "5001", Date = Day, Created = Day, AccountId = account.Id, WasteTypeId = wasteType.Id };
            if (withSite)
            {
                order.Address = Site("Harrow Yard");
            }
            order.SkipJobs.Add(new SkipJob { TicketNo = "S1", Date = Day, Created = Day, ProductId = skip8.Id, WasteTypeId = wasteType.Id });
            // The second job is flagged Deleted and is the only job using SKIP12, so any SKIP12 in
            // a product list could only come from a deleted job.
            order.SkipJobs.Add(new SkipJob { TicketNo = "S2", Date = Day, Created = Day, ProductId = skip12.Id, WasteTypeId = wasteType.Id, Deleted = true });
            dc.SkipOrders.InsertOnSubmit(order);
            dc.SubmitChanges();

            // The record is tied to the order through SkipOrderId and marked as a skip run,
            // matching the "skip" argument the tests pass to CreatePDFDocs.
            var doc = new DutyofCare { SkipOrderId = order.Id, RunType = (int)DutyOfCareType.Skip, DOCRef = "5001-2526", DateFrom = Day, DateTo = Day.AddYears(1), Created = Day };
            dc.DutyofCares.InsertOnSubmit(doc);
            dc.Settings.InsertOnSubmit(new Setting { Key = "docrunproductgroupnames", Value = "Containers" });
            dc.SubmitChanges();
            return doc.Id;
        }

        [Fact]
        public void SkipRecordProductsLeaveOutDeletedJobs()
        {
            string connection = NewDatabase("DocSkipProducts");
            int docId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                docId = SkipRecordWithLiveAndDeletedJob(dc, true);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                var item = DutyofCareHelper.CreatePDFDocs(new List<int> { docId }, "skip", dc).Single();

                // SKIP8 alone means the deleted SKIP12 job was left out, while the live job's
                // product came through once.
                Assert.Equal(new[] { "SKIP8" }, item.Products.Select(p => p.Name).ToArray());
            }
        }

        [Fact]
        public void SkipRecordGroupedProductsListTheLiveJobsAtTheSite()
        {
            string connection = NewDatabase("DocSkipGrouped");
            int docId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                docId = SkipRecordWithLiveAndDeletedJob(dc, true);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                var item = DutyofCareHelper.CreatePDFDocs(new List<int> { docId }, "skip", dc).Single();

                // The grouped list for the period must also name only the live job's product.
                Assert.Equal(new[] { "SKIP8" }, item.GroupedProductsForPeriod.Select(p => p.Name).ToArray());
            }
        }

        [Fact]
        public void SkipRecordForAnOrderWithoutServiceAddressIsStillBuilt()
        {
            string connection = NewDatabase("DocSkipNoSite");
            int docId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                // With withSite false the order has no Address at all, so the build must cope with
                // a null service address.
                docId = SkipRecordWithLiveAndDeletedJob(dc, false);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                var item = DutyofCareHelper.CreatePDFDocs(new List<int> { docId }, "skip", dc).Single();

                // ContractNo is taken from the order number 5001, and AddressRef stays null
                // because there is no site to refer to.
                Assert.Equal("5001", item.ContractNo);
                Assert.Null(item.AddressRef);
            }
        }

        [Fact]
        public void DeletingAMonthlySiteRecordKeepsTheSitesDueDate()
        {
            string connection = NewDatabase("DocDeleteMonthlySite");
            DateTime due = new DateTime(2026, 9, 1);
            int addressId;
            int docId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                Address site = Site("Harrow Yard");
                site.DutyOfCareDue = due;
                site.DutyOfCarePaymentDue = new DateTime(2026, 4, 1);
                // The record covers the month of March only, is tied to the site through its
                // Address, and is saved together with the site in one SubmitChanges.
                var doc = new DutyofCare { Address = site, RunType = (int)DutyOfCareType.Site, PeriodType = (char)PeriodType.Month, DateFrom = Day, DateTo = new DateTime(2026, 3, 31), Created = Day };
                dc.DutyofCares.InsertOnSubmit(doc);
                // Site-level records are switched on by this setting before the delete runs.
                dc.Settings.InsertOnSubmit(new Setting { Key = "enablesiteleveldoc", Value = "true" });
                dc.SubmitChanges();
                addressId = site.Id;
                docId = doc.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                DutyofCareHelper.DeleteDutyOfCare(docId, OperationJobType.Customer, "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Address site = dc.Addresses.Single(a => a.Id == addressId);
                // After the delete, the due date of 1 September 2026 is kept as it was while the
                // payment due date of 1 April 2026 is cleared to null.
                Assert.Equal(due, site.DutyOfCareDue);
                Assert.Null(site.DutyOfCarePaymentDue);
            }
        }

        [Fact]
        public void ExportStartsWithTheHeadingsInColumnOrder()
        {
            string connection = NewDatabase("DocExportHeadings");
            int contractId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                // The contract and its account each carry their own new address, and all four rows
                // are saved through the one InsertOnSubmit of the contract.
                var contract = new TradeContract { ContractNo = "7001", Created = Day, Address = Site("Harrow Yard"), Account = new Account { AccountNo = "HAR01", Name = "Harrow Building Supplies", Created = Day, LastModified = Day, Address = Site("Harrow Office") } };
                dc.TradeContracts.InsertOnSubmit(contract);
                dc.SubmitChanges();
                contractId = contract.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The period is passed as dd/MM/yyyy text and is expected back unchanged in the
                // start and end date columns.
                string csv = DutyofCareHelper.ExportToCSV(new long[] { contractId }, "01/04/2026", "31/03/2027", dc);

                // Splitting on either line ending and dropping empty entries makes lines[0] the
                // heading row and lines[1] the first contract.
                string[] lines = csv.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                // StartsWith checks only the leading columns, so columns added after Account Name
                // do not break the test.
                Assert.StartsWith("Contract No,Start Date,End Date,Account Name", lines[0]);
                Assert.StartsWith("7001,01/04/2026,31/03/2027,Harrow Building Supplies", lines[1]);
            }
        }

        [Fact]
        public void CompanyFilterViaOutletLeavesOutAContractOfAnotherCompanyWithADeletedItem()
        {
            string connection = NewDatabase("DocCompanyOutlet");
            int userCompanyId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var own = new Company { CompanyCode = "STH", CompanyName = "South", LastModified = Day };
                var other = new Company { CompanyCode = "NTH", CompanyName = "North", LastModified = Day };
                dc.Companies.InsertAllOnSubmit(new[] { own, other });
                dc.SubmitChanges();
                userCompanyId = own.Id;
                var contract = new TradeContract { ContractNo = "7002", Created = Day };
                // The deleted item has no outlet, and the live item's outlet belongs to the other
                // company, so neither item ties the contract to the user's company.
                contract.TradeContractItems.Add(new TradeContractItem { Created = Day, PBWBuyOrSell = 'S', Deleted = true });
                contract.TradeContractItems.Add(new TradeContractItem { Created = Day, PBWBuyOrSell = 'S', Outlet = new Outlet { Code = "N1", Name = "North depot", Type = "D", CompanyId = other.Id, Created = Day, LastModified = Day } });
                dc.DutyofCares.InsertOnSubmit(new DutyofCare { TradeContract = contract, RunType = (int)DutyOfCareType.Contract, Created = Day });
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                IQueryable<Zalronia.DataBase.DutyofCare> docs = dc.DutyofCares;
                // The filter is applied to the query in place through ref, and the emptied result
                // shows the contract of the other company was excluded.
                DutyofCareHelper.AddWhereForUserCompany(ref docs, (int)DutyOfCareType.Trade, userCompanyId, true, false, false);

                Assert.Empty(docs.ToList());
            }
        }

        [Fact]
        public void CompanyFilterWithoutSiteLevelRecordsLeavesOutARecordWithoutContract()
        {
            string connection = NewDatabase("DocCompanySiteLevel");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // This site record has no trade contract and no company link through one.
                dc.DutyofCares.InsertOnSubmit(new DutyofCare { Address = Site("Harrow Yard"), RunType = (int)DutyOfCareType.Site, Created = Day });
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                IQueryable<Zalronia.DataBase.DutyofCare> docs = dc.DutyofCares;
                // With all three flags false, the record without a contract must be filtered out
                // for company 1.
                DutyofCareHelper.AddWhereForUserCompany(ref docs, (int)DutyOfCareType.Trade, 1, false, false, false);

                Assert.Empty(docs.ToList());
            }
        }

        [Fact]
        public void RecurringSiteChargeForAnUnknownAddressCreatesNoRecord()
        {
            string connection = NewDatabase("DocSiteChargeNoAddress");

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Address id 999 was never inserted into the new database, so the helper has no
                // address to attach the recurring site charge to.
                var result = DutyofCareHelper.CreateDutyofCare(OperationJobType.Trade, 999, Day, Day.AddYears(1), 0, 'Y', true, true, false, "tester", DutyOfCareType.SiteHazardChargeRecurring, dc, null);

                Assert.False(result.CreatedDoc);
                // Besides reporting CreatedDoc false, the call must not have left a record in the
                // table.
                Assert.Empty(dc.DutyofCares.ToList());
            }
        }
    }
}
