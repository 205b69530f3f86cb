using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Lookups;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia.CRM.Cases
{
    public class CaseFlowHelper
    {
        /// <summary>
        /// Saves a flow item
        /// </summary>
        public static int CreateUpdateFlow(FlowData data, string user, ZalroniaDataContext dc)
        {
            CaseFlow flow = null;

            if (data.FlowId.HasValue)
            {
                // FlowId must name an existing flow; otherwise flow stays null and the assignments
                // below throw.
                flow = dc.CaseFlows.FirstOrDefault(a => a.Id == data.FlowId);
            }
            else
            {
                flow = new CaseFlow()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                };
                dc.CaseFlows.InsertOnSubmit(flow);
                // A new flow is submitted at once so the database assigns flow.Id before new items
                // copy it into CaseFlowId.
                dc.SubmitChanges();
            }

            flow.LastModified = DateTime.Now;
            flow.LastModifiedBy = user;
            flow.Title = data.Title;
            // find the Id
            flow.ExceptionId = ExceptionHelper.GetExceptionIdFromDescription(data.Exception, dc);
            flow.LocationId = LocationHelper.GetLocationIdFromCode(data.Location, dc);

            // Stored items not listed in data are left as they are; removal goes through
            // DeleteFlowItem.
            CaseFlowItem newItem;

            // save the items
            foreach (var item in data.Items)
            {
                newItem = null;

                if (item.Id.HasValue)
                {
                    // An item id that is not found leaves newItem null, and the assignments below
                    // throw.
                    newItem = dc.CaseFlowItems.FirstOrDefault(a => a.Id == item.Id);
                }
                else
                {
                    newItem = new CaseFlowItem()
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        CaseFlowId = flow.Id,
                        LastModified = DateTime.Now
                    };
                    dc.CaseFlowItems.InsertOnSubmit(newItem);
                    dc.SubmitChanges();
                }

                newItem.LastModified = DateTime.Now;
                newItem.LastModifiedBy = user;
                newItem.Order = item.Order;
                newItem.Notes = item.Notes;
                newItem.PrivateNotes = item.PrivateNotes;
                // convert the assignees into the string
                string assignees = "";
                // Assignees are stored as one comma-separated string, so ["a", "b"] becomes "a,b".
                // GetCaseFlow splits on commas, so a name containing a comma comes back as two.
                // Assignees must not be null.
                foreach (string assign in item.Assignees)
                {
                    if (string.IsNullOrEmpty(assignees))
                    {
                        assignees += assign;
                    }
                    else
                    {
                        assignees += "," + assign;
                    }
                }

                newItem.Assignee = assignees;
                newItem.Type = item.Type;
                newItem.ActionDate = item.ActionDate;
                newItem.Subject = item.Subject;
                newItem.Priority = item.Priority;
            }
            // This submit saves the flow fields and all item changes together.
            dc.SubmitChanges();
            return flow.Id;
        }

        /// <summary>
        /// Gets the flow
        /// </summary>
        public static FlowData GetCaseFlow(int id, ZalroniaDataContext dc,ZalroniaStoreDataContext dcImage)
        {
            // An unknown id returns an empty FlowData with FlowId null, no items and Documents
            // left null.
            FlowData data = new FlowData();
            // Flows marked deleted are still returned; only deleted items are filtered out below.
            var flow = dc.CaseFlows.FirstOrDefault(a => a.Id == id);
            FlowData.FlowItem newItem;

            if (flow != null)
            {
                data.FlowId = flow.Id;
                data.Title = flow.Title;
                data.Exception = flow.ExceptionType != null ? flow.ExceptionType.Description : "";
                data.Location = flow.Location != null ? flow.Location.Code : "";
                foreach (var item in flow.CaseFlowItems.Where(a=> a.Deleted == false).OrderBy(a=> a.Order))
                {
                    newItem = new FlowData.FlowItem();
                    newItem.Id = item.Id;
                    newItem.Notes = item.Notes;
                    newItem.PrivateNotes = item.PrivateNotes;
                    newItem.Type = item.Type;
                    // Missing values default to order 0, action date 0 and priority 1.
                    newItem.Order = item.Order.HasValue ? item.Order.Value : 0;
                    newItem.ActionDate = item.ActionDate.HasValue ? item.ActionDate.Value : 0;
                    newItem.Subject = item.Subject;
                    newItem.Priority = item.Priority.HasValue ? item.Priority.Value : 1;
                    if(!string.IsNullOrEmpty(item.Assignee))
                    {
                        var assignees = item.Assignee.Split(',');
                        foreach(string assignee in assignees)
                        {
                            newItem.Assignees.Add(assignee);
                        }
                    }

                        data.Items.Add(newItem);
                }

                // Documents come from the separate store context, keyed by the flow id as text
                // under the EventFlow store type.
                data.Documents = DocumentHelper.GetDocumentsNotGroupedExcludesGlobal(data.FlowId.ToString(), StoreType.CaseFlow, dcImage);
            }

            return data;
        }

        /// <summary>
        /// Deletes the flow
        /// </summary>
        public static void DeleteFlow(int id, string user, ZalroniaDataContext dc)
        {
            var flow = dc.CaseFlows.FirstOrDefault(a => a.Id == id);
            if (flow != null)
            {
                // Soft delete: the row stays and its items are not marked deleted. An unknown id
                // does nothing.
                flow.Deleted = true;
                flow.LastModified = DateTime.Now;
                flow.LastModifiedBy = user;
                dc.SubmitChanges();
            }
            
        }

        /// <summary>
        /// Deletes the flow item
        /// </summary>
        public static void DeleteFlowItem(int id, string user, ZalroniaDataContext dc)
        {
            var item = dc.CaseFlowItems.FirstOrDefault(a => a.Id == id);
            if (item != null)
            {
                // Soft delete: the item drops out of GetCaseFlow but the others keep their order
                // values, so the sequence can have a gap.
                item.Deleted = true;
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = user;
                dc.SubmitChanges();
            }

        }

        /// <summary>
        /// Moves the item up and down
        /// </summary>
        public static void MoveItem(int id, bool up, string user, ZalroniaDataContext dc)
        {
            var flow = dc.CaseFlowItems.FirstOrDefault(a => a.Id == id);
            if (flow != null)
            {
                // An item with no order always takes the down branch, where adding 1 leaves the
                // order null.
                if (up && flow.Order.HasValue)
                {
                    flow.Order = flow.Order - 1;
                    // get the previous item
                    var other = dc.CaseFlowItems.FirstOrDefault(a => a.CaseFlowId == flow.CaseFlowId && a.Order == flow.Order);
                    // Deleted items are not excluded, so a soft-deleted neighbour can take part in
                    // the swap. When no item has the target order only this item moves, and
                    // nothing bounds the order at either end.
                    if(other != null)
                    {
                        // flip
                        other.Order = other.Order + 1;
                    }
                }
                else
                {
                    flow.Order = flow.Order + 1;
                    // get the next item
                    var other = dc.CaseFlowItems.FirstOrDefault(a => a.CaseFlowId == flow.CaseFlowId && a.Order == flow.Order);
                    if (other != null)
                    {
                        // flip
                        other.Order = other.Order - 1;
                    }
                }
                dc.SubmitChanges();
            }
            
        }

        /// <summary>
        /// Gets all the flow lookups
        /// </summary>
        public static CaseFlowLookups GetFlowLookups(ZalroniaDataContext dc)
        {
            CaseFlowLookups flow = new CaseFlowLookups();
            // Lists every action type's description alphabetically, with no filter applied.
            flow.Types = dc.EventActionTypes.OrderBy(t => t.Description).Select(t => t.Description).ToList();

            return flow;
        }

        /// <summary>
        /// The return object for a case flow
        /// </summary>
        public class FlowData
        {
            /// <summary>
            /// Gets or sets the flow identifier.
            /// </summary>
            /// <value>
            /// The flow identifier.
            /// </value>
            public int? FlowId { get; set; }
            /// <summary>
            /// Gets or sets the title.
            /// </summary>
            /// <value>
            /// The title.
            /// </value>
            public string Title { get; set; }
            /// <summary>
            /// Gets or sets the exception.
            /// </summary>
            /// <value>
            /// The exception.
            /// </value>
            public string Exception { get; set; }

            /// <summary>
            /// Gets or sets the location.
            /// </summary>
            /// <value>
            /// The location.
            /// </value>
            public string Location { get; set; }
            /// <summary>
            /// Gets or sets the action items in the process.
            /// </summary>
            /// <value>
            /// The action items in the process.
            /// </value>
            public List<FlowItem> Items { get; set; }
            /// <summary>
            /// Gets or sets the documents of the flow.
            /// </summary>
            /// <value>
            /// The documents of the flow.
            /// </value>
            public List<DocumentHelper.DocumentItem> Documents { get; set; }

            

            public FlowData()
            {
                // Items starts empty so callers can add without a null check; Documents has no
                // default.
                Items = new List<FlowItem>();
            }

            /// <summary>
            /// Maintains the process item for a case
            /// </summary>
            public class FlowItem
            {
                /// <summary>
                /// Gets or sets the identifier.
                /// </summary>
                /// <value>
                /// The identifier.
                /// </value>
                public int? Id { get; set; }
                /// <summary>
                /// Gets or sets the subject.
                /// </summary>
                /// <value>
                /// The subject.
                /// </value>
                public string Subject { get; set; }

                /// <summary>
                /// Gets or sets the type.
                /// </summary>
                /// <value>
                /// The type.
                /// </value>
                public string Type { get; set; }
                /// <summary>
                /// Gets or sets the name.
                /// </summary>
                /// <value>
                /// The name.
                /// </value>
                public string Name { get; set; }
                /// <summary>
                /// Gets or sets the notes.
                /// </summary>
                /// <value>
                /// The notes.
                /// </value>
                public string Notes { get; set; }

                /// <summary>
                /// Gets or sets the private notes.
                /// </summary>
                /// <value>
                /// The private notes.
                /// </value>
                public string PrivateNotes { get; set; }

                /// <summary>
                /// Gets or sets the assignee.
                /// </summary>
                /// <value>
                /// The assignee.
                /// </value>
                public string Assignee { get; set; }
                /// <summary>
                /// Gets or sets the order.
                /// </summary>
                /// <value>
                /// The order.
                /// </value>
                public int Order { get; set; }
                /// <summary>
                /// Gets or sets the action date.
                /// </summary>
                /// <value>
                /// The action date.
                /// </value>
                public int ActionDate { get; set; }
                /// <summary>
                /// Gets or sets the priority.
                /// </summary>
                /// <value>
                /// The priority.
                /// </value>
                public int Priority { get; set; }
                /// <summary>
                /// Gets the Assignees
                /// </summary>
                public List<string> Assignees { get; set; }

                public FlowItem()
                {
                    // Assignees starts empty because CreateUpdateFlow iterates it without a null
                    // check.
                    Assignees = new List<string>();
                }
            }
        }

        /// <summary>
        /// Class to return the lookups
        /// </summary>
        public class CaseFlowLookups
        {
            /// <summary>
            /// Gets or sets the types.
            /// </summary>
            /// <value>
            /// The types.
            /// </value>
            public List<string> Types { get; set; }

            /// <summary>
            /// Lookups for a case flow
            /// </summary>
            public class CaseFlowLookup
            {
                /// <summary>
                /// Gets or sets the identifier.
                /// </summary>
                /// <value>
                /// The identifier.
                /// </value>
                public int Id { get; set; }
                /// <summary>
                /// Gets or sets the title.
                /// </summary>
                /// <value>
                /// The title.
                /// </value>
                public string Title { get; set; }
            }
        }
    }
}
