/*
 * Stores or removes images sent from mobile devices, keyed by a Guid, in the image store database.
 * Zalronia_Mobile_SavePhoto deletes an existing image when the handheld marks it deleted and
 * leaves an existing one untouched otherwise. For a new Guid it maps LookupType to a StoreType,
 * rewriting LookupId to a job id where needed, then converts the photo and adds it.
 * Zalronia_Mobile_DeletePhoto removes an image by Guid. Both throw MessageProcessingException for
 * an unmapped lookup type or a failed delete, and only log when there is nothing to do.
 */
using Welrobex.Messaging.Common;
using FenbeNia;
using FenbeNia.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using System.Data.Linq;
using FenbeNia.Messaging.Shared;
using ZalroniaStoreDatabase;
using Zalronia.Core;
using Zalronia.Reporting;

namespace Zalronia.MobileMessageServer.MessageProcessing
{
    class PhotoMessageProcessor
    {
        /// <summary>
        /// The log shows "DELETED" whenever Photo is null or DeletedOnHandheld is not false.
        /// Because a null flag compared with == false gives false, a photo with no flag set is
        /// logged as DELETED even though it is then saved.
        /// </summary>
        public static void Zalronia_Mobile_SavePhoto(Zalronia_Mobile_SavePhoto message, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            //SAVE
            WelteBexLogHelper.Log.InfoFormat("Saving image. Guid: {0} Created: {1} Description: {2} LookupType: {3} LookupId: {4} Photo: {5} ",
                message.Guid,
                message.Created,
                message.Description,
                message.LookupType,
                message.LookupId,
                message.Photo != null && message.DeletedOnHandheld == false 
                    ? message.Photo.Length + " bytes."
                    : "DELETED"
                );

            var imageWithGuidAlreadyExists = ImageHelper.DoesExist(message.Guid, true, dcStore);
            // multiPageTiff starts from the imageautosetinternal setting, and the two
            // loading-ticket lookup types below force it to true. It is passed to every add call.
            var multiPageTiff = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("imageautosetinternal", dc), false);

