/*
 * Drives the bus ticket cancellation screen in two server round trips against the bus booking
 * service endpoint. The cancel command collects the seat numbers of every passenger flagged
 * CanApplyCancellation and posts them to TentCancellation to get the cancellation charges. When
 * charges come back, ConfirmCancelBooking shows their total against the fare and, if the user
 * agrees, posts the same seats and charges to ConfirmCancellation. The confirmed result is then
 * sent through the messenger for navigation. Both steps read SelectedBusCancellation, which the
 * constructor sets from the caller.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain.CustomEntities;
using jalleLio.Domain.Entities;
using jalleLio.Resources;
using jalleLio.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Zendabex.Entity;
using Zendabex.Logger;
using Zendabex.Mvvm.ViewModels;
using Zendabex.MessageHandler;
using LabelResources = jalleLio.Resources.LabelResources;
using MessageResources = jalleLio.Resources.MessageResources;
using ErrorMessageResources = jalleLio.Resources.ErrorMessageResources;

namespace GARVANEX.ViewModel
{
    public class BusCancellationViewModel : BaseViewModel<BusCancellation>
    {


        #region Private Variables
        /// <summary>
        /// Backing field for SelectedBusCancellation; both cancellation requests read the
        /// transaction, ticket and passenger data from it.
        /// </summary>
        private BusCancellation _selectedBusCancellation;
        private string StrClassName = string.Empty;
        /// <summary>
        /// Key used to find this view model's entry in Constant.MenuServiceList.
        /// </summary>
        private static readonly string ServiceName = Constant.BusBookingServiceName;
        /// <summary>
        /// Static, so every instance shares one endpoint; a later instance overwrites the value
        /// each earlier one uses.
        /// </summary>
        private static string ServiceEndPoint = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// The endpoint is looked up only when the menu list holds a service with a matching name.
        /// Otherwise the static keeps whatever an earlier instance stored, or stays empty.
        /// </summary>
        public BusCancellationViewModel(BusCancellation busCancellation)
        {
            StrClassName = this.GetType().Name;

            //Get Service EndPoint URL
            if (Constant.MenuServiceList is ObservableCollection<ServiceList> lstService && lstService.Any(i => i.ServiceName == ServiceName))
                ServiceEndPoint = lstService.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;

            SelectedBusCancellation = busCancellation;

            CmdViewCancellation = new Command(ExecuteCmdViewCancellation);
            CmdCancelBooking = new Command(ExecuteCmdCancelBooking);
        }
        #endregion

        #region Public Properties

        public BusCancellation SelectedBusCancellation
        {
            get { return _selectedBusCancellation; }
            set { _selectedBusCancellation = value; RaisePropertyChanged("SelectedBusCancellation"); }
        }

        #endregion

        #region Command

        public Command CmdViewCancellation { get; set; }
        public Command CmdCancelBooking { get; set; }
        #endregion

        #region Public Methods
        private void ExecuteCmdViewCancellation(object obj)
        {

        }

        /// <summary>
        /// Does nothing unless the booking has at least one passenger, and stops with an
        /// information message if no passenger is flagged for cancellation.
        /// </summary>
        private async void ExecuteCmdCancelBooking(object obj)
        {
            if (SelectedBusCancellation != null && SelectedBusCancellation.PassengerDetails != null &&
                SelectedBusCancellation.PassengerDetails.Count > 0)
            {

                //Validate seat selection
                if (!SelectedBusCancellation.PassengerDetails.Any(i => i.CanApplyCancellation))
                {
                    ZendabexMessage.ShowInformation(ErrorMessageResources.ErrorMessage.Pleaseselectapassangertocancelyourbooking, "");
                    return;
                }

                try
                {
                    UserDialogs.Instance.ShowLoading();
                    // Only flagged passengers are sent, so two flagged seats out of four yield a
                    // two-item seat list.
                    var lstSeatNumber = SelectedBusCancellation.PassengerDetails.Where(i => i.CanApplyCancellation).Select(i => i.SeatNo).ToList();
                    var request = new { TransactionId = SelectedBusCancellation.TransactionId, lstSeatNumber = lstSeatNumber, TicketNo = SelectedBusCancellation.TicketNo };
                    var payload = new { credentials = Constant.Credentials, request = request };
                    // This first call asks for charges only; nothing is cancelled until
                    // ConfirmCancelBooking posts to ConfirmCancellation.
                    var objBusBookingCancel = await GenericService<BusCancellation>.Post(ServiceEndPoint + "/TentCancellation", payload);
                    UserDialogs.Instance.HideLoading();

                    // A null response or result ends the command silently, with the loading dialog
                    // already hidden.
                    if (objBusBookingCancel != null && objBusBookingCancel.Result != null)
                    {
                        if (objBusBookingCancel.Result.CancelDetails != null)
                        {
                            // Charges present means the cancellation can proceed to user
                            // confirmation; otherwise the server's TransactionInfo text is shown
                            // instead.
                            ConfirmCancelBooking(objBusBookingCancel.Result.CancelDetails);
                        }
                        else
                            ZendabexMessage.ShowInformation(objBusBookingCancel.Result.TransactionInfo, "");
                    }
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ConfirmCancelBooking()");
                    ZendabexMessage.ShowException(ex, "");
                }
            }
        }

        /// <summary>
        /// Asks the user to accept the summed charge and, on OK, commits the cancellation; choosing
        /// Cancel leaves the booking untouched.
        /// </summary>
        private async void ConfirmCancelBooking(List<CancelDetails> lstCancelDetails)
        {

            // The message shows the sum of all CancellationCharge values, so charges of 50 and 30
            // display as 80, next to TotalFare.
            if (await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
            {
                Message = string.Format(MessageResources.Message.Cancellationchargeofwillbedeductedfromyourtotalticketfareof,
                lstCancelDetails.Sum(i => i.CancellationCharge), SelectedBusCancellation.TotalFare),
                OkText = LabelResources.Label.Confirm,
                CancelText = LabelResources.Label.Cancel
            }))
            {
                try
                {
                    UserDialogs.Instance.ShowLoading();
                    // Seat numbers are rebuilt from the current passenger flags rather than passed
                    // in from the first call.
                    var lstSeatNumber = SelectedBusCancellation.PassengerDetails.Where(i => i.CanApplyCancellation).Select(i => i.SeatNo).ToList();
                    // Charges are sent as strings in the order the server returned them in
                    // lstCancelDetails.
                    var lstCancellationCharge = new List<string>();
                    foreach (var cancelDetails in lstCancelDetails)
                    {
                        lstCancellationCharge.Add(cancelDetails.CancellationCharge.ToString());
                    }
                    var request = new
                    {
                        TransactionId = SelectedBusCancellation.TransactionId,
                        lstSeatNumber = lstSeatNumber,
                        TicketNo = SelectedBusCancellation.TicketNo,
                        lstCancellationCharge = lstCancellationCharge
                    };
                    var payload = new { credentials = Constant.Credentials, request = request };
                    // The response is read as a History record, unlike the BusCancellation used
                    // for the charge request.
                    var objBusBookingCancel = await GenericService<History>.Post(ServiceEndPoint + "/ConfirmCancellation", payload);
                    UserDialogs.Instance.HideLoading();

                    if (objBusBookingCancel != null && objBusBookingCancel.Result != null)
                    {
                        // The send is marshalled to the UI thread. The object array pairs the page
                        // key "Payment Status" with the result, for whichever recipient is
                        // registered on the Constant.NavigationWithObject token.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            object[] objects = new object[] {"Payment Status" , objBusBookingCancel.Result};
                            Messenger.Default.Send(objects, Constant.NavigationWithObject);
                        });
                    }
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ConfirmCancelBooking()");
                    ZendabexMessage.ShowException(ex, "");
                }
            }
        }
        #endregion
    }
}
