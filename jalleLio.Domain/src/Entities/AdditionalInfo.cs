/*
 * Entity for one field name and value pair, with a flag telling whether the row has a value worth
 * showing.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class AdditionalInfo : BaseEfEntity
    {
        public string FieldName { get; set; }
        public string FieldValue { get; set; }
        public string IsFontWeightBold { get; set; }

        bool _isAdditionalInfoRowsVisible;
        /// <summary>
        /// The getter works from FieldValue alone: it is true only when FieldValue is neither null,
        /// empty nor "0", so "12" gives true while "0" and "" give false. The setter stores the
        /// given value and raises the change notice for this property.
        /// </summary>
        public bool IsAdditionalInfoRowsVisible
        {
            get
            {
                if ((this.FieldValue != "0") && (!string.IsNullOrEmpty(this.FieldValue)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                this._isAdditionalInfoRowsVisible = value;
                this.RaisePropertyChanged(nameof(IsAdditionalInfoRowsVisible));
            }
        }
    }
}
