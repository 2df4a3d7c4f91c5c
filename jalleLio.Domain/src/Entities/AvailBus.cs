/*
 * Holds one bus search result and turns its raw fields into display text. Most values sit in the
 * base entity's store and are read and written through Get and Set, keyed by property name. The
 * Str, Lst, MinimumFare and MaximumFare getters build their results again on every read from those
 * stored values. ticketFare and cancellationTerms are typed object because each may hold a single
 * string or a Newtonsoft JArray of strings, and every derived getter branches on which of the two
 * it finds. Time strings use Constant formats and seat and hour strings append Label resource
 * text, so their exact output depends on those values.
 */
namespace jalleLio.Domain.Entities
{
    using Common;
    using CustomEntities;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Resources.LabelResources;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Zendabex.Entity;

    /// <summary>
    /// Get and Set are keyed with nameof, so each stored key is the property's own name; renaming a
    /// property also changes the key its value is kept under.
    /// </summary>
    public class AvailBus : BaseEfEntity
    {
        public AvailBus(){ }
        #region Public Properties
        public string acBus
        {
            get
            {
                return Get<string>(nameof(acBus));
            }

            set
            {
                Set(value, nameof(acBus));
            }
        }
        public DateTime arrivalTime
        {
            get
            {
                return Get<DateTime>(nameof(arrivalTime));
            }

            set
            {
                Set(value, nameof(arrivalTime));
            }
        }
        private string strArrivalTime;
        /// <summary>
        /// The getter builds its text from arrivalTime with Constant.TimeFormat on each read and
        /// writes it into strArrivalTime, so the text follows the current arrivalTime.
        /// </summary>
        public string StrArrivalTime
        {
            get
            {
                return strArrivalTime = arrivalTime.ToString(Constant.TimeFormat);
            }
            set
            {
                strArrivalTime = value;
                OnPropertyChanged(nameof(StrArrivalTime));
            }
        }
        public int availableSeats
        {
            get
            {
                return Get<int>(nameof(availableSeats));
            }

            set
            {
                Set(value, nameof(availableSeats));
            }
        }
        public object boardingPointDetails
        {
            get
            {
                return Get<object>(nameof(boardingPointDetails));
            }

            set
            {
                Set(value, nameof(boardingPointDetails));
            }
        }

        /// <summary>
        /// This is a plain auto-property, so unlike its neighbours its value is kept in a
        /// compiler-made field rather than through Get and Set.
        /// </summary>
        public string busType { get; set; }
        /// <summary>
        /// Typed object because LstCancellationString accepts either one string or a JArray of
        /// strings here; a null value or any other type gives an empty list.
        /// </summary>
        public object cancellationTerms
        {
            get
            {
                return Get<object>(nameof(cancellationTerms));
            }

