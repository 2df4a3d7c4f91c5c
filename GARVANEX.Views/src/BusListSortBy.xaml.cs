/*
 * Restores and records the bus list's sort choice in a popup with three radio groups (fare,
 * arrival and departure), using a BusBookingViewModel passed as the binding context. The
 * constructor checks the radio button for a previously stored sort value and then clears that
 * value. Each group's CheckedChanged handler stores its group's SelectedIndex on the view model's
 * SelectedEntity. It then unchecks every button in the other two groups and nulls their stored
 * values, so only one sort criterion is held at a time.
 */
using System;
using GARVANEX.ViewModel;
using jalleLio.Domain.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusListSortBy : Rg.Plugins.Popup.Pages.PopupPage
    {
		/// <summary>
		/// Holds the runtime type name for the log text in the catch blocks; it stays empty if the
		/// constructor fails before it is assigned.
		/// </summary>
		string StrClassName = string.Empty;
        public BusListSortBy(object obj)
        {
            try
            {
                // Assigned before InitializeComponent so that a failure while loading the XAML is
                // still logged with the class name.
                StrClassName = this.GetType().Name;
                InitializeComponent();
                BindingContext = obj;
                // If obj is not a BusBookingViewModel, eof is null and no stored sort is restored.
                var eof = BindingContext as BusBookingViewModel;
                if (eof?.SelectedEntity != null)
                {
                    // Only one stored value is restored, checked in the order fare, then arrival,
                    // then departure; a departure value is ignored whenever a fare or arrival
                    // value is set.
                    if (eof?.SelectedEntity.SortedFareValue != null)
                    {
                        SortByFare.SelectedIndex = 0;
                        // The loop visits only index 0, so only a stored fare value of 0 is
                        // matched and checked here.
                        for (var csf = 0; csf < 1; csf++)
                        {
                            if ((csf == eof?.SelectedEntity.SortedFareValue) && eof?.SelectedEntity.SortedFareValue != null)
                            {
                                if ((SortByFare.Children[csf]) is CustomRadioButton cho)
                                {
                                    SortByFare.SelectedIndex = eof.SelectedEntity.SortedFareValue.Value;
                                    cho.Checked = true;
                                    // The stored value is cleared once its button has been
                                    // checked.
                                    eof.SelectedEntity.SortedFareValue = null;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (eof?.SelectedEntity.SortedArrivalValue != null)
                        {
                            if (eof?.SelectedEntity.SortedArrivalValue != null)
                            {
                                SortByArrival.SelectedIndex = 0;
                                // For example, a stored arrival value of 1 fails the test on the
                                // first pass and matches on the second, so Children[1] is checked
                                // and SelectedIndex becomes 1.
                                for (var trs = 0; trs < 2; trs++)
                                {
                                    if ((trs == eof?.SelectedEntity.SortedArrivalValue) && eof?.SelectedEntity.SortedArrivalValue != null)
                                    {
                                        if ((SortByArrival.Children[trs]) is CustomRadioButton arri)
                                        {
                                            SortByArrival.SelectedIndex = eof.SelectedEntity.SortedArrivalValue.Value;
                                            arri.Checked = true;
                                            eof.SelectedEntity.SortedArrivalValue = null;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (eof?.SelectedEntity.SortedDepartureValue != null)
                            {
                                SortByDeparture.SelectedIndex = 0;
                                for (var dep = 0; dep < 2; dep++)
                                {
                                    if ((dep == eof?.SelectedEntity.SortedDepartureValue) && eof?.SelectedEntity.SortedDepartureValue != null)
                                    {
                                        if ((SortByDeparture.Children[dep]) is CustomRadioButton dete)
                                        {
                                            SortByDeparture.SelectedIndex = eof.SelectedEntity.SortedDepartureValue.Value;
                                            dete.Checked = true;
                                            eof.SelectedEntity.SortedDepartureValue = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
				// The exception is logged and shown rather than rethrown, so the popup is still
				// created with whatever state was set before the failure.
				ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - BusListSortBy");
				ZendabexMessage.ShowException(ex, "");
            }
        }
        /// <summary>
        /// Unlike the other two handlers, this one has no try/catch, so an exception here is not
        /// logged through ZendabexLogger.
        /// </summary>
        void SortByFare_CheckedChanged(object sender, int e)
        {
            var eof = BindingContext as BusBookingViewModel;
            if (eof?.SelectedEntity != null)
            {
                // Records the fare choice first, then clears the other two groups, keeping fare as
                // the only active sort.
                eof.SelectedEntity.SortedFareValue = SortByFare.SelectedIndex;

                foreach (var ctrl in SortByDeparture.Children)
                {
                    if (ctrl is CustomRadioButton rd)
                    {
                        rd.Checked = false;
                    }
                    // This assignment runs for every child, whatever its type; if the group has no
                    // children, the departure value is left as it was.
                    eof.SelectedEntity.SortedDepartureValue = null;
                }

                foreach (var ctrl in SortByArrival.Children)
                {
                    if (ctrl is CustomRadioButton rd)
                    {
                        rd.Checked = false;
                    }
                    eof.SelectedEntity.SortedArrivalValue = null;
                }
            }
        }

        void SortByDeparture_CheckedChanged(object sender, int e)
        {
            var eof = BindingContext as BusBookingViewModel;
            try
            {
                if (eof?.SelectedEntity != null)
                {
                    // Records the departure index before unchecking the fare and arrival groups.
                    eof.SelectedEntity.SortedDepartureValue = SortByDeparture.SelectedIndex;
                    foreach (var ctrl in SortByFare.Children)
                    {
                        if (ctrl is CustomRadioButton rd)
                        {
                            rd.Checked = false;
                            // Here the value is cleared only when a CustomRadioButton child is
                            // found, unlike the fare and arrival handlers, which clear it for
                            // every child.
                            eof.SelectedEntity.SortedFareValue = null;
                        }
                    }

                    foreach (var ctrl in SortByArrival.Children)
                    {
                        if (ctrl is CustomRadioButton rd)
                        {
                            rd.Checked = false;
                            eof.SelectedEntity.SortedArrivalValue = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
				ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - SortByDeparture_CheckedChanged");
				ZendabexMessage.ShowException(ex, "");
            }
        }

        void SortByArrival_CheckedChanged(object sender, int e)
        {
            var eof = BindingContext as BusBookingViewModel;
            try
            {
                if (eof?.SelectedEntity != null)
                {
                    // Records the arrival index, then unchecks the departure and fare groups and
                    // nulls their stored values.
                    eof.SelectedEntity.SortedArrivalValue = SortByArrival.SelectedIndex;

                    foreach (var ctrl in SortByDeparture.Children)
                    {
                        if (ctrl is CustomRadioButton rd)
                        {
                            rd.Checked = false;
                        }
                        eof.SelectedEntity.SortedDepartureValue = null;
                    }

                    foreach (var ctrl in SortByFare.Children)
                    {
                        if (ctrl is CustomRadioButton rd)
                        {
                            rd.Checked = false;
                        }
                        eof.SelectedEntity.SortedFareValue = null;
                    }
                }
            }
            catch (Exception ex)
            {
				// Logs with the class and method name, then shows the exception without
				// rethrowing.
				ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - SortByArrival_CheckedChanged");
				ZendabexMessage.ShowException(ex, "");
            }
        }
    }
}
