/*
 * Builds questionnaire messages with Zalronia_Questionnaire_Server_MessageHelper and hands them to
 * MobileDeviceHelper for delivery. Questionnaire lists, and all current results for a vehicle, go
 * to devices of the ZalroniaLiveMaterials and ZalroniaLiveRoRo application types, while a single
 * result goes only to one vehicle. Each method builds its message and sends it in the same call,
 * and no state is kept between calls.
 */
using System;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Messaging.Shared;

namespace FenbeNia.External
{
	public class ExternalMQQuestionnaireHelper
	{
		/// <summary>
		/// The nullable QuestionnaireId and both update modes are passed unchanged to the message
		/// builder, so they decide which questionnaires the list holds and how devices apply it.
		/// </summary>
		public static void SendQuestionnaireAndQuestions(String user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc, 
                int? QuestionnaireId, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES List_UpdateMode, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES Item_UpdateMode)
		{
			Zalronia_Questionnaire_Server_List server_msg = Zalronia_Questionnaire_Server_MessageHelper.Create_Zalronia_Questionnaire_Server_List(user, dc, mc, List_UpdateMode, Item_UpdateMode, QuestionnaireId);


			// Only devices of these two application types receive the list.
			FenbeNia.Messaging.ApplicationType[] ApplicationTypes_ToIncludeMessage = new FenbeNia.Messaging.ApplicationType[] { 
                    FenbeNia.Messaging.ApplicationType.ZalroniaLiveMaterials, 
                    FenbeNia.Messaging.ApplicationType.ZalroniaLiveRoRo,
            };

			FenbeNia.Messaging.MobileDeviceHelper.SendMessageToDevices(server_msg, dc, mc, ApplicationTypes_ToIncludeMessage);
		}

        /// <summary>
        /// Only QuestionnaireId, QuestionaireResultId and the update modes shape the message; the
        /// ticket, registration and lookup parameters are not read here. When VehicleId is null,
        /// nothing is built or sent.
        /// </summary>
        internal static void SendQuestionaireResultAndResultItems(long? TicketId, String TicketNo, String VehicleReg, int? VehicleId, long? LookupId, QuestionnaireType? LookupType, int? QuestionnaireId, long? QuestionaireResultId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES List_UpdateMode, Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES Item_UpdateMode)
        {
            if (VehicleId.HasValue)
            {
                Zalronia_Questionnaire_Server_ResultList server_msg
                                    = Zalronia_Questionnaire_Server_MessageHelper.Create_Zalronia_Questionnaire_Server_ResultList
                                        (user, dc, mc, List_UpdateMode, Item_UpdateMode, QuestionnaireId, QuestionaireResultId);
                if (VehicleId.HasValue)
                {
                    FenbeNia.Messaging.MobileDeviceHelper.SendMessageToVehicle(server_msg, VehicleId.Value, dc, mc);
                }
            }
        }

        /// <summary>
        /// The builder receives only the Replace mode, so devices get the whole current set of
        /// results rather than changes. LookupType, VehicleReg and VehicleId are passed to the
        /// builder to pick those results.
        /// </summary>
        public static void SendAllCurrent_QuestionaireResultAndResultItems(String VehicleReg, int VehicleId, QuestionnaireType LookupType, String user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            Zalronia_Questionnaire_Server_ResultList server_msg
                                = Zalronia_Questionnaire_Server_MessageHelper.Create_Zalronia_Questionnaire_Server_ResultList_ForScheduledVehicleTickets
                                    (user, dc, mc,  Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Replace, LookupType, VehicleReg, VehicleId);              

            FenbeNia.Messaging.ApplicationType[] ApplicationTypes_ToIncludeMessage = new FenbeNia.Messaging.ApplicationType[] { 
                    FenbeNia.Messaging.ApplicationType.ZalroniaLiveMaterials, 
                    FenbeNia.Messaging.ApplicationType.ZalroniaLiveRoRo,
            };
                // The message goes to every device of the listed application types, not only to
                // VehicleId's vehicle.
                FenbeNia.Messaging.MobileDeviceHelper.SendMessageToDevices(server_msg, dc, mc, ApplicationTypes_ToIncludeMessage);
        }
    }
}