            set
            {
                Set(value, nameof(cancellationTerms));
            }
        }
        private ObservableCollection<string> lstCancellationString = new ObservableCollection<string>();
        public ObservableCollection<string> LstCancellationString
        {
            // Builds a new collection on each read from cancellationTerms: null gives no entries,
            // a string gives one entry as it stands, and a JArray gives one entry per element with
            // its 1-based position as a prefix.
            get
            {
                ObservableCollection<string> lstCancel = new ObservableCollection<string>();
                if(cancellationTerms != null)
                {
                    if(cancellationTerms is string)
                    {
                        lstCancel.Add(cancellationTerms.ToString());
                    }
                    else if(cancellationTerms is JArray)
                    {
                        List<string> lst = (cancellationTerms as JArray).ToObject<List<string>>();
                        foreach(string str in lst)
                        {
                            // Example: the JArray ["Full refund", "Half refund"] produces "1. Full
                            // refund" and then "2. Half refund".
                            lstCancel.Add((lst.IndexOf(str) + 1).ToString()+". "+str);
                        }
                    }
                }
                // The entries are copied into a second collection before returning, so each read
                // hands the caller a separate instance.
                ObservableCollection<string> tppp = new ObservableCollection<string>(lstCancel);
                return tppp;
            }
            set
            {
                lstCancellationString = value;
                RaisePropertyChanged(nameof(LstCancellationString));
            }
        }
        public DateTime departureTime
        {
            get
            {
                return Get<DateTime>(nameof(departureTime));
            }

            set
            {
                Set(value, nameof(departureTime));
            }
        }
        private string strDepartureTime;
        public string StrDepartureTime
        {
            get
            {
                return strDepartureTime = departureTime.ToString(Constant.TimeFormat);
            }
            set
            {
                strDepartureTime = value;
                OnPropertyChanged(nameof(StrDepartureTime));
            }
        }
        public DateTime journeyTime
        {
            get
            {
                return Get<DateTime>(nameof(journeyTime));
            }

            set
            {
                Set(value, nameof(journeyTime));
            }
        }
        public int operatorCode
        {
            get
            {
                return Get<int>(nameof(operatorCode));
            }

            set
            {
                Set(value, nameof(operatorCode));
            }
        }
        public BusOperatorDetails operatorDetails
        {
            get
            {
                return Get<BusOperatorDetails>(nameof(operatorDetails));
            }

            set
            {
                Set(value, nameof(operatorDetails));
            }
        }
        public string operatorName
        {
            get
            {
                return Get<string>(nameof(operatorName));
            }

            set
            {
                Set(value, nameof(operatorName));
            }
        }
        public string operatorServiceTax
        {
            get
            {
                return Get<string>(nameof(operatorServiceTax));
            }

            set
            {
                Set(value, nameof(operatorServiceTax));
            }
        }
        public BusRatings ratings
        {
            get
            {
                return Get<BusRatings>(nameof(ratings));
            }

            set
            {
                Set(value, nameof(ratings));
            }
        }
        public string scheduleCode
        {
            get
            {
                return Get<string>(nameof(scheduleCode));
            }

            set
            {
                Set(value, nameof(scheduleCode));
            }
        }
        public string serviceNumber
        {
            get
            {
                return Get<string>(nameof(serviceNumber));
            }

            set
            {
                Set(value, nameof(serviceNumber));
            }
        }
        /// <summary>
        /// ticketFare may hold one fare as a string or several as a JArray of strings. MinimumFare,
        /// MaximumFare and StrTicketFareString all branch on which of the two it holds.
        /// </summary>
        public object ticketFare
        {
            get
            {
                return Get<object>(nameof(ticketFare));
            }

