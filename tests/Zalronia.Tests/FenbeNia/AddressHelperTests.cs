/*
 * Tests three things about AddressHelper against a database rebuilt from the main schema script:
 * its lookups when an address number, a name or a postcode does not match; its creation of an
 * address with a blank name; and how it keeps an imported invoice grouping. Rows are seeded in one
 * data context and checked in another, so each check reads saved state and not objects the context
 * is still tracking.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.FenbeNia
{
    public class AddressHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public AddressHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Climbs from the test run's base directory until it finds a folder holding Zalronia.sln,
        /// then reads the script relative to that folder. It splits the script at lines holding
        /// only GO and runs each non-blank batch on one open connection. GO is a batch separator
        /// for SQL tools, not T-SQL, so sending the whole script as one command would fail.
        /// </summary>
        private static void RunScript(string connection, string relativePath)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Zalronia.sln")))
            {
                // Trailing separators are trimmed first because GetDirectoryName on a path ending
                // in a separator returns the same folder, and the loop would not climb.
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = File.ReadAllText(Path.Combine(folder, relativePath));
            using (var cn = new System.Data.SqlClient.SqlConnection(connection))
            {
                cn.Open();
                foreach (string batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline))
                {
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

        [Fact]
        public void UnknownAddressNumbersFindNoAddress()
        {
            string connection = standIn.ConnectionString("AddressUnknownNo");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            var address = new Address { AddressNo = "1001", Name = "YARD", Postcode = "AB1 2CD", Created = DateTime.Now, LastModified = DateTime.Now };
            using (var dc = new ZalroniaDataContext(connection))
            {
                dc.Addresses.InsertOnSubmit(address);
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Null(AddressHelper.GetAddressIdFromAddressNo("9999", dc));
                // The comma list "1001,9999" should drop the unknown 9999 and return only the id
                // saved for 1001, not fail or return a null entry.
                Assert.Equal(new[] { address.Id }, AddressHelper.GetAddressIdsFromCodeCommaString("1001,9999", dc).ToArray());
                // The postcode matches the saved address but the name does not, so no id is
                // expected.
                Assert.Null(AddressHelper.AddressIdExists("DEPOT", "AB1 2CD", dc));
            }
        }

        [Fact]
        public void ANewAddressWithNoNameIsCreated()
        {
            string connection = standIn.ConnectionString("AddressNoName");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // Every text field is blank and no name is passed. The new address should store
                // Name as an empty string, and a second context should find it saved under number
                // 1002.
                Address address = AddressHelper.CreateUpdateAddress(null, null, null, "1002", "1 HIGH ST", "", "", "", "", "", "", "", "", "", "", "tester", dc);
                Assert.Equal("", address.Name);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Equal("1002", dc.Addresses.Single().AddressNo);
            }
        }

        [Fact]
        public void AnImportedFirstInvoiceGroupingIsKeptForANewAccountAddress()
        {
            string connection = standIn.ConnectionString("AddressInvoiceGroup");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            var account = new Account { AccountNo = "ACME", Name = "ACME LTD", LastModified = DateTime.Now };
            using (var dc = new ZalroniaDataContext(connection))
            {
                dc.Accounts.InsertOnSubmit(account);
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The account is saved first so its generated Id can be passed in. The 1 given
                // after the blank address fields is expected back as InvoiceGroupLevel1 on the new
                // address.
                Address address = AddressHelper.CreateUpdateAddress(null, account.Id, "YARD", "1003", "1 HIGH ST", "", "", "", "", "", "", "", "", "", "",
                    1, false, "", "", "", "", "tester", dc);
                Assert.Equal(1, address.InvoiceGroupLevel1);
            }
        }
    }
}
