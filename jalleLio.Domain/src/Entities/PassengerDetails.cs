/*
 * Collects one traveller's booking details: customer contact, name, gender, age, address and
 * contact data, seat number, a title list, focus flags and a cancellation flag. Only CustomerName,
 * CustomerMobileNo, SeatNo and CanApplyCancellation go through the base class's Get and Set
 * accessors; the rest are plain properties.
 */
using System.Collections.Generic;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class PassengerDetails : BaseEfEntity
    {
        /// <summary>
        /// These are the backing fields for the two focus properties below, which assign them
        /// directly with no change notification from this class.
        /// </summary>
        bool isPassengerNameFocused;
        bool isPickerFocused;

        public string CustomerName { get => Get<string>(); set => Set(value); }
        public string CustomerMobileNo { get => Get<string>(); set => Set(value); }

        public string TravellerDetails { get; set; }
        public string Name { get; set; }
        public string Gender { get; set; }
        public string Age { get; set; }
        public string TotalAmount { get; set; }
        public string MobileNo { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Pincode { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// This list stays null until it is assigned, since auto-properties start at their default.
        /// </summary>
        public List<string> LstTitleNameval { get; set; }
        public string SeatNo { get => Get<string>(); set => Set(value); }

        public bool IsPassengerNameFocused { get => isPassengerNameFocused; set => isPassengerNameFocused = value; }
        public bool IsPickerFocused { get => isPickerFocused; set => isPickerFocused = value; }
        public bool CanApplyCancellation { get => Get<bool>(); set => Set(value); }
    }
}
