/*
 * Reads, creates, updates and soft-deletes ready-mix batch book rows, and maps them to and from
 * the BatchBookVM view model. Lookups by reference text skip rows marked Deleted, while lookups by
 * numeric id do not. The string overload of GetBatchBook resolves an id and hands off to the id
 * overload, which fills display codes, polynomial items and cost figures. SaveBatchBook inserts a
 * bare row to obtain an id when the model has none, then writes every field from the model in a
 * second submit. GenerateBatchBookCode and SaveBatchBook build the same generator inputs from the
 * model.
 */
using System;
using System.Linq;
using Zalronia.DataBase;
using FenbeNia.Models.Modules.RMC;
using Zalronia.Core.Modules;
using Zalronia.Core.Modules.RMC;

namespace FenbeNia.Modules.RMC
{
    public class RMCBatchBookHelper
    {
        /// <summary>
        /// Returns null for a null or empty reference without querying. Otherwise it returns the
        /// first live row with that exact reference, or null.
        /// </summary>
        public static RMCBatchBook GetBatchBook(string bookRef, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(bookRef))
            {
                return dc.RMCBatchBooks.Where(a => a.Deleted == false && a.BatchBookReference == bookRef).FirstOrDefault();
            }
            return null;
        }

        public static long? GetBatchBookId(string bookRef, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(bookRef))
            {
                return dc.RMCBatchBooks.Where(a => a.Deleted == false && a.BatchBookReference == bookRef).Select(a => a.Id).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// The nullable int polynomial id is widened to long only when present, so a book without a
        /// polynomial, or no matching book, yields null.
        /// </summary>
        public static long? GetBatchBookPolyNomialId(string bookRef, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(bookRef))
            {
                int? polyId = dc.RMCBatchBooks.Where(a => a.Deleted == false && a.BatchBookReference == bookRef).Select(a => a.PolynomialId).FirstOrDefault();
                if (!polyId.HasValue)
                {
                    return null;
                }
                return Convert.ToInt64(polyId);
            }
            return null;
        }

        /// <summary>
        /// When the reference is empty or resolves to no id, an empty BatchBookVM is returned
        /// rather than null, so callers always receive a model.
        /// </summary>
        public static BatchBookVM GetBatchBook(string bookRef, bool useSimplePolyRoute, string user, ZalroniaDataContext dc)
        {
            BatchBookVM model = new BatchBookVM();

            if (!string.IsNullOrEmpty(bookRef))
            {
                long? bookId = GetBatchBookId(bookRef, dc);
                if (bookId.HasValue)
                {
                    return GetBatchBook(bookId.Value, useSimplePolyRoute, user, dc);
                }
            }
            return model;
        }

        /// <summary>
        /// Unlike the other reference lookups, this one runs even for a null or empty reference.
        /// </summary>
        public static bool DoesBatchBookExist(string bookRef, ZalroniaDataContext dc)
        {
            return dc.RMCBatchBooks.Where(a => a.Deleted == false && a.BatchBookReference == bookRef).Any();
        }

