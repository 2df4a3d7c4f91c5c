/*
 * Passenger entry for a bus booking. Name, gender, info and age go through the base Get/Set store,
 * and the title picker index sets the stored title text.
 */
using System.Collections.Generic;
using Zendabex.Entity;

namespace jalleLio.Domain.CustomEntities
{
    public class BusPassengerDetails : BaseEfEntity
    {
        private int _selectedTitleIndex;

        public List<string> LstCustomerTitle { get; set; }

        public string PassengerName
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string PassengerGender
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string PassengerInfo
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string PassengerAge
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string SeatNo { get; set; }

        public string Traveller { get; set; }

        public int SelectedTitleIndex
        {
            get { return this._selectedTitleIndex; }
            set
            {
                this._selectedTitleIndex = value;
                // Index 0 gives "Mr", 1 gives "Mrs", and any other value, negative ones included,
                // gives "Miss"; the text lands in PassengerGender.
                this.PassengerGender = this._selectedTitleIndex == 0 ? "Mr" : this._selectedTitleIndex == 1 ? "Mrs" : "Miss";
                this.RaisePropertyChanged(nameof(this.SelectedTitleIndex));
            }
        }
    }
}
