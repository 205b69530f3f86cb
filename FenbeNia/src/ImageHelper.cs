using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    /// Images of the image store (photos and signatures of jobs, collections ...) for tickets
    /// and reports.
    /// </summary>
    public partial class ImageHelper
    {
        /// <summary>
        /// A stored image's name and data.
        /// </summary>
        public class ImageData
        {
            public string Name { get; set; }
            public byte[] Data { get; set; }
        }

        /// <summary>
        /// A stored image as listed against a record, without its data.
        /// </summary>
        public class ImageItem
        {
            public long Id { get; set; }
            public string Name { get; set; }
            public long LookupId { get; set; }
            public long Size { get; set; }
        }

        /// <summary>
        /// Makes an image from stored image data (a photo or a signature); null when there is no
        /// data.
        /// </summary>
        public static Image CreateImage(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }

            using (var stream = new MemoryStream(data))
            {
                // Image.FromStream needs its stream for the image's lifetime, so the image is
                // copied before the stream is closed.
                using (var image = Image.FromStream(stream))
                {
                    return new Bitmap(image);
                }
            }
        }

        /// <summary>
        /// Gets the live images stored against a record, oldest first. Internal images are left
        /// out unless includeInternal is set.
        /// </summary>
        public static List<ImageData> GetImagesData(long lookupId, StoreType storeType, bool includeInternal, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            int type = (int)storeType;
            return dcImage.Images
                .Where(a => a.Deleted == false && a.LookupId == lookupId && a.Type == type && (includeInternal || a.Internal == false))
                .OrderBy(a => a.Created)
                .Select(a => new ImageData
                {
                    Name = a.Name,
                    Data = a.ImageData
                })
                .ToList();
        }
        /// <summary>
        /// The data of the newest live image of this name stored against the record; with no
        /// lookupId, of the newest of this name and store type. Null when there is none.
        /// </summary>
        public static byte[] GetImage(string name, long? lookupId, StoreType storeType, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            int type = (int)storeType;
            return dcImage.Images
                .Where(a => a.Deleted == false && a.Name == name && a.Type == type && (lookupId == null || a.LookupId == lookupId.Value))
                .OrderByDescending(a => a.Created)
                .Select(a => a.ImageData)
                .FirstOrDefault();
        }

        /// <summary>
        /// The name and data of a live image; null when there is none with this id.
        /// </summary>
        public static ImageData GetImageById(long id, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            return dcImage.Images
                .Where(a => a.Deleted == false && a.Id == id)
                .Select(a => new ImageData
                {
                    Name = a.Name,
                    Data = a.ImageData
                })
                .FirstOrDefault();
        }

        /// <summary>
        /// Lists the live images stored against a record, oldest first. Internal images are left
        /// out unless includeInternal is set.
        /// </summary>
        public static List<ImageItem> GetImages(long lookupId, StoreType storeType, bool includeInternal, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            int type = (int)storeType;
            return dcImage.Images
                .Where(a => a.Deleted == false && a.LookupId == lookupId && a.Type == type && (includeInternal || a.Internal == false))
                .OrderBy(a => a.Created)
                .Select(a => new ImageItem
                {
                    Id = a.Id,
                    Name = a.Name,
                    LookupId = a.LookupId,
                    Size = a.Size
                })
                .ToList();
        }

        /// <summary>
        /// Stores an image against a record and returns its id. The data comes from fileData, or
        /// else from the upload control or the posted file. It is re-encoded to the format ext
        /// at the quality resize (a percentage) when either is given. imageSelector is the
        /// image's guid (a new one when empty). With pinToAddress or pinToAccount a copy is also
        /// stored against the record's address or account, where the record has one.
        /// </summary>
        public static int AddImage(string name, string imageUrl, long? relationId, System.Web.UI.WebControls.FileUpload upload, byte[] fileData, StoreType storeType, string ext, string resize, string user, string imageSelector, HttpPostedFile file, bool pinToAddress, bool pinToAccount, bool setInternal, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            byte[] data = fileData;
            if (data == null && upload != null && upload.HasFile)
            {
                data = upload.FileBytes;
            }
            if (data == null && file != null)
            {
                using (var stream = new MemoryStream())
                {
                    file.InputStream.CopyTo(stream);
                    data = stream.ToArray();
                }
            }
            if (data == null)
            {
                return 0;
            }

            if (!string.IsNullOrEmpty(ext) || !string.IsNullOrEmpty(resize))
            {
                var converted = ConvertImageData(data, null, null, ConvertImagePercentage(resize), ConvertImageFormat(ext));
                if (converted != null)
                {
                    data = converted.Data;
                }
            }

            if (string.IsNullOrEmpty(imageSelector))
            {
                imageSelector = Guid.NewGuid().ToString();
            }

            var image = InsertImage(name, imageUrl, relationId ?? 0, data, storeType, user, imageSelector, setInternal, dcImage);

            if ((pinToAddress || pinToAccount) && relationId.HasValue)
            {
                int? addressId;
                int? accountId;
                GetAddressAndAccountOf(storeType, relationId.Value, dc, out addressId, out accountId);
                if (pinToAddress && addressId.HasValue)
                {
                    InsertImage(name, imageUrl, addressId.Value, data, StoreType.Address, user, imageSelector, setInternal, dcImage);
                }
                if (pinToAccount && accountId.HasValue)
                {
                    InsertImage(name, imageUrl, accountId.Value, data, StoreType.Account, user, imageSelector, setInternal, dcImage);
                }
            }

            return (int)image.Id;
        }

        public static int AddImage(string name, string imageUrl, long? relationId, System.Web.UI.WebControls.FileUpload upload, byte[] fileData, StoreType storeType, string ext, string resize, string user, string imageSelector, HttpPostedFile file, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            return AddImage(name, imageUrl, relationId, upload, fileData, storeType, ext, resize, user, imageSelector, file, false, false, false, dc, dcImage);
        }

        public static int AddImage(string name, string description, long? lookupId, System.Web.UI.WebControls.FileUpload upload, byte[] fileData, StoreType storeType, string ext, string resize, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            return AddImage(name, description, lookupId, upload, fileData, storeType, ext, resize, user, null, null, false, false, false, dc, dcImage);
        }

        public static int AddImage(string name, string description, long? lookupId, System.Web.UI.WebControls.FileUpload upload, byte[] fileData, StoreType storeType, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            return AddImage(name, description, lookupId, upload, fileData, storeType, "", "", user, null, null, false, false, false, dc, dcImage);
        }

        public static int AddImage(string name, string description, long? lookupId, byte[] data, StoreType storeType, string user, string guid, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            return AddImage(name, description, lookupId, null, data, storeType, "", "", user, guid, null, false, false, false, dc, dcImage);
        }

        /// <summary>
        /// Stores the data as it is, with a new guid; nothing is stored when there is no data.
        /// </summary>
        public static int AddImage(string name, string description, long lookupId, byte[] data, StoreType storeType, string user, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            if (data == null)
            {
                return 0;
            }
            return (int)InsertImage(name, description, lookupId, data, storeType, user, Guid.NewGuid().ToString(), false, dcImage).Id;
        }

        private static ZalroniaStoreDatabase.Image InsertImage(string name, string description, long lookupId, byte[] data, StoreType storeType, string user, string guid, bool setInternal, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            var image = new ZalroniaStoreDatabase.Image
            {
                Name = name,
                Description = description ?? "",
                LookupId = lookupId,
                Type = (int)storeType,
                ImageData = data,
                Size = data.Length,
                Internal = setInternal,
                Guid = guid,
                Created = DateTime.Now,
                CreatedBy = user
            };
            dcImage.Images.InsertOnSubmit(image);
            dcImage.SubmitChanges();
            return image;
        }

        private static void GetAddressAndAccountOf(StoreType storeType, long lookupId, ZalroniaDataContext dc, out int? addressId, out int? accountId)
        {
            addressId = null;
            accountId = null;
            switch (storeType)
            {
                case StoreType.SkipJob:
                    var skipOrder = dc.SkipJobs.Where(a => a.Id == lookupId).Select(a => a.SkipOrder).FirstOrDefault();
                    if (skipOrder != null)
                    {
                        addressId = skipOrder.AddressId;
                        accountId = skipOrder.AccountId;
                    }
                    break;
                case StoreType.MaterialJob:
                    var materialOrder = dc.MaterialJobs.Where(a => a.Id == lookupId).Select(a => a.MaterialOrder).FirstOrDefault();
                    if (materialOrder != null)
                    {
                        addressId = materialOrder.AddressId;
                        accountId = materialOrder.AccountId;
                    }
                    break;
                case StoreType.TradeCollection:
                    var collection = dc.Collections.Where(a => a.Id == lookupId).FirstOrDefault();
                    if (collection != null)
                    {
                        addressId = collection.AddressId;
                        accountId = collection.AccountId;
                    }
                    break;
                case StoreType.Address:
                    addressId = (int)lookupId;
                    break;
                case StoreType.Account:
                    accountId = (int)lookupId;
                    break;
            }
        }

        /// <summary>
        /// Whether an image with this guid is stored; deleted images count only with
        /// includeDeleted.
        /// </summary>
        public static bool DoesExist(string guid, bool includeDeleted, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            return dcImage.Images.Any(a => a.Guid == guid && (includeDeleted || a.Deleted == false));
        }

        /// <summary>
        /// Whether a live image of this name is stored against the record.
        /// </summary>
        public static bool DoesExist(string name, long lookupId, StoreType storeType, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            int type = (int)storeType;
            return dcImage.Images.Any(a => a.Deleted == false && a.Name == name && a.LookupId == lookupId && a.Type == type);
        }

        /// <summary>
        /// Marks the live images with this guid deleted; false when there was none.
        /// </summary>
        public static bool DeleteImage(string guid, string user, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            return MarkDeleted(dcImage.Images.Where(a => a.Deleted == false && a.Guid == guid), user, dcImage);
        }

        public static bool DeleteImageByName(string name, string user, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            return MarkDeleted(dcImage.Images.Where(a => a.Deleted == false && a.Name == name), user, dcImage);
        }

        public static bool DeleteImages(long? lookupId, StoreType storeType, string user, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            int type = (int)storeType;
            long id = lookupId ?? 0;
            return MarkDeleted(dcImage.Images.Where(a => a.Deleted == false && a.LookupId == id && a.Type == type), user, dcImage);
        }

        private static bool MarkDeleted(IQueryable<ZalroniaStoreDatabase.Image> query, string user, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            var images = query.ToList();
            foreach (var image in images)
            {
                image.Deleted = true;
                image.LastModified = DateTime.Now;
                image.LastModifiedBy = user;
            }
            dcImage.SubmitChanges();
            return images.Count > 0;
        }

        /// <summary>
        /// A quality percentage from its setting text, 1 to 100; 100 when the text is not a
        /// number.
        /// </summary>
        public static long ConvertImagePercentage(string percentage)
        {
            long value;
            if (!long.TryParse((percentage ?? "").Trim().TrimEnd('%'), out value))
            {
                return 100;
            }
            return Math.Max(1, Math.Min(100, value));
        }

        /// <summary>
        /// The image format named by an upload format setting or a file extension (jpeg, png,
        /// gif, bmp, tif); JPEG for anything else.
        /// </summary>
        public static ImageFormat ConvertImageFormat(string format)
        {
            switch ((format ?? "").Trim().TrimStart('.').ToLowerInvariant())
            {
                case "png":
                    return ImageFormat.Png;
                case "gif":
                    return ImageFormat.Gif;
                case "bmp":
                    return ImageFormat.Bmp;
                case "tif":
                case "tiff":
                    return ImageFormat.Tiff;
                default:
                    return ImageFormat.Jpeg;
            }
        }

        /// <summary>
        /// Re-encodes image data in the given format, JPEG at the given quality, scaled to the
        /// width and height where given (one of them keeps the aspect ratio). Null when the data
        /// is not an image.
        /// </summary>
        public static ImageData ConvertImageData(byte[] data, int? width, int? height, long quality, ImageFormat format)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }
            try
            {
                using (var source = CreateImage(data))
                {
                    int newWidth = width ?? (height.HasValue ? (int)Math.Round((double)source.Width * height.Value / source.Height) : source.Width);
                    int newHeight = height ?? (width.HasValue ? (int)Math.Round((double)source.Height * width.Value / source.Width) : source.Height);
                    using (var target = new Bitmap(newWidth, newHeight))
                    {
                        using (var graphics = Graphics.FromImage(target))
                        {
                            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            graphics.DrawImage(source, 0, 0, newWidth, newHeight);
                        }
                        using (var stream = new MemoryStream())
                        {
                            var codec = ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => c.FormatID == format.Guid);
                            if (codec != null && format.Guid == ImageFormat.Jpeg.Guid)
                            {
                                using (var parameters = new EncoderParameters(1))
                                {
                                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                                    target.Save(stream, codec, parameters);
                                }
                            }
                            else
                            {
                                target.Save(stream, format);
                            }
                            return new ImageData { Data = stream.ToArray() };
                        }
                    }
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Puts a signature or photo with a transparent background onto white and returns it as
        /// PNG, so it prints as drawn. No data gives no data.
        /// </summary>
        public static byte[] RemoveTransparency(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return data;
            }
            using (var source = CreateImage(data))
            using (var target = new Bitmap(source.Width, source.Height))
            {
                using (var graphics = Graphics.FromImage(target))
                {
                    graphics.Clear(Color.White);
                    graphics.DrawImage(source, 0, 0, source.Width, source.Height);
                }
                using (var stream = new MemoryStream())
                {
                    target.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }
    }
}
