using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Zalronia.Core;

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
    }
}
