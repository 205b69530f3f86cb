/*
 * Checks StockEntityHelper against a database built from the schema script. NewYard builds the
 * database and seeds it with a small yard. Each test runs ProcessOutboundStock or UpdateStock in
 * one data context. It then reads the results through a fresh context, so the checks see what was
 * saved rather than objects cached by the first context. Process builds a MIX request that outputs
 * 100 of product OUT at L1, in the unit it is given, from either selected entities or added items.
 * The cases are: a full move into a new entity, a partial top-up of an existing entity, a refusal
 * for a unit that is not loose, and a call for a job that does not exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia.Models.Modules.StockControl;
using FenbeNia.Modules.StockControl;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Modules
{
    public class StockEntityTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public StockEntityTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Starting from the test's base directory, the method climbs folder by folder until it
        /// finds one containing Zalronia.sln. relativePath is read from that folder. If no parent
        /// folder has the file, GetDirectoryName eventually returns null and Path.Combine throws.
        /// </summary>
        private static void RunScript(string connection, string relativePath)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Zalronia.sln")))
            {
                // TrimEnd drops a trailing separator so that GetDirectoryName returns the parent
                // folder. For example, "…\bin\Debug\" becomes "…\bin\Debug" and then "…\bin".
                // Without the trim, the first step would return "…\bin\Debug" again and the loop
                // would never move.
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = File.ReadAllText(Path.Combine(folder, relativePath));
            using (var cn = new System.Data.SqlClient.SqlConnection(connection))
            {
                cn.Open();
                // GO is a batch separator used by client tools; SQL Server does not accept it as
                // T-SQL. The script is therefore split on lines that hold only GO. Multiline makes
                // ^ and $ match at line boundaries. The match is case-sensitive, so a lowercase
                // "go" does not split.
                foreach (string batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline))
                {
                    // Splitting leaves empty or whitespace-only pieces, for example after a
                    // trailing GO. These are skipped rather than sent to the server.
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

        // A yard with products SRC and OUT, units KG and EACH, location L1, a non-move process
        // MIX and one SRC entity holding 100 kg. Returns the connection; the source entity's id
        // comes back in sourceEntityId.
        private string NewYard(string database, out int sourceEntityId)
        {
            string connection = standIn.ConnectionString(database);
            // The schema script runs before the first insert, so the tables exist when the data
            // context writes to them.
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var source = new Product { Code = "SRC", Description = "Source" };
                dc.Products.InsertOnSubmit(source);
                dc.Products.InsertOnSubmit(new Product { Code = "OUT", Description = "Output" });
                var kg = new UnitOfSale { Code = "KG", Description = "Kilograms" };
                dc.UnitOfSales.InsertOnSubmit(kg);
                dc.UnitOfSales.InsertOnSubmit(new UnitOfSale { Code = "EACH", Description = "Each" });
                var location = new Location { Code = "L1", Description = "Yard" };
                dc.Locations.InsertOnSubmit(location);
                dc.StockProcessTypes.InsertOnSubmit(new StockProcessType { Code = "MIX", Description = "Mix", IsMove = false });
                // This stores the test's own connection string under the appservicemessagequeconn
                // key. Code that looks up that setting therefore gets this same database.
                dc.Settings.InsertOnSubmit(new Setting { Key = "appservicemessagequeconn", Value = connection });
                // This first SubmitChanges gives source, kg and location their identity Ids, which
                // the StockItem below needs. The three separate submits follow that order of
                // dependencies.
                dc.SubmitChanges();

                var item = new StockItem { ProductId = source.Id, UnitId = kg.Id, LocationId = location.Id, Value = 100 };
                dc.StockItems.InsertOnSubmit(item);
                dc.SubmitChanges();
                var entity = new StockEntity { ProductId = source.Id, UnitId = kg.Id, CurrentLocationId = location.Id, StockItemId = item.Id, Value = 100 };
                dc.StockEntities.InsertOnSubmit(entity);
                // After this submit, entity.Id holds the new row's identity, which is passed back
                // through sourceEntityId.
                dc.SubmitChanges();
                sourceEntityId = entity.Id;
            }
            return connection;
        }

        /// <summary>
        /// Either selected or added may be null. Every output line is 100 of OUT at L1, and only
        /// the unit changes from test to test.
        /// </summary>
        private static ProcessStockVM Process(string unitCode, List<SelectedStockItem> selected, List<AddedStockItem> added)
        {
            return new ProcessStockVM
            {
                ProcessCode = "MIX",
                SelectedStockItems = selected,
                AddedStockItems = added,
                OutboundProcesses = new List<OutboundProcess> { new OutboundProcess { ProductCode = "OUT", UnitCode = unitCode, LocationCode = "L1", Qty = 100 } }
            };
        }

        [Fact]
        public void TransferIntoANewLooseEntityCreditsTheSourceOnce()
        {
            int sourceId;
            string connection = NewYard("StockNewEntity", out sourceId);
            using (var dc = new ZalroniaDataContext(connection))
            {
                var selected = new List<SelectedStockItem> { new SelectedStockItem { StockEntityId = new List<int> { sourceId } } };
                var result = StockEntityHelper.ProcessOutboundStock(Process("KG", selected, null), "tester", dc, null);
                Assert.True(result.Success);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The source is emptied from 100 to 0. Single finds exactly one OUT entity holding
                // 100, so the source was moved once and not twice.
                Assert.Equal(0m, dc.StockEntities.Single(a => a.Id == sourceId).Value);
                Assert.Equal(100m, dc.StockEntities.Single(a => a.Product.Code == "OUT").Value);
            }
        }

        [Fact]
        public void PartialTransferCreditsTheTargetWithTheQuantityTaken()
        {
            int sourceId;
            string connection = NewYard("StockPartial", out sourceId);
            int targetId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var source = dc.StockEntities.Single(a => a.Id == sourceId);
                // The target is an existing OUT entity holding 10, with the same unit, location
                // and stock item as the source.
                var target = new StockEntity { ProductId = dc.Products.Single(a => a.Code == "OUT").Id, UnitId = source.UnitId, CurrentLocationId = source.CurrentLocationId, StockItemId = source.StockItemId, Value = 10 };
                dc.StockEntities.InsertOnSubmit(target);
                dc.SubmitChanges();
                targetId = target.Id;

                // The added item points at the source through its Id and takes 30 from it.
                var added = new List<AddedStockItem> { new AddedStockItem { Id = sourceId, ProductId = source.ProductId, UnitId = source.UnitId, LocationId = source.CurrentLocationId, StockItemId = source.StockItemId, Qty = 30 } };
                var result = StockEntityHelper.ProcessOutboundStock(Process("KG", null, added), "tester", dc, null);
                Assert.True(result.Success);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The source drops to 100 − 30 = 70, and the target rises to 10 + 30 = 40. The
                // target gains the 30 actually taken, not the process's output quantity of 100.
                Assert.Equal(70m, dc.StockEntities.Single(a => a.Id == sourceId).Value);
                Assert.Equal(40m, dc.StockEntities.Single(a => a.Id == targetId).Value);
            }
        }

        [Fact]
        public void RefusedProcessForANonLooseUnitCreatesNoEntity()
        {
            int sourceId;
            string connection = NewYard("StockRefused", out sourceId);
            using (var dc = new ZalroniaDataContext(connection))
            {
                var selected = new List<SelectedStockItem> { new SelectedStockItem { StockEntityId = new List<int> { sourceId } } };
                // The same request as the first test, except that the output unit is EACH instead
                // of KG. This is expected to fail.
                var result = StockEntityHelper.ProcessOutboundStock(Process("EACH", selected, null), "tester", dc, null);
                Assert.False(result.Success);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // After the refused request, only the original entity exists, and its 100 is
                // unchanged.
                Assert.Equal(new[] { sourceId }, dc.StockEntities.Select(a => a.Id).ToArray());
                Assert.Equal(100m, dc.StockEntities.Single().Value);
            }
        }

        [Fact]
        public void StockUpdateForAMissingWeighbridgeJobChangesNothing()
        {
            int sourceId;
            string connection = NewYard("StockNoJob", out sourceId);
            using (var dc = new ZalroniaDataContext(connection))
            {
                // No weighbridge jobs exist in this database, so job 12345 cannot be found.
                StockEntityHelper.UpdateStock(12345, "", "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Equal(100m, dc.StockEntities.Single().Value);
            }
        }
    }
}
