using System;
using System.Linq;
using System.Web.UI.WebControls;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using System.Data.Linq;
using FenbeNia.External;
using FenbeNia.Messaging;
using Zalronia.Core;

namespace FenbeNia
{
    /// <summary>
    /// Static helpers for driver lookup, create/update, soft delete and signature storage. Every
    /// method works on the data context passed in by the caller.
    /// </summary>
    public class DriverHelper
    {
        /// <summary>
        /// Gets the driver id from code.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="dc">The dc.</param>
        /// <returns>If COde is null or empty, null.
        /// if actually 0, null. If any non-deleted driver Code matches, the first instance is returned, as an int</returns>
        public static int? GetDriverIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                var result = GetCompiledDriverIdFromCode(dc, value);
                // 0 means no non-deleted driver has this exact code, so it becomes null.
                if (result == 0) return null;
                return result;
            }
            return null;
        }

        public static Driver GetDriverFromName(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                Driver driver = dc.Drivers.FirstOrDefault(a => a.Name == value && a.Deleted == false);
                if (driver != null)
                {
                    return driver;
                }
            }
            return null;
        }

        /// <summary>
        /// Determines whether driver is unique using driver code and driver name.
        /// </summary>
        /// <param name="driverCode">The driver code.</param>
        /// <param name="driverName">The driver name.</param>
        /// <param name="dc">The dc.</param>
        /// <returns></returns>
        public static bool? IsDriverUnique(string driverCode, string driverName, ZalroniaDataContext dc)
        {
            // Returns null when either value is null, empty or only whitespace. Callers can then
            // tell "not checked" apart from true or false.
            if (!string.IsNullOrEmpty(driverCode) && !string.IsNullOrEmpty(driverName))
            {
                var code = driverCode.Trim().ToLower();
                var name = driverName.Trim().ToLower();

                if (!string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(name))
                {
                    // Both sides are trimmed and lowercased, so " ABC " and "abc" count as the
                    // same code. A duplicate needs both code and name to match a non-deleted
                    // driver.
                    return !dc.Drivers.Any(d => d.Code.Trim().ToLower() == code && d.Name.Trim().ToLower() == name && !d.Deleted);
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the driver from id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="dc">The dc.</param>
        /// <returns>Returns the driver if found, else null</returns>
        public static Driver GetDriverFromId(int id, ZalroniaDataContext dc)
        {
            // Soft-deleted drivers are included here, while the code and name lookups by id below
            // return null for them.
            var driver = dc.Drivers.FirstOrDefault(a => a.Id == id);

            if (driver != null)
            {
                return driver;
            }
            return null;
        }

        /// <summary>
        /// Gets the driver code from id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="dc">The dc.</param>
        /// <returns>Returns the code of the driver if found, else null</returns>
        public static string GetDriverCodeFromId(int id, ZalroniaDataContext dc)
        {
            return GetCompiledDriverCodeFromId(dc, id);
        }

        /// <summary>
        /// Gets the driver name from id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="dc">The dc.</param>
        /// <returns></returns>
        public static string GetDriverNameFromId(int id, ZalroniaDataContext dc)
        {
            return GetCompiledDriverNameFromId(dc, id);
        }

        /// <summary>
        /// Gets the driver id from name
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="dc">The dc.</param>
        /// <returns>
        /// If driver name is null or empty, null.
        /// If actually 0, null. If any non-deleted driver Name matches, the first instance is returned, as an int
        /// </returns>
        public static int? GetDriverIdFromName(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                var result = GetCompiledDriverIdFromNameExclDel(dc, value);
                if (result == 0) return null;
                return result;
            }
            return null;
        }

        /// <summary>
        /// Gets the driver id from name, does not include deleted drivers.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="dc">The dc.</param>
        /// <returns>If Name is null or empty, null.
        /// if actually 0, null. If any non-deleted driver Name matches, the first instance is returned, as an int</returns>
        public static int? GetDriverIdFromNameExclDel(string value, ZalroniaDataContext dc)
        {
            // Unlike GetDriverIdFromName, a whitespace-only value is not rejected here and is
            // matched as given.
            if (!string.IsNullOrEmpty(value))
            {
                var result = GetCompiledDriverIdFromNameExclDel(dc, value);
                if (result == 0) return null;
                return result;
            }
            return null;
        }

        /// <summary>
        /// Create or Update Driver on Name or Code
        /// </summary>
        /// <param name="name"></param>
        /// <param name="code"></param>
        /// <param name="pin"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static Driver CreateUpdateDriver(string name, string code, string pin, string payrollId, string user, ZalroniaDataContext dc)
        {
            Driver driver = null;

            if (string.IsNullOrEmpty(code))
            {
                if (string.IsNullOrEmpty(name))
                    return null;

                // The name match is case-insensitive and trimmed, and it only considers
                // non-deleted drivers.
                driver = dc.Drivers.FirstOrDefault(x => x.Name.ToLower().Trim() == name.ToLower().Trim() && x.Deleted == false); //Code is null so no point to match it

                if (driver == null)
                {
                    driver = new Driver
                    {
                        Name = name,
                        Code = "0",
                        Pin = pin,
                        PayrollId = payrollId,
                        Created = DateTime.Now,
                        LastModified = DateTime.Now,
                        LastModifiedUser = user
                    };
                    dc.Drivers.InsertOnSubmit(driver);
                }
                else
                {
                    if (!string.IsNullOrEmpty(code))
                        driver.Code = code;
                    driver.Pin = pin;
                    driver.PayrollId = payrollId;
                    driver.LastModified = DateTime.Now;
                    driver.LastModifiedUser = user;
                }
                dc.SubmitChanges();

                return driver;
            }
            else
            {
                // The code match is case-insensitive and ignores surrounding spaces, and it also
                // matches soft-deleted rows. A matching deleted driver is therefore updated in
                // place rather than a new one being inserted.
                driver = dc.Drivers.FirstOrDefault(x => x.Code.ToLower().Trim() == code.ToLower().Trim());

                if (driver == null)
                {
                    driver = new Driver
                    {
                        Name = name,
                        Code = code,
                        Pin = pin,
                        PayrollId = payrollId,
                        Created = DateTime.Now,
                        LastModified = DateTime.Now,
                        LastModifiedUser = user
                    };
                    dc.Drivers.InsertOnSubmit(driver);
                }
                else
                {
                    driver.Name = name;
                    driver.Pin = pin;
                    driver.PayrollId = payrollId;
                    driver.LastModified = DateTime.Now;
                    driver.LastModifiedUser = user;
                }
                dc.SubmitChanges();

                return driver;
            }
        }

        /// <summary>
        /// Gets the or create driver id from code and/or name, does not include deleted
        /// </summary>
        /// <param name="driverCode">The driver code.</param>
        /// <param name="driverName">Name of the driver.</param>
        /// <param name="dc">The dc.</param>
        /// <returns></returns>
        public static int? GetOrCreateDriverIdFromCodeName(string driverCode, string driverName, string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(driverCode) && !string.IsNullOrEmpty(driverName))
            {
                var trimmedCode = driverCode.Trim();
                var trimmedName = driverName.Trim();
                if (!string.IsNullOrEmpty(trimmedCode) && !string.IsNullOrEmpty(trimmedName))
                {
                    var driver = new Driver
                    {
                        Code = trimmedCode,
                        Name = trimmedName,
                        Created = DateTime.Now,
                        CreatedBy = user
                    };

                    // driver.Code and driver.Name are already trimmed, so only the stored side
                    // needs trimming here.
                    var existingDriver = dc.Drivers.FirstOrDefault(d =>
                        d.Code.Trim().ToLower() == driver.Code.ToLower() &&
                        d.Name.Trim().ToLower() == driver.Name.ToLower() &&
                        !d.Deleted);

                    if (existingDriver != null)
                    {
                        return existingDriver.Id;
                    }

                    dc.Drivers.InsertOnSubmit(driver);
                    dc.SubmitChanges();

                    // Id is read only after SubmitChanges, once the insert has run.
                    return driver.Id;
                }
            }
            else if (String.IsNullOrEmpty(driverCode) && !String.IsNullOrEmpty(driverName))
            {
                return GetDriverIdFromNameExclDel(driverName, dc);
            }
            return null;
        }

        public static bool IsWeihbridgeNewVehicleDefault(string code, ZalroniaDataContext dc)
        {
            // Exact, case-sensitive comparison between the setting value and the code.
            if (SettingsHelper.LoadSetting("wbnewdriverdefaultdriver", dc) == code)
            { return true; }
            return false;
        }

        /// <summary>
        /// Deletes based on id, send to online
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="user">The user.</param>
        /// <param name="dc">The dc.</param>
        /// <param name="mc">The mc.</param>
        public static void Delete(int id, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // The lookup does not filter on Deleted, so an already deleted driver is marked again.
            // An unknown id does nothing.
            Driver driver = dc.Drivers.FirstOrDefault(a => a.Id == id);
            if (driver != null)
            {
                driver.Deleted = true;
                driver.LastModified = DateTime.Now;
                driver.LastModifiedUser = user;
                dc.SubmitChanges();
                // This runs only after SubmitChanges, so the Deleted flag is already saved when
                // the driver is sent online.
                ExternalZalroniaLiveHelper.SendDrivers(driver.Id, dc, mc);
            }
        }

        #region Driver Signature

        //Store type = 27 = driver signature
        public static byte[] GetDriverSignature(int driverId, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var keyName = GetDriverSignatureKey(driverId);
            return ImageHelper.GetImage(keyName, null, StoreType.DriverSignature, dcImage);
        }

        private static string GetDriverSignatureKey(int driverId)
        {
            // All signature operations build their key here, so they read and write the same
            // entry. For example, driver 42 gives "DriverSign_42".
            return "DriverSign_" + driverId.ToString();
        }

        public static void AddSignatureFromBytes(int driverId, byte[] driverSign, string username, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var keyName = GetDriverSignatureKey(driverId);
            ImageHelper.AddImage(keyName, "", null, driverSign, StoreType.DriverSignature, username, keyName, dc, dcImage);
        }

        public static void AddSignatureFromFileUpload(int driverId, FileUpload driverFileUpload, string username, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var keyName = GetDriverSignatureKey(driverId);
            ImageHelper.AddImage(keyName, "", null, driverFileUpload, null, StoreType.DriverSignature, "", "", username, keyName, null, false, false, false, dc, dcImage);
        }

        public static void RemoveSignature(int driverId, string username, ZalroniaStoreDataContext dcImage)
        {
            var keyName = GetDriverSignatureKey(driverId);
            // Deletes repeatedly until nothing remains under the key, so several images stored
            // under one key are all removed. This relies on each DeleteImageByName call removing
            // an entry.
            while (ImageHelper.DoesExist(keyName, false, dcImage))
            {
                ImageHelper.DeleteImageByName(keyName, username, dcImage);
            }
        }

        /// <summary>
        /// Compiled once and shared across calls and contexts. Selecting an int and taking
        /// FirstOrDefault yields 0, not null, when no non-deleted driver matches, so callers turn 0
        /// into null.
        /// </summary>
        static readonly Func<ZalroniaDataContext, string, int?> GetCompiledDriverIdFromCode =
        CompiledQuery.Compile(
            (ZalroniaDataContext dc, string value) =>
                (int?)dc.Drivers.Where(a => a.Deleted == false && a.Code == value).Select(a => a.Id).FirstOrDefault());

        static readonly Func<ZalroniaDataContext, int, string> GetCompiledDriverCodeFromId =
        CompiledQuery.Compile(
            (ZalroniaDataContext dc, int id) =>
                dc.Drivers.Where(a => a.Deleted == false && a.Id == id).Select(a => a.Code).FirstOrDefault());

        static readonly Func<ZalroniaDataContext, int, string> GetCompiledDriverNameFromId =
        CompiledQuery.Compile(
            (ZalroniaDataContext dc, int id) =>
                dc.Drivers.Where(a => a.Deleted == false && a.Id == id).Select(a => a.Name).FirstOrDefault());

        static readonly Func<ZalroniaDataContext, string, int?> GetCompiledDriverIdFromNameExclDel =
        CompiledQuery.Compile(
            (ZalroniaDataContext dc, string value) =>
                (int?)dc.Drivers.Where(a => a.Deleted == false && a.Name == value).Select(a => a.Id).FirstOrDefault());
        #endregion
    }
}
