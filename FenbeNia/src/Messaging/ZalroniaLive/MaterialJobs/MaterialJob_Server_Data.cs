/*
 * Holds the server-side data for one material job as a flat set of properties: job and ticket
 * identity, vehicle, account, loading and unloading addresses, weighing and signature flags,
 * payments, prices and items. The constructor gives Payments an empty list, MaterialJobItemList a
 * new instance and the status the Unknown value, so those three are usable right away.
 * SiteAddressRiskAssessments gets no default and stays null until something assigns it.
 * StatusMobile and StatusMobileEnum read and write the same backing field, one as an int and the
 * other as the enum. The iMaterialJobOutletDependantData property hands back the object as that
 * interface, and logs an error and returns null if the cast throws.
 */
using FenbeNia.Messaging.Shared;
using System;
using System.Collections.Generic;
using Zalronia.Core;
using FenbeNia.External;
using Zalronia.DataBase;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class MaterialJob_Server_Data : iMaterialJobOutletDependantData
    {


        /// <summary>
        /// Backing field shared by StatusMobileEnum and StatusMobile, so setting either one changes
        /// what the other returns.
        /// </summary>
        private ExternalMaterialJobHelper.MaterialHandHeldStatuses _StatusMobileEnum;
        /// <summary>
        /// Backing field for LoadingAddressCode, which reads and writes it with no extra logic.
        /// </summary>
        private string _LoadingAddressCode;

        public long? VehicleScheduleId { get; set; }

        /// <summary>
        /// Sets the defaults that callers depend on: Payments and MaterialJobItemList are never
        /// null after construction unless a setter later replaces them.
        /// </summary>
        public MaterialJob_Server_Data()
        {
            this.Payments = new List<PaymentData>();
            this.StatusMobileEnum = ExternalMaterialJobHelper.MaterialHandHeldStatuses.Unknown;
            this.MaterialJobItemList = new MaterialJob_Server_ItemList();
        }

        public iMaterialJobOutletDependantData iMaterialJobOutletDependantData
        {
            get
            {
                // Stays null when the cast below throws, so callers get null instead of an
                // exception.
                iMaterialJobOutletDependantData rtn = null;
                try
                {
                    rtn = (iMaterialJobOutletDependantData)this;

                }
                catch
                {
                    // The log entry carries the ticket number and the outlet id, or "No Outlet"
                    // when OutletId has no value. It opens a new data context from the configured
                    // connection for the log write.
                    LogHelper.Log(LogAction.Error
                                , string.Format("MaterialJob_Server_Data.iMaterialJobOutletDependantData cast failed TicketNo={0} OutletId={1}"
                                                , this.TicketNumber
                                                , this.OutletId.HasValue ? this.OutletId.Value.ToString() : "No Outlet"
                                                )
                                , null
                                , null
                                , this.TicketNumber
                                , LogType.ErrorInCodeNeedsChecking
                                , new ZalroniaDataContext(AppConfig.Value.DataBase.Connection)
                                );
                }
                return rtn;
            }
        }

        public long? MaterialJobId { get; set; }
        public int? CompanyId { get; set; }
        public string Guid { get; set; }
        public string ClientCode { get; set; }
        public long? TransactionId { get; set; }
        public bool JourneyIsOutbound { get; set; }
        public int? OutletId { get; set; }
        public string OutletCode { get; set; }
        public string OutletName { get; set; }
        public bool OutletIsExternal { get; set; }
        public string ActivityCode { get; set; }
        public int VehicleId { get; set; }
        public string VehicleRegistration { get; set; }
        public string VehicleTypeCode { get; set; }
        public string VehicleTypeDescription { get; set; }
        public int? VehicleTareWeight { get; set; }
        public DateTime? VehicleTareWeightDateTime { get; set; }

        public string TicketNumber { get; set; }

        public DateTime TicketDate { get; set; }

        public int VehicleScheduleOrder { get; set; }
        public string PlannedDeliveryTime { get; set; }

        /// <summary>
        /// The getter formats the enum with "d", which gives its underlying number as a string, and
        /// converts that to int. For example, a member with value 3 becomes "3" and then 3. The
        /// setter turns the int into a string and hands it to Enum.Parse. Enum.Parse accepts any
        /// numeric string for the enum type, so an int that matches no named member gives an
        /// unnamed enum value instead of an exception.
        /// </summary>
        public int StatusMobile { get { return Convert.ToInt32(StatusMobileEnum.ToString("d")); } set { this.StatusMobileEnum = (ExternalMaterialJobHelper.MaterialHandHeldStatuses)Enum.Parse(typeof(ExternalMaterialJobHelper.MaterialHandHeldStatuses), value.ToString()); } }
        /// <summary>
        /// Plain accessor over _StatusMobileEnum, which is also the store behind the int-valued
        /// StatusMobile.
        /// </summary>
        public ExternalMaterialJobHelper.MaterialHandHeldStatuses StatusMobileEnum { get { return this._StatusMobileEnum; } set { this._StatusMobileEnum = value; } }
        public string CustomerOrderNo { get; set; }
        public string OurOrderNo { get; set; }
        public string OrderedBy { get; set; }
        public string OrderedByTel { get; set; }
        public string AreaCode { get; set; }
        public string AreaCodeDescription { get; set; }

        public int? AccountAddressId { get; set; }
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
        public string AccountAddressLine1 { get; set; }
        public string AccountAddressLine2 { get; set; }
        public string AccountAddressLine3 { get; set; }
        public string AccountAddressTown { get; set; }
        public string AccountAddressCounty { get; set; }
        public string AccountAddressPostCode { get; set; }
        public string OrderNotes { get; set; }
        public string JobNotes { get; set; }
        public string MaterialOrderAddressExternalReference1 { get; set; }
        public string MaterialOrderAddressExternalReference2 { get; set; }
        public string MaterialOrderAddressExternalReference3 { get; set; }
        public string MaterialOrderAddressExternalReference4 { get; set; }
        public string HaulierName { get; set; }

        public int? LoadingAddressId { get; set; }
        public string LoadingAddressCode { get { return _LoadingAddressCode; } set { _LoadingAddressCode = value; } }
        public string LoadingAddressName { get; set; }
        public string LoadingAddress1 { get; set; }
        public string LoadingAddress2 { get; set; }
        public string LoadingAddress3 { get; set; }
        public string LoadingAddress4 { get; set; }
        public string LoadingAddressTown { get; set; }
        public string LoadingAddressPostCode { get; set; }
        public string LoadingAddressTelephone { get; set; }
        public string LoadingAddressContactName { get; set; }
        public bool IsMerchant { get; set; }
        public bool HideProductAndWeightsScreenOnLoading { get; set; }
        public bool OnLoadingRequireDriverSignature { get; set; }
        public bool OnLoadingRequiredSiteSignature { get; set; }

        public int? UnloadingAddressId { get; set; }
        public string UnloadingAddressCode { get; set; }
        public string UnloadingAddressName { get; set; }
        public string UnloadingAddress1 { get; set; }
        public string UnloadingAddress2 { get; set; }
        public string UnloadingAddress3 { get; set; }
        public string UnloadingAddress4 { get; set; }
        public string UnloadingAddressPostCode { get; set; }
        public string UnloadingAddressTelephone { get; set; }
        public string UnloadingAddressContactName { get; set; }
        public bool HideProductAndWeightsScreenOnUnLoading { get; set; }
        public bool OnUnloadingRequireDriverSignature { get; set; }
        public bool OnUnLoadingRequiredSiteSignature { get; set; }

        public bool WeighbridgeOnLoading { get; set; }
        public bool WeighbridgeOnUnloading { get; set; }
        public bool WeighOnLoading { get; set; }
        public bool WeighOnUnloading { get; set; }

        /// <summary>
        /// Nullable coordinates stay null unless set, so readers must check HasValue before using
        /// them.
        /// </summary>
        public decimal? LoadingAddressLatitude { get; set; }
        public decimal? LoadingAddressLongitude { get; set; }
        public decimal? UnloadingAddressLatitude { get; set; }
        public decimal? UnloadingAddressLongitude { get; set; }

        /// <summary>
        /// Starts as an empty list from the constructor, but the public setter can replace it,
        /// including with null.
        /// </summary>
        public List<PaymentData> Payments { get; set; }
        public bool CashSale { get; set; }

        /// <summary>
        /// These prices are non-nullable and default to 0. The weighbridge completion message holds
        /// its prices as nullable values instead.
        /// </summary>
        public decimal PriceNett { get; set; }
        public decimal PriceVAT { get; set; }
        public decimal PriceTotal { get; set; }

        public Nullable<int> QuestionnaireId { get; set; }
        public Nullable<int> QuestionnaireResultId { get; set; }
        /// <summary>
        /// Not initialised by the constructor, so it is null until assigned.
        /// </summary>
        public List<AddressRiskAssessmentData> SiteAddressRiskAssessments { get; set; }

        /// <summary>
        /// Created in the constructor, so it is non-null on a new instance unless reassigned.
        /// </summary>
        public MaterialJob_Server_ItemList MaterialJobItemList { get; set; }

        public DateTime? MaterialJobLastModified { get; set; }
        public string MaterialJobLastModifiedBy { get; set; }
        public string SICCode { get; set; }
        public string SICCodeDescription { get; set; }
        public string OutletWasteCode { get; set; }
        public string OutletWasteCodeIssuedBy { get; set; }

        public bool OnLoadingRequirePhoto { get; set; }
        public bool OnUnloadingRequirePhoto { get; set; }



        public string ExternalReference1Label { get; set; }
        public string ExternalReference2Label { get; set; }
        public string ExternalReference3Label { get; set; }
        public string ExternalReference4Label { get; set; }
        public string ExternalReference1Value { get; set; }
        public string ExternalReference2Value { get; set; }
        public string ExternalReference3Value { get; set; }
        public string ExternalReference4Value { get; set; }

        /// <summary>
        /// Access times are kept as strings and are not parsed or checked here.
        /// </summary>
        public string LoadingAddressAccessTimeFrom { get; set; }
        public string LoadingAddressAccessTimeTo { get; set; }
        public string UnloadingAddressAccessTimeFrom { get; set; }
        public string UnloadingAddressAccessTimeTo { get; set; }


    }
}
