/*
 * Looks up containers by id or number and records container movements through one shared data
 * context. Number lookups are the usual path for callers: GetContainerIdFromNumber and the string
 * overload of CheckForOtherOrderWithContainerNo resolve a number to an id first.
 * CreateUpdateContainerMovement resolves a movement's container, inserts or updates its movement
 * row, restores a deleted container and saves everything at once. ConvertStatusCodeToId maps
 * condition names to fixed numeric codes.
 */
using Zalronia.DataBase;
using System;
using System.Linq;

namespace FenbeNia
{
    public static class ContainerHelper
    {
        public static Container GetContainerFromId(int? containerId, ZalroniaDataContext dc)
        {
            // Deleted containers are returned too, unlike GetContainerNumberFromId.
            return dc.Containers.Where(x => x.Id == containerId).FirstOrDefault();
        }

        public static Container GetContainerFromNumber(string number, bool includeDeleted, ZalroniaDataContext dc)
        {
            // With includeDeleted false only non-deleted containers match; with duplicates the
            // first row found wins.
            return dc.Containers.Where(x => x.Number == number && (includeDeleted ? true : x.Deleted == false)).FirstOrDefault();
        }

        public static string GetContainerNumberFromId(int? containerId, ZalroniaDataContext dc)
        {
            return dc.Containers.Where(x => x.Id == containerId && x.Deleted == false).Select(x => x.Number).FirstOrDefault();
        }

        public static int? GetContainerIdFromNumber(string number, ZalroniaDataContext dc)
        {
            var container = GetContainerFromNumber(number, false, dc);

            if (container != null)
                return container.Id;
            return null;
        }

        public static string GetContainerLocationCode(int? containerId, ZalroniaDataContext dc)
        {
            // Yields an empty string both when no container matches and when its location has no
            // code.
            var temp = dc.Containers.Where(x => x.Id == containerId).Select(x => x.Location.Code).FirstOrDefault();
            if (temp != null)
                return temp;
            return "";
        }

        public static ContainerMovement CreateUpdateContainerMovement(Movement movement, string user, ZalroniaDataContext dc)
        {
            // A movement naming neither a number nor an id produces no row and returns null.
            if (movement != null && (!string.IsNullOrEmpty(movement.ContainerNumber) || movement.ContainerId.HasValue))
            {
                Container container = null;

                // The number wins over the id: it is searched including deleted containers, and
                // movement.ContainerId is overwritten with the result, or with null if none is
                // found.
                if (!string.IsNullOrEmpty(movement.ContainerNumber))
                {
                    container = GetContainerFromNumber(movement.ContainerNumber, true, dc);
                    movement.ContainerId = container != null ? container.Id : (int?)null;
                }
                else if (movement.ContainerId.HasValue)
                {
                    container = GetContainerFromId(movement.ContainerId, dc);
                }

                // An unknown container leaves nothing inserted and nothing submitted.
                if (container == null)
                    return null;

                ContainerMovement cmdb = null;

                if (movement.Id.HasValue)
                {
                    cmdb = dc.ContainerMovements.Where(x => x.Id == movement.Id).FirstOrDefault();
                }

                // A movement without an id, or with an id that has no row, becomes a new row
                // stamped with the creation time and user.
                if (cmdb == null)
                {
                    cmdb = new ContainerMovement() { Created = DateTime.Now, CreatedBy = user };
                    dc.ContainerMovements.InsertOnSubmit(cmdb);
                }

                // ContainerId has a value here, because a non-null container came either from the
                // id branch or from the number branch that copied its id.
                cmdb.ContainerId = movement.ContainerId.Value;
                cmdb.Date = movement.Date ?? DateTime.Now;
                cmdb.AccountId = movement.AccountId;
                if (!string.IsNullOrEmpty(movement.AccountName))
                {
                    cmdb.AccountName = movement.AccountName;
                }
                else {
                    // Without a given name the account name is looked up from the account id.
                    cmdb.AccountName = AccountHelper.GetAccountNameFromAccountId(movement.AccountId, dc);
                }
                cmdb.AddressId = movement.AddressId;
                if (!string.IsNullOrEmpty(movement.AddressName))
                {
                    cmdb.AddressName = movement.AddressName;
                }
                else
                {
                    cmdb.AddressName = movement.AddressName;
                }
                cmdb.TicketNo = movement.TicketNo;
                cmdb.Direction = movement.Direction;
                cmdb.Location = movement.Location;
                cmdb.Comment = movement.Comment;
                cmdb.ModuleType = movement.Module;
                cmdb.SkipOrderId = movement.SkipOrderId;
                cmdb.LastModified = DateTime.Now;
                cmdb.LastModifiedBy = user;

                // Recording a movement for a deleted container brings it back, marked as changed
                // by "system".
                if (container.Deleted)
                {
                    container.Deleted = false;
                    container.LastModifiedBy = "system";
                    container.LastModified = DateTime.Now;                        
                }

                // SubmitChanges saves every pending change tracked by the context in one call, not
                // only this movement.
                dc.SubmitChanges();

                return cmdb;
            }

            return null;
        }

        public static string CheckForOtherOrderWithContainerNo(long? orderId, int? containerId, ZalroniaDataContext dc)
        {
            // Returns the order number of another non-deleted order using the container, or null
            // when there is none.
            return dc.SkipOrders.Where(x => x.Deleted == false && x.ContainerId == containerId && x.Id != orderId).Select(x => x.OrderNo).FirstOrDefault();
        }

        public static string CheckForOtherOrderWithContainerNo(long? orderId, string containerNo, ZalroniaDataContext dc)
        {
            var containerId = GetContainerIdFromNumber(containerNo, dc);

            return CheckForOtherOrderWithContainerNo(orderId, containerId, dc);
        }

        public static int? ConvertStatusCodeToId(string status)
        {
            if (string.IsNullOrEmpty(status))
                return null;

            // Matching ignores case, so "Good" gives 1; any unknown name gives null.
            switch (status.ToLower())
            {
                case "excellent":
                    return 0;
                case "good":
                    return 1;
                case "fair":
                    return 2;
                case "poor":
                    return 3;
                case "unusable":
                    return 4;
                case "scrapped":
                    return 5;
                case "sold":
                    return 6;
                default:
                    return null;
            }
        }
    }
}
