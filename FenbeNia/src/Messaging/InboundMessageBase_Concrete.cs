/*
 * Resolves the job for a concrete-application message from its Guid, whose prefix picks the table
 * to search. StorageType reads the prefix once and caches the result. SetConcreteBase then fills
 * either rmcJob or materialJob, or logs and throws when the prefix is unknown. Only after a
 * recognised prefix does it ask the subclass to populate missing MetaData.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using Welrobex.Messaging.Common;
using log4net;
using System;
using System.Linq;

namespace FenbeNia.Messaging
{
    public abstract class InboundMessageBase_Concrete : InboundMessageBase
    {
        public enum MatOrRMCDBStorageType { Unknown, RMC, Materials }

        public MatOrRMCDBStorageType StorageType
        {
            get
            {
                // Computed on the first read and cached in _StorageType, so changing Guid
                // afterwards does not change the type. The prefix test is case-sensitive: "MAT12"
                // gives Materials, "RMC7" gives RMC and "mat12" gives Unknown. A null Guid makes
                // StartsWith throw here.
                if (_StorageType.HasValue == false)
                {
                    if (Guid.StartsWith("MAT"))
                    {
                        _StorageType = MatOrRMCDBStorageType.Materials;
                    }
                    else
                    {
                        if (Guid.StartsWith("RMC"))
                        {
                            _StorageType = MatOrRMCDBStorageType.RMC;
                        }
                        else
                        {
                            _StorageType = MatOrRMCDBStorageType.Unknown;
                        }
                    }
                }
                return _StorageType.Value;
            }
        }

        public string Guid
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnore]
        public RMCJob rmcJob = null;

        [System.Xml.Serialization.XmlIgnore]
        public MaterialJob materialJob = null;

        private MatOrRMCDBStorageType? _StorageType = null;


        public void SetConcreteBase(ZalroniaDataContext dc)
        {
            switch (StorageType)
            {
                // Only one of rmcJob and materialJob is assigned per call, and the other keeps
                // whatever value it already had.
                case MatOrRMCDBStorageType.RMC:
                    {
                        // Both lookups match on Guid and skip deleted rows, so a deleted job
                        // leaves the field null.
                        rmcJob = dc.RMCJobs.FirstOrDefault(a => a.Guid == Guid && a.Deleted == false);
                        break;
                    }
                case MatOrRMCDBStorageType.Materials:
                    {
                        materialJob = dc.MaterialJobs.FirstOrDefault(a => a.Guid == Guid && a.Deleted == false);
                        break;
                    }
                // For an unknown prefix the error is recorded through LoggedDataHelper before the
                // throw, so the MetaData step below never runs for such a message.
                default:
                    {
                        LoggedDataHelper.Log(LogAction.RecordAdded,
                                                            "Unrecognised concrete application GUID prefix ", 
                                                            null, 
                                                            null, 
                                                            Guid, 
                                                            LogType.Error, 
                                                            dc,
                                                            false);

                        throw new Exception("InboundMessageBase_Concrete.SetConcreteBase Unrecognised concrete application GUID prefix " + Guid);
                    }
            }

            if (MetaData == null)
            {
                PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(dc);
            }
        }
    }
}