        /// <summary>
        /// Returns an empty model when no row has this id. The row is fetched whether or not it is
        /// marked Deleted.
        /// </summary>
        public static BatchBookVM GetBatchBook(long id, bool useSimplePolyRoute, string user, ZalroniaDataContext dc)
        {
            BatchBookVM model = new BatchBookVM();

            RMCBatchBook bb = dc.RMCBatchBooks.Where(a => a.Id == id).FirstOrDefault();
            if (bb != null)
            {
                model.BatchBookId = bb.Id;
                model.BookRef = bb.BatchBookReference;
                model.FamilyCode = bb.FamilyCode;
                model.Description = bb.Description;
                // Each related record is optional. A missing one becomes an empty string for both
                // its code and its description, so the view never receives null.
                model.Outlet = bb.Outlet != null ? bb.Outlet.Code : "";
                model.OutletDescription = bb.Outlet != null ? bb.Outlet.Name : "";
                model.MixType = bb.RMCMixType != null ? bb.RMCMixType.Code : "";
                model.MixTypeDescription = bb.RMCMixType != null ? bb.RMCMixType.Description : "";
                model.AggregateSize = bb.RMCAggregateSize != null ? bb.RMCAggregateSize.Code : "";
                model.AggregateSizeDescription = bb.RMCAggregateSize != null ? bb.RMCAggregateSize.Description : "";
                model.AggregateType = bb.RMCAggregateType != null ? bb.RMCAggregateType.Code : "";
                model.AggregateTypeDescription = bb.RMCAggregateType != null ? bb.RMCAggregateType.Description : "";
                model.CementType = bb.RMCCementType != null ? bb.RMCCementType.Code : "";
                model.CementTypeDescription = bb.RMCCementType != null ? bb.RMCCementType.Description : "";
                // The minimum cement content comes from the product code "RMC", not from this
                // batch book's own fields.
                model.MinimumCementContent = ProductHelper.GetProductMinCementContent("RMC", dc);
                model.Slump = bb.RMCSlump != null ? bb.RMCSlump.Code : "";
                // The Newton strength field is filled from the strength record's Description, not
                // from a Code like the other related records.
                model.NewtenStrength = bb.RMCNewtonStrength != null ? bb.RMCNewtonStrength.Description : "";
                model.SystemID = bb.SystemId;
                model.ProductionCost = bb.LatestProductionCost;
                // Polynomial items are loaded only when the book has a polynomial. The outlet id
                // is looked up again from the outlet code just copied into the model.
                if (bb.PolynomialId.HasValue)
                {
                    model.PolyNomialId = bb.PolynomialId.ToString();
                    model.PolynomialItems = new PolynomialVM
                    {
                        Outlet = model.Outlet,
                        PolynomialId = bb.PolynomialId.Value,
                        Items = RMCHelper.GetPolynomialItems(bb.PolynomialId.Value, 200, OutletHelper.GetOutletIdFromCode(model.Outlet, dc), useSimplePolyRoute, PolinomialConsistancyType.Standard, model.Slump, dc)
                    };
                }

                // Latest cost is the sum of the Value of every polynomial item. For example, items
                // worth 40 and 60 give 100.
                model.LatestCost = model.PolynomialItems.Items.Sum(a => a.Value);

                // Cement cost is priced by cement type code, for this book's outlet and the given
                // user.
                model.CementCost = RMCCementTypeHelper.GetCementTypePrice(model.CementType, bb.OutletId, user, dc);
            }
            return model;
        }


        /// <summary>
        /// Soft delete: the row stays in the table with Deleted set and audit fields stamped. True
        /// is returned whether or not a row with that id exists.
        /// </summary>
        public static bool DeleteBatchBook(long id, string user, ZalroniaDataContext dc)
        {
            RMCBatchBook b = dc.RMCBatchBooks.Where(a => a.Id == id).FirstOrDefault();
            if (b != null)
            {
                b.Deleted = true;
                b.LastModified = DateTime.Now;
                b.LastModifiedBy = user;
                dc.SubmitChanges();
            }
            return true;
        }

        /// <summary>
        /// Only fills model.BookRef from the model's mix attributes. Nothing is saved to the
        /// database.
        /// </summary>
        public static BatchBookVM GenerateBatchBookCode(BatchBookVM model, string user, ZalroniaDataContext dc)
        {
            RMCBatchBookGeneratorHelper.ModelParamaters pList = new RMCBatchBookGeneratorHelper.ModelParamaters
            {
                AggregateType = model.AggregateType,
                AggregateSize = model.AggregateSize,
                CementType = model.CementType,
                MixType = model.MixType,
                Slump = model.Slump

            };
            model.BookRef = RMCBatchBookGeneratorHelper.GenerateCode(pList, dc);
            return model;
        }

