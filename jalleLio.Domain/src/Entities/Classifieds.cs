/*
 * Models one classified ad together with the values used to post it, list it and show its
 * transactions. Most properties are plain values held through the base class's Get/Set. The others
 * compute display text on every read: FormattedPrice and Price from ProductPrice and PriceType,
 * MainImage from Img, the Str-prefixed names with a not-available fallback, and StrTransactionTs
 * as relative age from TransactionDate. The DataAnnotations attributes on the posting fields take
 * their validation messages from the ErrorMessage resources.
 */
using jalleLio.Common;
using jalleLio.Domain.CustomEntities;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Text.RegularExpressions;
using Zendabex.Entity;
using jalleLio.Resources.LabelResources;
using jalleLio.Resources.CommonResources;
using jalleLio.Resources.ErrorMessageResources;

namespace jalleLio.Domain.Entities
{
    public class Classifieds : BaseEfEntity
    {
        private string formattedPrice;
        private string StrClassName = string.Empty;
        private string strQuantity;
        private string strCityName;
        private string strCategoryName;
        private string strSubCategoryName;
        private double price;

        public string FormattedPrice
        {
            // Picks one of four results. If ProductPrice is missing or contains anything but
            // digits, only PriceType matters: a non-empty type not starting with "Call" gives
            // Label.PriceNegotiable, otherwise Label.CallOnPrice. If the price is digits only and
            // PriceType passes the same test, the price is formatted with group separators and two
            // decimals, so "150000" becomes "₹150,000.00 (Price negotiable)". With no PriceType,
            // or one starting with "Call", the price is hidden behind Label.CallOnPrice. Any
            // exception gives an empty string.
            get
            {
                try
                {
                    StrClassName = GetType().Name;
                    // The pattern allows digits only, so a sign, comma or decimal point sends the
                    // value to the text-only branch. The empty string also matches the pattern,
                    // which is why the IsNullOrEmpty test comes first.
                    if (string.IsNullOrEmpty(ProductPrice) || !Regex.IsMatch(ProductPrice, "^[0-9]*$"))
                    {
                        if (!string.IsNullOrEmpty(PriceType) && !PriceType.StartsWith("Call"))
                        {
                            return Label.PriceNegotiable;
                        }
                        return Label.CallOnPrice;
                    }
                    if (!string.IsNullOrEmpty(PriceType) && !PriceType.StartsWith("Call"))
                    {
                        return "₹" + string.Format(CultureInfo.InvariantCulture, "{0:0,0.00}", Convert.ToDouble(ProductPrice)) + " (Price negotiable)";
                    }
                    return Label.CallOnPrice;
                }
                catch (Exception)
                {
                }
                return string.Empty;
            }
            set
            {
                formattedPrice = value;
                OnPropertyChanged(nameof(FormattedPrice));
            }
        }

        public string ClassifiedsPrice
        {
            get => Get<string>();
            set => Set(value);
        }

        public string AddPostedOn
        {
            get => Get<string>();
            set => Set(value);
        }

        public string AdType
        {
            get => Get<string>();
            set => Set(value);
        }

        public string AdPostedBy
        {
            get => Get<string>();
            set => Set(value);
        }

        public string AdId
        {
            get => Get<string>();
            set => Set(value);
        }

        public string fromDate
        {
            get => Get<string>();
            set => Set(value);
        }

        public string toDate
        {
            get => Get<string>();
            set => Set(value);
        }

        public ObservableCollection<AdditionalClassifiedImages> AllImages
        {
            get => Get<ObservableCollection<AdditionalClassifiedImages>>();
            set => Set(value);
        }

        /// <summary>
        /// Plain auto-property outside base storage; MainImage reads its first item.
        /// </summary>
        public ObservableCollection<string> Img { get; set; }

        private string mainImage;
        public string MainImage
        {
            // Recomputed on every read: the first Img entry, or "noimages.jpg" when Img is null or
            // empty.
            get
            {
                try
                {
                    if (Img != null && Img.Count > 0)
                    {
                        mainImage = Img[0];
                    }
                    else
                    {
                        mainImage = "noimages.jpg";
                    }
                }
                catch (Exception)
                {
                }
                return mainImage;
            }
            set
            {
                mainImage = value;
            }
        }

        public int SortedValue
        {
            get => Get<int>();
            set => Set(value);
        }

