/*
 * Holds one mutable string in a public property, with no other state or behavior.
 */
using Xamarin.Forms;

namespace GARVANEX.ViewModel
{
    public class PlanDetailItemsClass
    {
        public string PlanDetailItem { set; get; }

    }
}