            // Deletion needs both an existing image and a flag explicitly true. An existing image
            // with a null or false flag reaches the branch that leaves it in place.
            if (imageWithGuidAlreadyExists && (message.DeletedOnHandheld.HasValue && message.DeletedOnHandheld == true))
            {
                ImageHelper.DeleteImage(message.Guid, user, dcStore);
            }
            else
            {
                //Job select from mobile is done via the file manager by requesting a message of StoreType 'Job'. The server sends back the job requested
                //Any image is therefore a link against a Job.

                //as images with the same guid doesn't exis then we just add a new image
                if (!imageWithGuidAlreadyExists)
                {
                    StoreType? storeType = null; ;
                    // A LookupType not listed here leaves storeType null, and the message is then
                    // rejected below. SkipJobAnalysis and SkipJob share a store type.
                    switch (message.LookupType)
                    {
                        case "SkipJobAnalysis":
                        case "SkipJob":
                            storeType = StoreType.SkipJob;
                            break;
                        case "TradeCollection":
                            storeType = StoreType.TradeCollection;
                            break;
                        case "MaterialJob":
                            storeType = StoreType.MaterialJob;
                            break;
                        case "MaterialLoadingTicket":
                            storeType = StoreType.MaterialJob;
                            multiPageTiff = true;
                            break;
                        case "MaterialTicketNumber":
                            storeType = StoreType.MaterialTicketNumber;
                            break;
                        case "WeighingLoadingTicket":
                            multiPageTiff = true;
                            storeType = StoreType.WeighJob;
                            break;
                        case "TradeRound":
                            storeType = StoreType.TradeRound;
                            break;
                        // The weighbridge job is read by the numeric LookupId. The image is filed
                        // against its skip job if it has one, else its material job, else the
                        // weighbridge job id itself. Name gets the WA_Alone_ prefix in every case.
                        case "StandAloneAnalysis":
                            message.Name = "WA_Alone_" + message.Name;
                            var wbj = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == Convert.ToInt32(message.LookupId));
                            if (wbj != null && wbj.SkipJobId.HasValue)
                            {
                                message.LookupId = wbj.SkipJobId.Value.ToString();//Total Hack. We set this to actual SJ job, because there is no WbJob_Image

                                storeType = StoreType.SkipJob;
                            }
                            else if (wbj != null && wbj.MaterialJobId.HasValue)
                            {
                                message.LookupId = wbj.MaterialJobId.Value.ToString();//Total Hack. We set this to actual MJ job, because there is no WbJob_Image

                                storeType = StoreType.MaterialJob;
                            }
                            else
                            {
                                storeType = StoreType.WeighJob; //without wbj_joing_table can't guarantuee a wbj exists, or may not be finished yet
                            }
                            break;
                        case "ConcreteJob":
                            RMCJob rmcj = null;
                            MaterialJob mj = null;

                            // The LookupId prefix decides which table is searched by Guid, so at
                            // most one of rmcj and mj is set. A LookupId with neither prefix, or
                            // with no match, leaves storeType null and the message is rejected.
                            if (message.LookupId.StartsWith("MAT"))
                                mj = dc.MaterialJobs.FirstOrDefault(a => a.Guid == message.LookupId);
                            else if (message.LookupId.StartsWith("RMC"))
                                rmcj = dc.RMCJobs.FirstOrDefault(a => a.Guid == message.LookupId);

                            if (rmcj != null)
                            {
                                storeType = StoreType.RMCJob;
                                message.LookupId = rmcj.Id.ToString();//Total Hack. We set this to actual RMC job, because there is no RMCJob_image

                            }
                            else if (mj != null)
                            {
                                message.LookupId = mj.Id.ToString();//Total Hack. We set this to actual MJ job, because there is no MaterialJob_image
                                storeType = StoreType.MaterialJob;
                            }

                            break;
                    }

                    if (storeType != null)
                    {

                        //Converts Mobile PNG to the configured upload format and percentage (default JPEG at 80%)

                        byte[] imageConvertedtoPNGData = ImageConverter.ConvertToPng(message.Photo);
                        string UploadFormat = SettingsHelper.LoadSettingWithDefault("imagemobileuploadformat", "jpeg", dc);
                        string UploadPercentage = SettingsHelper.LoadSettingWithDefault("imagemobileuploadpercentage", "80", dc);
                        // && binds tighter than ||, so conversion runs unless the format is png or
                        // empty and the percentage is 100 or empty. The defaults jpeg and 80
                        // convert, png with 80 still converts, and png with 100 keeps the PNG
                        // bytes.
                        if (!string.IsNullOrEmpty(UploadFormat) && UploadFormat != "png" || (!string.IsNullOrEmpty(UploadPercentage) && UploadPercentage != "100"))
                        {
                            var converted = ImageHelper.ConvertImageData(imageConvertedtoPNGData, null, null, ImageHelper.ConvertImagePercentage(UploadPercentage), ImageHelper.ConvertImageFormat(UploadFormat));
                            // A null conversion result keeps the PNG data instead of failing.
                            if (converted != null)
                            {
                                imageConvertedtoPNGData = converted.Data;
                            }
                        }


                        List<long> documentIDs = new List<long>();
                        // LookupIds is an optional comma-separated list, and it is used only in
                        // the TradeCollection case. There each id gets its own
                        // AddImageToCollection call, and an empty list falls back to the single
                        // LookupId.
                        if (!string.IsNullOrEmpty(message.LookupIds)) documentIDs = message.LookupIds.Split(',').ToList().ToLongList();

                        //type specific actions here
                        switch (storeType)
                        {
                            case StoreType.TradeCollection:

                                if (documentIDs.Any())
                                {
                                    foreach (var id in documentIDs)
                                    {
                                        CollectionHelper.AddImageToCollection(message.Name, message.Description, id, imageConvertedtoPNGData, multiPageTiff, storeType.Value, user, message.Guid, dc, dcStore);
                                    }
                                }
                                else
                                {
                                    CollectionHelper.AddImageToCollection(message.Name, message.Description, Convert.ToInt64(message.LookupId), imageConvertedtoPNGData, multiPageTiff, storeType.Value, user, message.Guid, dc, dcStore);
                                }
                                break;
                            // FirstOrDefault over a long projection yields 0 when no non-deleted
                            // job has this ticket number, so the > 0 test decides. A match files
                            // the image under MaterialJob with that job's id. Otherwise the image
                            // is filed under MaterialTicketNumber, with LookupId itself converted
                            // to a number as the id.
                            case StoreType.MaterialTicketNumber:
                                // Support for externally captured images where we can only easily determine the material ticket associated
                                // and not the MaterialJob Id
                                // In this case it important to still copy the MaterialJob.TicketNo such that other images can be matched in the file-manager
                                long lMaterialJobId = dc.MaterialJobs
                                    .Where(mj => mj.TicketNo == message.LookupId && mj.Deleted == false)
                                    .Select(mj => mj.Id)
                                    .FirstOrDefault();
                                if (lMaterialJobId > 0)
                                {
                                    ImageHelper.AddImage(message.Name, message.Description, lMaterialJobId, null, imageConvertedtoPNGData, StoreType.MaterialJob, "", "", user, message.Guid, null, false, false, multiPageTiff, dc, dcStore);
                                }
                                else
                                {
                                    // MaterialJob not found in Zalronia so ignore the material ticket value
                                    ImageHelper.AddImage(message.Name, message.Description, Convert.ToInt64(message.LookupId), null, imageConvertedtoPNGData, storeType.Value, "", "", user, message.Guid, null, false, false, multiPageTiff, dc, dcStore);
                                }
                                break;
                            default:
                                ImageHelper.AddImage(message.Name, message.Description, Convert.ToInt64(message.LookupId), null, imageConvertedtoPNGData, storeType.Value, "", "", user, message.Guid, null, false, false, multiPageTiff, dc, dcStore);
                                break;
                        }
                    }
                    else
                    {
                        // LookupType is not valid so throw an exception that will land the message in the dead letter queue.
                        string message2 = string.Format("LookupType '{0}' in message does not match a StoreType in Zalronia 5.", message.LookupType);
                        // Nothing has been stored for this Guid at this point, so a later resend
                        // with a valid LookupType is treated as a new image.
                        throw new MessageProcessingException(message2);
                    }
                }
                else
                {
                    // A resend of an already stored Guid leaves the image as it is, neither
                    // replaced nor deleted.
                    WelteBexLogHelper.Log.Info("An image already exists with this guid. It will not be replaced.");
                }
            }
        }

        /// <summary>
        /// DoesExist is called with false here, while the save path passes true. A missing image is
        /// only warned about, so repeated delete messages complete without error. Only a
        /// DeleteImage call that returns false on an existing image throws
        /// MessageProcessingException.
        /// </summary>
        public static void Zalronia_Mobile_DeletePhoto(Zalronia_Mobile_DeletePhoto message, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            //DELETE
            WelteBexLogHelper.Log.InfoFormat("Deleting image. Guid: {0}", message.Guid);
            var imageWithGuidAlreadyExists = ImageHelper.DoesExist(message.Guid, false, dcStore);
            if (imageWithGuidAlreadyExists)
            {
                var success = ImageHelper.DeleteImage(message.Guid, user, dcStore);
                if (!success)
                {
                    throw new MessageProcessingException("Delete image failed. No exception message is available.");
                }
            }
            else
            {
                WelteBexLogHelper.Log.Warn("The image does not exist, or it has already been deleted.");
            }
        }
    }
}