        /// <summary>
        /// For a new book (no BatchBookId), a reference is generated when none was entered. The
        /// reference is then checked against live books. A bare row is inserted to get its id, and
        /// all fields are copied in. For an existing book, the row is loaded by id and updated in
        /// place, with no duplicate check.
        /// </summary>
        public static BatchBookVM SaveBatchBook(BatchBookVM model, string user, ZalroniaDataContext dc)
        {
            RMCBatchBook b = null;
            if (!model.BatchBookId.HasValue)
            {
                if (string.IsNullOrEmpty(model.BookRef))
                {

                    RMCBatchBookGeneratorHelper.ModelParamaters pList = new RMCBatchBookGeneratorHelper.ModelParamaters
                    {
                        AggregateType = model.AggregateType,
                        AggregateSize = model.AggregateSize,
                        CementType = model.CementType,
                        MixType = model.MixType,
                        Slump = model.Slump

                    };

                    model.BookRef = RMCBatchBookGeneratorHelper.GenerateCode(pList, dc);
                }
             

                // The warning is returned only when both the reference and the outlet are empty.
                // An empty reference with an outlet set passes through.
                if (string.IsNullOrEmpty(model.BookRef) && string.IsNullOrEmpty(model.Outlet))
                {
                    model.Message = new Models.Modules.PageHeaderMessageVM
                    {
                        Type = PageHeaderMessageType.Warning,
                        Message = string.Format("You must enter at least an outlet and batch book ref")
                    };
                    return model;
                }

                if (!string.IsNullOrEmpty(model.BookRef))
                {
                    // The comparison lowercases both sides, so references differing only in letter
                    // case count as duplicates. Deleted books are ignored, so their references can
                    // be reused.
                    if (dc.RMCBatchBooks.Any(a => a.BatchBookReference.ToLower() == model.BookRef.ToString().ToLower() && a.Deleted == false))
                    {
                        model.Message = new Models.Modules.PageHeaderMessageVM
                        {
                            Type = PageHeaderMessageType.Warning,
                            Message = string.Format("You have entered a batch book ref already used in the system '{0}'", model.BookRef)
                        };
                        return model;
                    }
                }
                // This first insert and submit exist only to obtain the generated Id. The rest of
                // the fields are written by the update block below, with a second SubmitChanges.
                b = new RMCBatchBook
                {
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                dc.RMCBatchBooks.InsertOnSubmit(b);
                dc.SubmitChanges();
                model.BatchBookId = b.Id;
            }
            else
            {
                // If no row has this id, b stays null and the model is returned unchanged, with no
                // message.
                b = dc.RMCBatchBooks.Where(a => a.Id == model.BatchBookId).FirstOrDefault();
            }

            if (b != null)
            {
                b.LastModified = DateTime.Now;
                b.LastModifiedBy = user;
                b.BatchBookReference = model.BookRef;
                b.FamilyCode = model.FamilyCode;
                b.Description = model.Description;

                // Codes from the model are turned into foreign key ids through each lookup helper
                // before being stored.
                b.OutletId = OutletHelper.GetOutletIdFromCode(model.Outlet, dc);
                b.MixTypeId = RMCMixTypeHelper.GetMixTypeIdFromCode(model.MixType, dc);
                b.AggregateSizeId = RMCAggregateSizeHelper.GetAggregateSizeIdFromCode(model.AggregateSize, dc);
                b.AggregateTypeId = RMCAggregateTypeHelper.GetAggregateTypeIdFromCode(model.AggregateType, dc);
                b.CementTypeId = RMCCementTypeHelper.GetCementTypeIdFromCode(model.CementType, dc);
                b.SlumpId = RMCSlumpHelper.GetSlumpIdFromCode(model.Slump, dc);
                b.NewtonStrengthId = RMCNewtonStrengthHelper.GetNewtonStrengthIdFromCode(model.NewtenStrength, dc);
                // An empty polynomial id clears the link. A non-empty one is parsed with
                // Convert.ToInt32, which throws on non-numeric text.
                if (!string.IsNullOrEmpty(model.PolyNomialId))
                {
                    b.PolynomialId = Convert.ToInt32(model.PolyNomialId);
                }
                else
                {
                    b.PolynomialId = null;
                }
                b.SystemId = model.SystemID;
                b.LatestCostPrice = model.LatestCost;
                b.LatestCementCost = model.CementCost;
                b.LatestProductionCost = model.ProductionCost;
                // Saves every field set above in a single submit, after which the success message
                // is set on the returned model.
                dc.SubmitChanges();
                model.Message = new Models.Modules.PageHeaderMessageVM
                {
                    Type = PageHeaderMessageType.Success,
                    Message = "Batch book saved"
                };
            }
            return model;
        }
    }
}
