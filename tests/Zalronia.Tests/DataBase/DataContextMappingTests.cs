/*
 * Builds the LINQ to SQL mapping of the two main data contexts. It walks every table type, data
 * member, association and stored procedure, collecting each unresolved mapping as one line of
 * text. Each test then fails with all collected lines at once, instead of stopping at the first
 * bad member.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using Xunit;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace Zalronia.Tests.DataBase
{
    public class DataContextMappingTests
    {
        private const string ConnectionString = "Data Source=localhost;Initial Catalog=Zalronia;Integrated Security=True";

        // Builds every table's row type, its data members and its associations, and every stored
        // procedure's parameters and result type; returns one line per member that LINQ to SQL cannot
        // map (a storage field, key, association or procedure that does not resolve).
        private static List<string> ModelFaults(DataContext dc)
        {
            List<string> faults = new List<string>();
            foreach (MetaTable table in dc.Mapping.GetTables())
            {
                // InheritanceTypes covers the root row type and any mapped subtypes, so members
                // declared only on a subtype are checked too.
                foreach (MetaType type in table.RowType.InheritanceTypes)
                {
                    // A type with no identity member cannot be tracked or updated by LINQ to SQL,
                    // so it is reported.
                    if (type.IdentityMembers.Count == 0)
                    {
                        faults.Add(type.Name + ": no primary key");
                    }
                    foreach (MetaDataMember member in type.PersistentDataMembers)
                    {
                        // Reading StorageMember or Association is where a mapping that does not
                        // resolve throws. Catching per member records the message and goes on to
                        // the next member, so one bad member does not hide the rest.
                        try
                        {
                            if (member.StorageMember == null)
                            {
                                faults.Add(type.Name + "." + member.Name + ": no storage");
                            }
                            if (member.IsAssociation)
                            {
                                MetaAssociation association = member.Association;
                                // An association needs at least one key, and the same number on
                                // both sides. Two keys on this side against one on the other is
                                // reported here.
                                if (association.ThisKey.Count == 0 || association.ThisKey.Count != association.OtherKey.Count)
                                {
                                    faults.Add(type.Name + "." + member.Name + ": keys do not pair");
                                }
                                // The loop stops at the shorter key list, so unequal counts,
                                // already reported above, do not index past the end.
                                for (int i = 0; i < association.ThisKey.Count && i < association.OtherKey.Count; i++)
                                {
                                    // Nullable wrappers are stripped first, so an int? foreign key
                                    // pairing with an int primary key counts as matching, while
                                    // int against long is reported.
                                    Type thisKey = Nullable.GetUnderlyingType(association.ThisKey[i].Type) ?? association.ThisKey[i].Type;
                                    Type otherKey = Nullable.GetUnderlyingType(association.OtherKey[i].Type) ?? association.OtherKey[i].Type;
                                    if (thisKey != otherKey)
                                    {
                                        faults.Add(type.Name + "." + member.Name + ": key types differ (" + thisKey.Name + ", " + otherKey.Name + ")");
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            faults.Add(type.Name + "." + member.Name + ": " + ex.Message);
                        }
                    }
                }
            }
            foreach (MetaFunction function in dc.Mapping.GetFunctions())
            {
                try
                {
                    // The mapped parameter count must equal the CLR method's parameter count. A
                    // method parameter with no mapping, or the reverse, shows up as a mismatch.
                    if (function.Parameters.Count != function.Method.GetParameters().Length)
                    {
                        faults.Add(function.MappedName + ": parameters do not map");
                    }
                    // A procedure can have several result shapes; each must resolve to a CLR type.
                    foreach (MetaType rowType in function.ResultRowTypes)
                    {
                        if (rowType.Type == null)
                        {
                            faults.Add(function.MappedName + ": no result type");
                        }
                    }
                }
                catch (Exception ex)
                {
                    faults.Add(function.MappedName + ": " + ex.Message);
                }
            }
            return faults;
        }

        [Fact]
        public void ZalroniaDataContextMetaModelResolves()
        {
            using (ZalroniaDataContext dc = new ZalroniaDataContext(ConnectionString))
            {
                Assert.NotEmpty(dc.Mapping.GetTables());
                Assert.NotEmpty(dc.Mapping.GetFunctions());
                List<string> faults = ModelFaults(dc);
                // Faults are joined one per line into the assertion message, so a failure lists
                // every unresolved member and procedure.
                Assert.True(faults.Count == 0, string.Join(Environment.NewLine, faults));
            }
        }

        [Fact]
        public void ZalroniaStoreDataContextMetaModelResolves()
        {
            using (ZalroniaStoreDataContext dc = new ZalroniaStoreDataContext(ConnectionString))
            {
                // Unlike the main context, only tables are required here; procedures are still
                // checked if there are any, but none need exist.
                Assert.NotEmpty(dc.Mapping.GetTables());
                List<string> faults = ModelFaults(dc);
                Assert.True(faults.Count == 0, string.Join(Environment.NewLine, faults));
            }
        }
    }
}
