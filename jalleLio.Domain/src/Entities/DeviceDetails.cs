/*
 * Holds descriptive strings about a device and the app on it: model, type, OS version,
 * manufacturer and app version, plus ImeiNo and DeviceToken values. Every property is a string
 * read and written by name through the base class's Get and Set. No property has validation or a
 * derived value.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class DeviceDetails : BaseEfEntity
    {
        public string ImeiNo
        {
            get { return Get<string>(nameof(ImeiNo)); }
            set { Set(value, nameof(ImeiNo)); }
        }

        public string DeviceModel
        {
            get { return Get<string>(nameof(DeviceModel)); }
            set { Set(value, nameof(DeviceModel)); }
        }


        public string DeviceType
        {
            get { return Get<string>(nameof(DeviceType)); }
            set { Set(value, nameof(DeviceType)); }
        }

        public string DeviceOSVersion
        {
            get { return Get<string>(nameof(DeviceOSVersion)); }
            set { Set(value, nameof(DeviceOSVersion)); }
        }

        public string DeviceManufacturer
        {
            get { return Get<string>(nameof(DeviceManufacturer)); }
            set { Set(value, nameof(DeviceManufacturer)); }
        }

        public string AppVersion
        {
            get { return Get<string>(nameof(AppVersion)); }
            set { Set(value, nameof(AppVersion)); }
        }
        /// <summary>
        /// Stored like the other properties, so nothing here checks its format or length.
        /// </summary>
        public string DeviceToken
        {
            get { return Get<string>(nameof(DeviceToken)); }
            set { Set(value, nameof(DeviceToken)); }
        }
    }
}
