/*
 * Boarding point records. BoardingPointDetails is a bare code, name and time, while
 * BusBoardingPoints adds contact fields and a display label built from name and time.
 */
namespace jalleLio.Domain.CustomEntities
{
    using System;
    using Zendabex.Entity;

    public class BoardingPointDetails
    {
        public int code { get; set; }

        public string name { get; set; }

        public DateTime time { get; set; }
    }

    public class BusBoardingPoints : BaseEfEntity
    {
        private string strboardingPointWithTime;

        public string address { get; set; }

        public string code { get; set; }

        public string contactNumber { get; set; }

        public string landMark { get; set; }

        public string name { get; set; }

        public DateTime time { get; set; }

        public string StrBoardingPointWithTime
        {
            get
            {
                // The label is recomputed on every read and overwrites the backing field. A
                // DateTime's text is never empty, so only the name decides: "Central" at 18:05
                // reads "Central (6:05 PM)", and an empty name gives an empty string.
                return this.strboardingPointWithTime = !string.IsNullOrEmpty(this.name) && !string.IsNullOrEmpty(this.time.ToString()) ? this.name + " (" + this.time.ToString("h:mm tt") + ")" : string.Empty;
            }

            set
            {
                this.strboardingPointWithTime = value;
                this.RaisePropertyChanged(nameof(this.StrBoardingPointWithTime));
            }
        }
    }
}
