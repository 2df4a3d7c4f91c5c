/*
 * A four-box numeric code entry page where each box keeps one character, moves focus forward when
 * a second character is typed and moves back when emptied. Tapping verify with all four boxes
 * filled starts a one-second timer that counts down from 60, shows the remaining seconds and then
 * enables the resend button. A static cancellation source, read by the timer and replaced by the
 * cancel and back handlers, stops a running countdown while leaving a fresh source for the next
 * one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using jalleLio.Common;

namespace jalleLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Otp : ContentPage
    {
        string Entry1 = string.Empty;
        string Entry2 = string.Empty;
        string Entry3 = string.Empty;
        string Entry4 = string.Empty;
        /// <summary>
        /// Seconds left in the countdown; reset to 60 when the timer reaches zero.
        /// </summary>
        int TotalSec = 60;
        /// <summary>
        /// Static, so every Otp instance shares it, and each constructor replaces it. A countdown
        /// captures the instance current at its start, so only cancelling that same instance stops
        /// it.
        /// </summary>
        private static CancellationTokenSource _CancellationTokenSource;
        /// <summary>
        /// Most characters a single box may hold.
        /// </summary>
        private int _limit = 1;
        public Otp()
        {
            InitializeComponent();
            lblEntry1.Keyboard = Keyboard.Numeric;
            lblEntry2.Keyboard = Keyboard.Numeric;
            lblEntry3.Keyboard = Keyboard.Numeric;
            lblEntry4.Keyboard = Keyboard.Numeric;
            lblEntry1.Focus();
            timer.IsVisible = false;
            IsResend.IsEnabled = false;
            BindingContext = new OtpViewModel();
            _CancellationTokenSource = new CancellationTokenSource();
        }
        private void Entry1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The first box has no box before it, so clearing it only drops focus.
            if (lblEntry1.Text == "")
            {
                lblEntry1.Unfocus();
            }
            else
            {
                string val = lblEntry1.Text;
                if (!string.IsNullOrEmpty(val))
                {
                    // With "5" in the box and "7" typed, the text is "57", and Remove(1) gives
                    // back "5", so the first character stays. Setting Text fires this handler
                    // again with length 1, which changes nothing.
                    if (val.Length > _limit)
                    {
                        val = val.Remove(val.Length - 1);
                        lblEntry1.Text = val;
                        lblEntry2.Focus();
                    }
                }
            }

        }
        private void Entry2_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An emptied box sends focus back one box, so backspace walks leftward through the
            // code.
            if (lblEntry2.Text == "")
            {
                lblEntry1.Focus();
            }
            else
            {
                string val = lblEntry2.Text;
                if (!string.IsNullOrEmpty(val))
                {
                    if (val.Length > _limit)
                    {
                        val = val.Remove(val.Length - 1);
                        lblEntry2.Text = val;
                        lblEntry3.Focus();
                    }
                }
            }
        }

        private void Entry3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (lblEntry3.Text == "")
            {
                lblEntry2.Focus();
            }
            else
            {
                string val = lblEntry3.Text;
                if (!string.IsNullOrEmpty(val))
                {
                    if (val.Length > _limit)
                    {
                        val = val.Remove(val.Length - 1);
                        lblEntry3.Text = val;
                        lblEntry4.Focus();
                    }
                }
            }
        }
        private void Entry4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (lblEntry4.Text == "")
            {
                lblEntry3.Focus();
            }
            else
            {
                string val = lblEntry4.Text;
                if (!string.IsNullOrEmpty(val))
                {
                    if (val.Length > _limit)
                    {
                        val = val.Remove(val.Length - 1);
                        lblEntry4.Text = val;
                        // The last box has nowhere to move on to, so it drops focus.
                        lblEntry4.Unfocus();
                    }
                }
            }
        }
        private void OnVerifyClicked(object sender, EventArgs args)
        {
            if (!string.IsNullOrEmpty(lblEntry1.Text) && !string.IsNullOrEmpty(lblEntry2.Text) && !string.IsNullOrEmpty(lblEntry3.Text) && !string.IsNullOrEmpty(lblEntry4.Text))
            {
                // Taken into a local so that later swaps of the shared field don't change which
                // source this timer checks.
                CancellationTokenSource CTS = _CancellationTokenSource;
                // The callback runs every second for as long as it returns true.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    if (CTS.IsCancellationRequested)
                    {
                        return false; // false to make the timer stop executing.
                    }

                    // Once the count is spent, it is reset for the next run, the countdown label
                    // is hidden and resend is enabled.
                    if (TotalSec == 0)
                    {
                        TotalSec = 60;
                        timer.IsVisible = false;
                        IsResend.BackgroundColor = Color.FromHex("#00A0E3");
                        IsResend.IsEnabled = true;
                        return false;   // To stop the timer
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        timer.IsVisible = true;
                        IsResend.IsEnabled = false;

                        // The count is decremented before formatting, so the first tick shows
                        // "Resend Code in 59 sec" and the label never reads 60.
                        TotalSec--;
                        TimeSpan t = TimeSpan.FromSeconds(TotalSec);

                        timer.Text = "Resend Code in " + t.Seconds + " sec";
                    });
                    return true;
                });
                
            }
            else
            {
                UserDialogs.Instance.Toast("Please enter valid OTP");
            }

        }
        private void OnCancelClicked(object sender, EventArgs args)
        {
            // Installs a new source and cancels the old one, so the running timer's next tick
            // returns false. A later verify uses the new, uncancelled source. Then it sends
            // "Register" through the MvvmLight messenger under the Constant.NavigationModel token.
            Interlocked.Exchange(ref _CancellationTokenSource, new CancellationTokenSource()).Cancel();
            Messenger.Default.Send<string>("Register", Constant.NavigationModel);
        }
        private void OnResendClicked(object sender, EventArgs args)
        {

        }
        protected override bool OnBackButtonPressed()
        {
            // Stops any countdown in the same way as cancel.
            Interlocked.Exchange(ref _CancellationTokenSource, new CancellationTokenSource()).Cancel();
            base.OnBackButtonPressed();
            // Returning true marks the back press as handled, whatever the base call returned.
            return true;
        }
    }
}
