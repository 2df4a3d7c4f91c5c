/*
 * Represents one transaction history entry. Raw fields such as status, timestamp, amount, service
 * type and AdditionalInfo are stored by name through the base class's Get and Set. Labels, images,
 * colours, relative time and action flags are derived from those fields on every read. Status
 * checks lowercase TransactionStatus before comparing it with Constant values, so they match only
 * if those constants are themselves lowercase. Several getters write state (TransactionInfo,
 * IsCancellationAvailable, Cancellation and IsDownloadReportAvailable), so a result can depend on
 * earlier reads.
 */
using jalleLio.Common;
using jalleLio.Domain.Entities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Xamarin.Forms;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class History : BaseEfEntity
    {
        /// <summary>
        /// May be filled in automatically by the ServiceType setter when a type 11 entry has no
        /// number yet.
        /// </summary>
        public string CustomerMobileNo
        {
            get
            {
                return Get<string>(nameof(CustomerMobileNo));
            }
            set
            {
                Set(value, nameof(CustomerMobileNo));
            }

        }

        /// <summary>
        /// Starts true, so the flag reads as visible until something assigns false.
        /// </summary>
        private bool isTransactionVisibility = true;

        public bool IsTranscationvisibility
        {
            get
            {
                return isTransactionVisibility;
            }
            set
            {
                isTransactionVisibility = value;
                RaisePropertyChanged("IsTranscationvisibility");
            }
        }



        /// <summary>
        /// Backing text for TransactionInfo, returned only while the status is not the success
        /// status.
        /// </summary>
        private string transactionInfo;

        public string CustomerName
        {
            get
            {
                return Get<string>(nameof(CustomerName));
            }
            set
            {
                Set(value, nameof(CustomerName));
            }

        }

        public string CustomerRefId
        {
            get
            {
                return Get<string>(nameof(CustomerRefId));
            }
            set
            {
                Set(value, nameof(CustomerRefId));
            }

        }

        public string TransactionId
        {
            get
            {
                return Get<string>(nameof(TransactionId));
            }
            set
            {
                Set(value, nameof(TransactionId));
            }

        }

        /// <summary>
        /// Compared in lowercase by the status-based getters below, so "SUCCESS" and "Success"
        /// behave the same.
        /// </summary>
        public string TransactionStatus
        {
            get
            {
                return Get<string>(nameof(TransactionStatus));
            }
            set
            {
                Set(value, nameof(TransactionStatus));
            }

        }


        /// <summary>
        /// When the lowercased status equals Constant.SuccessStatus, the getter returns an empty
        /// string and also sets IsTransactionInfoVisible to false, raising that property's change
        /// notification. Any other status, including null or empty, returns the stored text.
        /// Nothing here sets the flag back to true if the status later changes.
        /// </summary>
        public string TransactionInfo
        {
            get
            {

                if (!string.IsNullOrEmpty(TransactionStatus) && TransactionStatus.ToLower().Equals(Constant.SuccessStatus))
                {
                    IsTransactionInfoVisible = false;
                    return string.Empty;
                }

                return transactionInfo;
            }
            set
            {
                transactionInfo = value;
                RaisePropertyChanged(nameof(TransactionInfo)); ;
            }
        }

        public bool IsTransactionInfoVisible
        {
            get
            {
                return isTransactionInfoVisible;
            }
            set
            {
                isTransactionInfoVisible = value;
                RaisePropertyChanged(nameof(IsTransactionInfoVisible)); ;
            }
        }

        /// <summary>
        /// A value of DateTime.MinValue makes StrTransactionTs skip its relative-time text and
        /// return its stored text instead.
        /// </summary>
        public DateTime TransactionTs
        {
            get
            {
                return Get<DateTime>(nameof(TransactionTs));
            }
            set
            {
                Set(value, nameof(TransactionTs));
            }

        }

        private string _strFrmtTransactionTime;
        /// <summary>
        /// Formatted from TransactionTs with Constant.DateTimeFormat on each read, using the
        /// current culture because no format provider is passed.
        /// </summary>
        public string StrFrmtTransactionTime
        {
            get
            {
                return TransactionTs.ToString(Constant.DateTimeFormat);
            }
            set
            {
                _strFrmtTransactionTime = value;
                RaisePropertyChanged("StrFrmtTransactionTime");
            }

        }

        public double TransactionAmount
        {
            get
            {
                return Get<double>(nameof(TransactionAmount));
            }
            set
            {
                Set(value, nameof(TransactionAmount));
            }

        }

        /// <summary>
        /// Kept in a plain field rather than through Get and Set, so it starts at 0, and the image,
        /// name, cancellation and download getters below branch on it.
        /// </summary>
        private int serviceType;
        public int ServiceType
        {
            get { return serviceType; }
            set
            {
                serviceType = value;
                // Assigning 11, the value ServiceName maps to the SupportTicket label, when no
                // mobile number is set copies MobileNo from Constant.UserDetails viewed as a User.
                // A number that is already present is kept.
                if (string.IsNullOrEmpty(CustomerMobileNo) && serviceType == 11)
                {
                    var userDetails = Constant.UserDetails as User;
                    CustomerMobileNo = userDetails.MobileNo;
                }
                OnPropertyChanged("ServiceType");
            }

        }

        public int ServiceSubType
        {
            get
            {
                return Get<int>(nameof(ServiceSubType));
            }
            set
            {
                Set(value, nameof(ServiceSubType));
            }

        }

        public int PaymentType
        {
            get
            {
                return Get<int>(nameof(PaymentType));
            }
            set
            {
                Set(value, nameof(PaymentType));
            }
        }

        private string paymentTypeName;
        /// <summary>
        /// Derived from PaymentType on each read: 0 gives the Cash label, and any other value, for
        /// example 1 or -1, gives Credit.
        /// </summary>
        public string PaymentTypeName
        {
            get
            {
                if (PaymentType == 0)
                {
                    return jalleLio.Resources.LabelResources.Label.Cash;
                }
                return jalleLio.Resources.LabelResources.Label.Credit;
            }
            set
            {
                paymentTypeName = value;
                RaisePropertyChanged(nameof(PaymentTypeName));
            }
        }

        /// <summary>
        /// Name/value entries that IsCancellationAvailable and IsDownloadReportAvailable search by
        /// FieldName for Constant.TravelDate and Constant.DownloadUrl.
        /// </summary>
        public List<AdditionalInfo> AdditionalInfo
        {
            get
            {
                return Get<List<AdditionalInfo>>(nameof(AdditionalInfo));
            }
            set
            {
                Set(value, nameof(AdditionalInfo));
            }
        }

        private string _serviceImage;
        /// <summary>
        /// Picks an image from ServiceType and, for types 1 and 2, from ServiceSubType as well. Any
        /// non-negative combination without its own branch reaches the final else and gets
        /// "tbadd.png", the same image as type 6. Examples are type 1 with subtype 3, type 0, and
        /// type 17. Only a negative ServiceType returns the value last assigned through the setter.
        /// </summary>
        public string ServiceImage
        {
            get
            {
                if (ServiceType >= 0)
                {
                    if (ServiceType == 1 && ServiceSubType == 1)
                    {
                        return Constant.PostPaidJpg;
                    }
                    else if (ServiceType == 1 && ServiceSubType == 2)
                    {
                        return Constant.LandLineJpg;
                    }
                    else if (ServiceType == 2 && ServiceSubType == 1)
                    {
                        return Constant.MobileJpg;
                    }
                    else if (ServiceType == 2 && ServiceSubType == 2)
                    {
                        return Constant.DthJpg;
                    }
                    else if (ServiceType == 3)
                    {
                        return Constant.ElectricJpg;
                    }
                    else if (ServiceType == 4)
                    {
                        return Constant.AntivirsJpg;
                    }
                    else if (ServiceType == 5)
                    {
                        return Constant.ExamJpg;
                    }
                    else if (ServiceType == 6)
                    {
                        return "tbadd.png";
                    }
                    else if (ServiceType == 7)
                    {
                        return Constant.ClassifiedMenuImage;
                    }
                    else if (ServiceType == 8)
                    {
                        return Constant.ImSecureMenuImage;
                    }
                    else if (ServiceType == 9)
                    {
                        return Constant.AstrologyMenuImage;
                    }
                    else if (ServiceType == 10)
                    {
                        return Constant.BusBookingMenuImage;
                    }
                    else if (ServiceType == 11) //SUPPORT TICKET
                    {
                        return Constant.SupportTicketMenuImage;
                    }
                    else if (ServiceType == 18) //EB INSTANT PAY
                    {
                        return Constant.EBInstantPayImage;
                    }
                    else if (ServiceType == 19)
                    {
                        return Constant.PostpaidImage;
                    }
                    else if (ServiceType == 20)
                    {
                        return Constant.BroadBandImage;
                    }
                    else if (ServiceType == 21)
                    {
                        return Constant.LandlineImage;
                    }
                    else if (ServiceType == 22)
                    {
                        return Constant.WaterTaxImage;
                    }


                    else
                    {
                        // Reached by every non-negative type that has no branch above, so a new
                        // service type shows this image until it gets a branch of its own.
                        return "tbadd.png";
                    }
                   
                }
                return _serviceImage;
            }
            set
            {
                _serviceImage = value;
                RaisePropertyChanged("ServiceImage");
            }

        }

        private string _serviceName;
        /// <summary>
        /// Maps the same type and subtype pairs to localized label text, and adds 17, which has a
        /// Card_Swiping label but no image of its own above. Unlike ServiceImage there is no
        /// catch-all branch. An unmatched value such as type 12, or type 1 with subtype 3, returns
        /// the value last assigned through the setter, which is null if nothing was assigned.
        /// </summary>
        public string ServiceName
        {
            get
            {
                if (ServiceType >= 0)
                {
                    if (ServiceType == 1 && ServiceSubType == 1)
                    {
                        return jalleLio.Resources.LabelResources.Label.PostPaid_Bill;
                    }
                    else if (ServiceType == 1 && ServiceSubType == 2)
                    {
                        return jalleLio.Resources.LabelResources.Label.LandLine_Bill;
                    }
                    else if (ServiceType == 2 && ServiceSubType == 1)
                    {
                        return jalleLio.Resources.LabelResources.Label.Mobile_Recharge;
                    }
                    else if (ServiceType == 2 && ServiceSubType == 2)
                    {
                        return jalleLio.Resources.LabelResources.Label.DTH_Recharge;
                    }
                    else if (ServiceType == 3)
                    {
                        return jalleLio.Resources.LabelResources.Label.EBPayment;
                    }
                    else if (ServiceType == 4)
                    {
                        return jalleLio.Resources.LabelResources.Label.Antivirus;
                    }
                    else if (ServiceType == 5)
                    {
                        return jalleLio.Resources.LabelResources.Label.Exams;
                    }
                    else if (ServiceType == 6)
                    {
                        return jalleLio.Resources.LabelResources.Label.UPIPayment;
                    }
                    else if (ServiceType == 7)
                    {
                        return jalleLio.Resources.LabelResources.Label.Classifieds;
                    }
                    else if (ServiceType == 8)
                    {
                        return jalleLio.Resources.LabelResources.Label.IMSecure;
                    }
                    else if (ServiceType == 9)
                    {
                        return jalleLio.Resources.LabelResources.Label.Astrology;
                    }
                    else if (ServiceType == 10)
                    {
                        return jalleLio.Resources.LabelResources.Label.BusBooking;
                    }
                    else if (ServiceType == 11)
                    {
                        return jalleLio.Resources.LabelResources.Label.SupportTicket;
                    }
                    else if (ServiceType == 17)
                    {
                        return jalleLio.Resources.LabelResources.Label.Card_Swiping;
                    }
                    else if (ServiceType == 18)
                    {
                        return jalleLio.Resources.LabelResources.Label.EBInstantPay;
                    }
                    else if (ServiceType == 19)
                    {
                        return jalleLio.Resources.LabelResources.Label.PostPaid;
                    }
                    else if (ServiceType == 20)
                    {
                        return jalleLio.Resources.LabelResources.Label.Broadband;
                    }
                    else if (ServiceType == 21)
                    {
                        return jalleLio.Resources.LabelResources.Label.LandLine;
                    }
                    else if (ServiceType == 22)
                    {
                        return jalleLio.Resources.LabelResources.Label.WaterTax;
                    }
                }
                return _serviceName;
            }
            set
            {
                _serviceName = value;
                RaisePropertyChanged("ServiceName");
            }

        }


        private string _statusImage;
        /// <summary>
        /// Matches the lowercased status against the success, failed, pending and new constants.
        /// Any other non-empty status, for example "cancelled", gets the failed image. Only a null
        /// or empty status falls back to the value last assigned through the setter.
        /// </summary>
        public string StatusImage
        {
            get
            {

                if (!string.IsNullOrEmpty(TransactionStatus))
                {
                    if (TransactionStatus.ToLower().Equals(Constant.SuccessStatus))
                    {
                        return Constant.SuccessImage;
                    }
                    else if (TransactionStatus.ToLower().Equals(Constant.FailedStatus))
                    {
                        return Constant.FailedImage;
                    }
                    else if (TransactionStatus.ToLower().Equals(Constant.PendingStatus))
                    {
                        return Constant.PendingImage;
                    }
                    else if (TransactionStatus.ToLower().Equals(Constant.NewStatus))
                    {
                        return Constant.NewImage;
                    }
                    else
                    {
                        return Constant.FailedImage;
                    }
                }

                return _statusImage;
            }
            set
            {
                _statusImage = value;
                RaisePropertyChanged("StatusImage");
            }
        }

        /// <summary>
        /// True only for a pending status whose ServiceName differs from both
        /// Constant.AstrologyServiceName and Constant.SupportTicketServiceName. The exclusion
        /// compares the localized label returned by ServiceName against those constants with
        /// ordinal string equality.
        /// </summary>
        public bool CanCheckStatus
        {
            get
            {
                return !string.IsNullOrEmpty(TransactionStatus) &&
                    (TransactionStatus.ToLower().Equals(Constant.PendingStatus) && !string.Equals(ServiceName, Constant.AstrologyServiceName) && !string.Equals(ServiceName, Constant.SupportTicketServiceName));
            }
            set
            {
                _canCheckStatus = value;
                RaisePropertyChanged("CanCheckStatus");
            }
        }


        private string _strTransactionTs;
        /// <summary>
        /// Builds a relative age from TransactionTs against the local clock, largest unit first,
        /// truncating each total to an int. 800 days gives 800/365 = 2 years, 30 hours gives 1 day
        /// with the singular label, 90 minutes gives 1 hour, and 45 minutes gives "45" with the
        /// plural minutes label. Anything under two whole minutes, such as 1 minute 50 seconds,
        /// shows the few-moments label. A MinValue or future timestamp skips all of this and
        /// returns the value last assigned through the setter.
        /// </summary>
        public string StrTransactionTs
        {
            get
            {

                if (TransactionTs != DateTime.MinValue && DateTime.Now >= TransactionTs)
                {
                    TimeSpan elapsedTime = DateTime.Now - TransactionTs;

                    if ((int)elapsedTime.TotalDays >= 365)
                    {
                        var years = (int)elapsedTime.TotalDays / 365;
                        return years + " " + jalleLio.Resources.LabelResources.Label.YearAgo;
                    }
                    else if ((int)elapsedTime.TotalDays > 0)
                    {
                        if ((int)elapsedTime.TotalDays == 1)
                        {
                            return (int)elapsedTime.TotalDays + " " + jalleLio.Resources.LabelResources.Label.DayAgo;
                        }
                        return (int)elapsedTime.TotalDays + " " + jalleLio.Resources.LabelResources.Label.DaysAgo;
                    }
                    else if ((int)elapsedTime.TotalHours >= 1)
                    {
                        if ((int)elapsedTime.TotalHours == 1)
                        {
                            return (int)elapsedTime.TotalHours + " " + jalleLio.Resources.LabelResources.Label.HourAgo;
                        }
                        return (int)elapsedTime.TotalHours + " " + jalleLio.Resources.LabelResources.Label.HoursAgo;
                    }
                    else if ((int)elapsedTime.TotalMinutes > 1)
                    {
                        if ((int)elapsedTime.TotalMinutes == 1)
                        {
                            return (int)elapsedTime.TotalMinutes + " " + jalleLio.Resources.LabelResources.Label.MinAgo;
                        }
                        return (int)elapsedTime.TotalMinutes + " " + jalleLio.Resources.LabelResources.Label.MinsAgo;
                    }
                    else if ((int)elapsedTime.TotalMinutes <= 1)
                    {
                        return jalleLio.Resources.LabelResources.Label.FewMomentsAgo;
                    }
                }


                return _strTransactionTs;
            }
            set
            {
                _strTransactionTs = value;
                RaisePropertyChanged("StrTransactionTs");
            }
        }



        public bool CanShowFullDetails
        {
            get { return Get<bool>(nameof(CanShowFullDetails)); }
            set { Set(value, nameof(CanShowFullDetails)); }
        }


        private string statusTextColor;
        /// <summary>
        /// Uses the same status matching as StatusImage but returns colour values: an unknown
        /// non-empty status gets the failed colour, and a null or empty status returns the value
        /// last assigned.
        /// </summary>
        public string StatusTextColor
        {
            get
            {
                if (!string.IsNullOrEmpty(TransactionStatus))
                {
                    if (TransactionStatus.ToLower().Equals(Constant.SuccessStatus))
                    {
                        return Constant.SuccessColor;
                    }
                    else if (TransactionStatus.ToLower().Equals(Constant.FailedStatus))
                    {
                        return Constant.FailedColor;
                    }
                    else if (TransactionStatus.ToLower().Equals(Constant.PendingStatus))
                    {
                        return Constant.PendingColor;
                    }
                    else if (TransactionStatus.ToLower().Equals(Constant.NewStatus))
                    {
                        return Constant.NewColor;
                    }
                    else
                    {
                        return Constant.FailedColor;
                    }
                }
                return statusTextColor;
            }
            set
            {

                statusTextColor = value;
                RaisePropertyChanged("StatusTextColor");
            }
        }

        public string OperatorName
        {

            get { return Get<string>(nameof(OperatorName)); }
            set { Set(value, nameof(OperatorName)); }
        }

        public string LicenseKey
        {

            get { return Get<string>(nameof(LicenseKey)); }
            set { Set(value, nameof(LicenseKey)); }
        }

        public string CustomerEmail
        {

            get { return Get<string>(nameof(CustomerEmail)); }
            set { Set(value, nameof(CustomerEmail)); }
        }


        /// <summary>
        /// Public backing field, so writing it directly skips the change notification that the
        /// TransInfoVisible setter raises.
        /// </summary>
        public bool transInfoVisible;

        public bool TransInfoVisible
        {
            get
            { return transInfoVisible; }

            set
            {
                transInfoVisible = value;
                RaisePropertyChanged("TransInfoVisible");
            }

        }

        /// <summary>
        /// Recomputes _isCancellationAvailable only in the cases below and otherwise returns
        /// whatever that field last held, so the answer can carry over from an earlier read. If any
        /// entry's FieldName is Constant.TravelDate, the first such value is parsed with
        /// Constant.DateFormat in the invariant culture. The result is then true only for
        /// ServiceType 10 with that date still ahead of now and a success status. For example, a
        /// travel date of tomorrow gives true on a successful type 10 entry and false on type 9.
        /// </summary>
        public bool IsCancellationAvailable
        {
            get
            {
                if (AdditionalInfo != null && AdditionalInfo.Count > 0 && AdditionalInfo.Any(i => i.FieldName == Constant.TravelDate))
                {
                    // Any exception here, such as a date that does not fit Constant.DateFormat, is
                    // discarded and the previous field value is returned. An empty date also
                    // leaves the field unchanged.
                    try
                    {
                        var date = AdditionalInfo.Where(i => i.FieldName == Constant.TravelDate).Select(i => i.FieldValue).FirstOrDefault();
                        if (!string.IsNullOrEmpty(date))
                        {
                            var endDate = DateTime.ParseExact(date, Constant.DateFormat, System.Globalization.CultureInfo.InvariantCulture);

                            _isCancellationAvailable = ServiceType == 10 && endDate > DateTime.Now && TransactionStatus.ToLower().Equals(Constant.SuccessStatus);
                        }
                    }
                    catch (Exception) { }
                }
                else if (ServiceType == 9 && AdditionalInfo != null && AdditionalInfo.Count > 0)
                {
                    // Reached only for type 9 entries that have no travel date but do have a
                    // DownloadUrl entry. Constant.OrderCancelled in TransactionInfo forces false,
                    // otherwise a pending status sets true, and any other status keeps the prior
                    // value. Reading TransactionInfo here can itself clear the info flag when the
                    // status is success.
                    if (AdditionalInfo.Any(i => i.FieldName == Constant.DownloadUrl))
                    {
                        if (TransactionInfo == Constant.OrderCancelled)
                        {
                            _isCancellationAvailable = false;
                        }
                        else if (TransactionStatus.ToLower().Equals(Constant.PendingStatus))
                        {
                            _isCancellationAvailable = true;
                        }
                    }
                }
                return _isCancellationAvailable;
            }
            set
            {
                Set(value, nameof(IsCancellationAvailable));
            }
        }

        /// <summary>
        /// Stored separately from the DownloadUrl entry in AdditionalInfo, which is the one the
        /// availability getters check.
        /// </summary>
        public string DownloadUrl
        {
            get
            {
                return Get<string>(nameof(DownloadUrl));
            }
            set
            {
                Set(value, nameof(DownloadUrl));
            }
        }

        /// <summary>
        /// Public backing field for IsDownloadReportAvailable, and the getter only ever writes true
        /// to it.
        /// </summary>
        public bool isDownloadReportAvailable;
        private string cancellation;
        /// <summary>
        /// Types 10 and 9 overwrite the field with their cancel labels on every read. For any other
        /// type the getter returns whatever the field last held, including a label written by an
        /// earlier read before ServiceType changed.
        /// </summary>
        public string Cancellation
        {
            get
            {
                if (ServiceType == 10)
                {
                    cancellation = jalleLio.Resources.LabelResources.Label.CancelBooking;
                }
                else if (ServiceType == 9)
                {
                    cancellation = jalleLio.Resources.LabelResources.Label.CancelAstrology;
                }
                return cancellation;
            }
            set
            {
                cancellation = value;
                RaisePropertyChanged(nameof(Cancellation));
            }
        }

        private bool _isCancellationAvailable;
        private bool _canCheckStatus;
        /// <summary>
        /// Starts true, so transaction info shows until TransactionInfo's getter sees a success
        /// status or the setter assigns false.
        /// </summary>
        private bool isTransactionInfoVisible = true;


        /// <summary>
        /// Becomes true for a type 9 entry that has a DownloadUrl entry in AdditionalInfo and a
        /// pending or success status. The getter never writes false, so once true it stays true
        /// until the setter assigns false, even if the status later turns failed.
        /// </summary>
        public bool IsDownloadReportAvailable
        {
            get
            {
                if (ServiceType == 9 && AdditionalInfo != null && AdditionalInfo.Count > 0)
                {
                    if (AdditionalInfo.Any(i => i.FieldName == Constant.DownloadUrl))
                    {
                        if (TransactionStatus.ToLower().Equals(Constant.PendingStatus) || TransactionStatus.ToLower().Equals(Constant.SuccessStatus))
                        {
                            isDownloadReportAvailable = true;
                        }
                    }
                }
                return isDownloadReportAvailable;
            }
            set
            {
                isDownloadReportAvailable = value;
                RaisePropertyChanged("IsDownloadReportAvailable");
            }
        }
    }
}