        /// <summary>
        /// Nullable so that Required can fail when no ad type is chosen. A plain int always holds a
        /// value and would always pass.
        /// </summary>
        [Required(ErrorMessageResourceName = "AdTypeisRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public int? AdTypeId
        {
            get => Get<int?>();
            set => Set(value);
        }

        public int PriceTypeIndex
        {
            get => Get<int>();
            set => Set(value);
        }

        /// <summary>
        /// These three ids are strings, and Required fails on null, empty or whitespace text, so
        /// each must hold non-blank text to validate.
        /// </summary>
        [Required(ErrorMessageResourceName = "ClassifiedCategoryRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CategoryId
        {
            get => Get<string>();
            set => Set(value);
        }

        [Required(ErrorMessageResourceName = "ClassifiedSubCategoryRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string SubCategoryId
        {
            get => Get<string>();
            set => Set(value);
        }

        [Required(ErrorMessageResourceName = "CityRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CityId
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// There is no Required attribute, so a null name passes StringLength. A given name must be
        /// 3 to 30 characters.
        /// </summary>
        [StringLength(30, MinimumLength = 3, ErrorMessageResourceName = "ProductNameRequiredMinMaxCharacter", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string ProductName
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Same rule as ProductName, with a 100-character ceiling.
        /// </summary>
        [StringLength(100, MinimumLength = 3, ErrorMessageResourceName = "DescriptionRequiredMinMaxCharacters", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string ProductDescription
        {
            get => Get<string>();
            set => Set(value);
        }

        public string PriceType
        {
            get => Get<string>();
            set => Set(value);
        }

        public string ProductAmount
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Quantity
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Falls back to ErrorMessage.NotAvailable when Quantity is null or empty, and stores the
        /// result in the field as it reads. StrCityName, StrCategoryName and StrSubCategoryName
        /// follow the same pattern with their own source properties.
        /// </summary>
        public string StrQuantity
        {
            get => strQuantity = !string.IsNullOrEmpty(Quantity) ? Quantity : ErrorMessage.NotAvailable;
            set
            {
                strQuantity = value;
                RaisePropertyChanged(nameof(StrQuantity));
            }
        }

        public string Images
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// All three rules must hold: present, exactly ten characters, and digits only. For
        /// example, "12345 67890" fails both the length rule (eleven characters) and the pattern
        /// (it contains a space).
        /// </summary>
        [StringLength(10, MinimumLength = 10, ErrorMessageResourceName = "MobileRequiresTenDigits", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression("^[0-9]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        [Required(ErrorMessageResourceName = "MobileNoRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerMobileNo
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Letters and spaces only, 3 to 50 characters. A name with a hyphen or apostrophe is
        /// rejected with InvalidCharactersFound.
        /// </summary>
        [StringLength(50, MinimumLength = 3, ErrorMessageResourceName = "NameRequiresThreeToFiftyCharacters", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression("^[a-zA-Z ]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        [Required(ErrorMessageResourceName = "NameRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerName
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// The pattern is case-insensitive and anchored to the whole text. It needs a local part,
        /// an @, and at least one dot-separated domain label before the final label.
        /// </summary>
        [Required(ErrorMessageResourceName = "EmailRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression("(?i)\\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\\Z", ErrorMessageResourceName = "InvalidEmail", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerEmailId
        {
            get => Get<string>();
            set => Set(value);
        }

        public string ImgURL
        {
            get => Get<string>();
            set => Set(value);
        }

        public string CustomerRefId
        {
            get => Get<string>();
            set => Set(value);
        }

        public string TransactionId
        {
            get => Get<string>();
            set => Set(value);
        }

        public string OperatorName
        {
            get => Get<string>();
            set => Set(value);
        }

        public string CityName
        {
            get => Get<string>();
            set => Set(value);
        }

        public string StrCityName
        {
            get => strCityName = !string.IsNullOrEmpty(CityName) ? CityName : ErrorMessage.NotAvailable;
            set
            {
                strCityName = value;
                RaisePropertyChanged(nameof(StrCityName));
            }
        }

        public string CategoryName
        {
            get => Get<string>();
            set => Set(value);
        }

        public string StrCategoryName
        {
            get => strCategoryName = !string.IsNullOrEmpty(CategoryName) ? CategoryName : ErrorMessage.NotAvailable;
            set
            {
                strCategoryName = value;
                RaisePropertyChanged(nameof(StrCategoryName));
            }
        }

        public string SubCategoryName
        {
            get => Get<string>();
            set => Set(value);
        }

        public string StrSubCategoryName
        {
            get => strSubCategoryName = !string.IsNullOrEmpty(SubCategoryName) ? SubCategoryName : ErrorMessage.NotAvailable;
            set
            {
                strSubCategoryName = value;
                RaisePropertyChanged(nameof(StrSubCategoryName));
            }
        }

        public string Description
        {
            get => Get<string>();
            set => Set(value);
        }

        public int ViewsCount
        {
            get => Get<int>();
            set => Set(value);
        }

        public string ProductPrice
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Parses ProductPrice with the invariant culture when it is digits only, and returns 0
        /// otherwise. For example, "2500" gives 2500, while "2,500" or "" give 0.
        /// </summary>
        public double Price
        {
            get
            {
                return string.IsNullOrEmpty(ProductPrice) || !Regex.IsMatch(ProductPrice, "^[0-9]*$") ? default(double) : double.Parse(ProductPrice, CultureInfo.InvariantCulture.NumberFormat);
            }
            set
            {
                price = value;
                RaisePropertyChanged(nameof(Price));
            }
        }

        public string AdStatus
        {
            get => Get<string>();
            set => Set(value);
        }

        public DateTime TransactionDate
        {
            get => Get<DateTime>();
            set => Set(value);
        }

        private string _strTransactionTs;
        public string StrTransactionTs
        {
            // Turns the time since TransactionDate into relative text, checking the largest unit
            // first and truncating to whole numbers. For example, 400 days gives "1 " +
            // Label.YearAgo, 3 days gives "3 " + Label.DaysAgo, 90 minutes gives "1 " +
            // Label.HourAgo, 30 minutes gives "30 " + Label.MinsAgo, and a minute or less gives
            // Label.FewMomentsAgo. An unset or future TransactionDate, or an exception, returns
            // whatever was last assigned through the setter.
            get
            {
                try
                {
                    // The comparison uses the local clock via DateTime.Now, so TransactionDate
                    // must be local time for the age to be right. The future-date check keeps the
                    // TimeSpan from going negative.
                    if (TransactionDate != default(DateTime) && DateTime.Now >= TransactionDate)
                    {
                        TimeSpan timeSpan = DateTime.Now - TransactionDate;
                        // Years are whole 365-day blocks, so 729 days still reads as one year.
                        if ((int)timeSpan.TotalDays >= 365)
                        {
                            return (int)(timeSpan.TotalDays / 365d) + " " + Label.YearAgo;
                        }

                        if ((int)timeSpan.TotalDays > 0)
                        {
                            if ((int)timeSpan.TotalDays == 1)
                            {
                                return (int)timeSpan.TotalDays + " " + Label.DayAgo;
                            }

                            return (int)timeSpan.TotalDays + " " + Label.DaysAgo;
                        }

                        if ((int)timeSpan.TotalHours >= 1)
                        {
                            if ((int)timeSpan.TotalHours == 1)
                            {
                                return (int)timeSpan.TotalHours + " " + Label.HourAgo;
                            }
                            return (int)timeSpan.TotalHours + " " + Label.HoursAgo;
                        }
                        if ((int)timeSpan.TotalMinutes > 1)
                        {
                            if ((int)timeSpan.TotalMinutes == 1)
                            {
                                return (int)timeSpan.TotalMinutes + " " + Label.MinAgo;
                            }
                            return (int)timeSpan.TotalMinutes + " " + Label.MinsAgo;
                        }
                        if ((int)timeSpan.TotalMinutes <= 1)
                        {
                            return Label.FewMomentsAgo;
                        }
                    }
                }
                catch (Exception)
                {
                }
                return _strTransactionTs;

            }
            set
            {
                _strTransactionTs = value;
                RaisePropertyChanged(nameof(StrTransactionTs));
            }
        }

        public string TransactionStatus
        {
            get => Get<string>();
            set => Set(value);
        }

        public string TransactionInfo
        {
            get => Get<string>();
            set => Set(value);
        }

        public string ServiceType
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// A whole number here, while CustomerHistory keeps its amount as a double.
        /// </summary>
        public int TransactionAmount
        {
            get => Get<int>();
            set => Set(value);
        }

        public bool IsEnabledCustomerNameEntry
        {
            get => Get<bool>();
            set => Set(value);
        }

        public string FieldLength
        {
            get => Get<string>();
            set => Set(value);
        }

        public string CustomerId
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// LowerValue and UpperValue are a pair of double bounds; nothing in this class ties them
        /// to Price.
        /// </summary>
        public double LowerValue
        {
            get => Get<double>();
            set => Set(value);
        }

        public double UpperValue
        {
            get => Get<double>();
            set => Set(value);
        }
    }
}
