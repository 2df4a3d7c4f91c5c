/*
 * Holds a gallery image both as a string and as raw bytes through the base Get/Set store; the
 * constructor does nothing extra.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.CustomEntities
{
    public class CameraGalleryImages : BaseEfEntity
    {
        public CameraGalleryImages()
        {
        }

        public string Img
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public byte[] PostAdImages
        {
            get { return this.Get<byte[]>(); }
            set { this.Set(value); }
        }
    }
}
