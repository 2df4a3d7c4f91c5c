/*
 * Holds a UPI payment's customer, amount, description and result fields, with validation on id,
 * name and amount. StatusTextColor and StatusImage derive a color and an image from
 * TransactionStatus by comparing its lowercased text with the Constant status values. Success,
 * failed or failure, and pending each map to their own Constant. Any other status falls back to
 * the last value set. AmountLimit sits in its own field and raises a change when set.
 */
namespace jalleLio.Domain.Entities
{
    using System.ComponentModel.DataAnnotations;
    using jalleLio.Common;
    using jalleLio.Resources.ErrorMessageResources;
    using Zendabex.Entity;

    public class UpiTransaction : BaseEfEntity
    {
        private string statusTextColor;

        private string _statusImage;

        private double amountLimit;

        [Required(ErrorMessageResourceName = "UpiIDRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerId
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        [Required(ErrorMessageResourceName = "CustomerNameRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression("^[a-zA-Z ]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        [StringLength(50, MinimumLength = 3, ErrorMessageResourceName = "CustomerNameRequiresThreeToFiftyCharacters", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerName
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// The amount is text, so Required only checks that something was entered, not that it is a
        /// number.
        /// </summary>
        [Required(ErrorMessageResourceName = "AmountRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string TransactionAmount
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string Description
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string TransactionId
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string TransactionStatus
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string TransactionInfo
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string TransactionRefNo
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string TransactionTs
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string StatusTextColor
        {
            get
            {
                // TransactionStatus must be set before this is read, since a null status throws on
                // ToLower. Only the status is lowercased, so a match also needs the Constant value
                // to be lowercase; "SUCCESS" then matches a "success" constant.
                if (this.TransactionStatus.ToLower().Equals(Constant.SuccessStatus))
                {
                    return Constant.SuccessColor;
                }
                else if (this.TransactionStatus.ToLower().Equals(Constant.FailedStatus) || this.TransactionStatus.ToLower().Equals(Constant.FailureStatus))
                {
                    return Constant.FailedColor;
                }
                else if (this.TransactionStatus.ToLower().Equals(Constant.PendingStatus))
                {
                    return Constant.PendingColor;
                }

                // Reached only when no known status matched. It returns whatever the setter last
                // stored, or null if the setter never ran.
                return this.statusTextColor;
            }

            set
            {
                this.statusTextColor = value;
                this.RaisePropertyChanged(nameof(this.StatusTextColor));
            }
        }

        public string StatusImage
        {
            get
            {
                // Uses the same status matching as StatusTextColor, so the color and the image
                // agree for any given status.
                if (this.TransactionStatus.ToLower().Equals(Constant.SuccessStatus))
                {
                    return Constant.SuccessImage;
                }
                else if (this.TransactionStatus.ToLower().Equals(Constant.FailedStatus) || this.TransactionStatus.ToLower().Equals(Constant.FailureStatus))
                {
                    return Constant.FailedImage;
                }
                else if (this.TransactionStatus.ToLower().Equals(Constant.PendingStatus))
                {
                    return Constant.PendingImage;
                }

                // Same fallback as the color: the stored image only shows for an unrecognized
                // status.
                return this._statusImage;
            }

            set
            {
                this._statusImage = value;
                this.RaisePropertyChanged(nameof(this.StatusImage));
            }
        }

        public double AmountLimit
        {
            get { return this.amountLimit; }
            set
            {
                this.amountLimit = value;
                this.RaisePropertyChanged(nameof(this.AmountLimit));
            }
        }
    }
}