            set
            {
                Set(value, nameof(ticketFare));
            }
        }
        private double minimumFare;
        public double MinimumFare
        {
            get
            {
                if (ticketFare != null)
                {
                    if (ticketFare is string)
                    {
                        return Convert.ToDouble(ticketFare);
                    }
                    else if (ticketFare is JArray)
                    {
                        List<string> lst = (ticketFare as JArray).ToObject<List<string>>();
                        List<double> allFare = new List<double>();
                        foreach (string str in lst)
                        {
                            allFare.Add(Convert.ToDouble(str));
                        }
                        if (allFare.Count > 0)
                            return allFare.Min();
                    }
                }
                return minimumFare;
            }
            set
            {
                minimumFare = value;
                RaisePropertyChanged(nameof(MinimumFare));
            }
        }
        private double maximumFare;
        public double MaximumFare
        {
            // Works like MinimumFare but returns the largest parsed value, so ["450","600","520"]
            // gives 600. A null value, or a type other than string or JArray, returns the
            // maximumFare field.
            get
            {
                if (ticketFare != null)
                {
                    if (ticketFare is string)
                    {
                        return Convert.ToDouble(ticketFare);
                    }
                    else if (ticketFare is JArray)
                    {
                        List<string> lst = (ticketFare as JArray).ToObject<List<string>>();
                        List<double> allFare = new List<double>();
                        foreach (string str in lst)
                        {
                            allFare.Add(Convert.ToDouble(str));
                        }
                        return allFare.Max();
                    }
                }
                return maximumFare;
            }
            set
            {
                maximumFare = value;
                RaisePropertyChanged(nameof(MaximumFare));
            }
        }
        private string strTicketFareString;
        public string StrTicketFareString
        {
            // A string fare gets the rupee sign with no space, so "450" becomes "₹450". A JArray
            // is joined with slashes after the sign and a space, so ["450","600","520"] becomes "₹
            // 450/600/520", and that text is also stored in strTicketFareString. Null or any other
            // type returns the stored field.
            get
            {
                if (ticketFare != null)
                {
                    if (ticketFare is string)
                    {
                        return "₹" + ticketFare.ToString();
                    }
                    else if (ticketFare is JArray)
                    {
                        List<string> lst = (ticketFare as JArray).ToObject<List<string>>();
                        string strFares = string.Empty;
                        foreach (string str in lst)
                        {
                            // While strFares is still empty, the current element is taken as the
                            // first one and gets the currency prefix; each later element gets only
                            // a slash separator.
                            if (string.IsNullOrEmpty(strFares))
                            {
                                strFares = "₹ " + str;
                            }
                            else
                            {
                                strFares = strFares + "/" + str;
                            }
                        }
                        strTicketFareString = strFares;
                        return strTicketFareString;
                    }
                }
                return strTicketFareString;
            }
            set
            {
                strTicketFareString = value;
                RaisePropertyChanged(nameof(StrTicketFareString));
            }
        }
        private ObservableCollection<string> lstTicketFare;
        /// <summary>
        /// Unlike the other fare members, this is not derived from ticketFare. It returns only what
        /// was last assigned, which is null until a collection is set.
        /// </summary>
        public ObservableCollection<string> LstTicketFare
        {
            get
            {
                return lstTicketFare;
            }

            set
            {
                lstTicketFare = value;
                RaisePropertyChanged(nameof(LstTicketFare));
            }
        }
        private string strFormattedArrivalTime;
        public string StrFormattedArrivalTime
        {
            // This reads the same arrivalTime as StrArrivalTime but formats it with
            // Constant.HourFormat instead of Constant.TimeFormat.
            get
            {
                return strFormattedArrivalTime = arrivalTime.ToString(Constant.HourFormat);
            }
            set
            {
                strFormattedArrivalTime = value;
                OnPropertyChanged(nameof(StrFormattedArrivalTime));
            }
        }
        private string strSeatsWithJourneyTime;
        public string StrSeatsWithJourneyTime
        {
            // Joins the seat count, Label.Seats, a " | " separator, journeyTime formatted with
            // Constant.HourFormat, and Label.Hours. It always uses the plural label, so 3 seats
            // gives "3 " + Label.Seats + " | " followed by the formatted time and " " +
            // Label.Hours.
            get
            {
                return strSeatsWithJourneyTime = availableSeats.ToString() + " " + Label.Seats + " | " + journeyTime.ToString(Constant.HourFormat) + " " + Label.Hours;
            }
            set
            {
                strSeatsWithJourneyTime = value;
                RaisePropertyChanged(nameof(StrSeatsWithJourneyTime));
            }
        }
        private string strSeats;
        public string StrSeats
        {
            // The plural Label.Seats is used only when more than one seat is free, so a count of
            // 1, 0 or less gets Label.Seat. For example, 4 gives "4 " plus Label.Seats, and 1
            // gives "1 " plus Label.Seat.
            get
            {
                if (!string.IsNullOrEmpty(availableSeats.ToString()))
                {
                    if (availableSeats > 1)
                        strSeats = availableSeats.ToString() + " " + Label.Seats;
                    else
                        strSeats = availableSeats.ToString() + " " + Label.Seat;
                }
                else
                {
                    strSeats = Constant.Zero + " " + Label.Seat;
                }
                return strSeats;
            }
            set
            {
                strSeats = value;
                RaisePropertyChanged(nameof(StrSeats));
            }
        }
        private string strJourneyTime;
        public string StrJourneyTime
        {
            // The getter builds the text from journeyTime with Constant.HourFormat and Label.Hours
            // on each read and caches it in strJourneyTime.
            get
            {
                return strJourneyTime = journeyTime.ToString(Constant.HourFormat) + " " + Label.Hours;
            }
            set
            {
                strJourneyTime = value;
                RaisePropertyChanged(nameof(StrJourneyTime));
            }
        }
        #endregion
    }
}
