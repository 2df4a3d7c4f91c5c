/*
 * Runs a page for posting a classified ad against the view model passed to the constructor. It
 * moves focus from one entry or picker to the next, and it checks the category-specific fields
 * before asking the view model to post. Those field views arrive through the MvvmLight messenger
 * under the "ClassifiedPostAd" token, and each one gets an auto-height row in gridCategoryFields.
 * While the page is visible, it also listens under the PostAd label token for focus requests
 * (strings) and subcategory lists. Each time the page appears, the view model's selections are
 * reset unless the camera/gallery flag is set.
 */
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Resources.ErrorMessageResources;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClassifiedPostAd : ContentPage
    {
        /// <summary>
        /// Holds the runtime type name, used only to label logged exceptions. It is still empty if
        /// the constructor throws before it is assigned.
        /// </summary>
        string StrClassName = string.Empty;
        #region Construcor
        public ClassifiedPostAd(object obj)
        {
            try
            {
                StrClassName = this.GetType().Name;
                jalleLio.Common.Constant.IsThisFromPostedAd = false;
                InitializeComponent();
                // The other handlers cast this object to ClassifiedsViewModel. Only the submit and
                // mobile-number handlers check the cast result for null before using it.
                BindingContext = obj;
                IsBusy = true;
                TxtCustomerName.IsEnabled = true;
                TxtMobileNo.TextChanged += TxtMobileNo_TextChanged;
                TappedSubmit.Tapped += TappedSubmit_Tapped;
                // This registration is never removed, because OnDisappearing unregisters only the
                // string and subcategory-collection message types. The page therefore keeps
                // receiving field lists while hidden.
                Messenger.Default.Register<List<View>>(this, "ClassifiedPostAd", ReceivedMessage);
            }
            
            catch (Exception ex)
            {
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - ClassifiedPostAd()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }
        }
        
        private void TappedSubmit_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Becomes true as soon as any checked entry is empty, and is then handed to
                // PostAd. Entries that are filled in never set it back to false.
                bool IsValidated = false;

                var cmd = this.BindingContext as ViewModel.ClassifiedsViewModel;

                if (cmd != null)
                {
                    // Three child shapes are checked: an XfxEntry placed directly in the grid; a
                    // Grid whose child at index 1 is an XfxEntry; and a Grid whose index-1 child
                    // holds nested Grids, with the XfxEntry first in the innermost one. Any other
                    // child is skipped. A Grid child with fewer than two children throws here, so
                    // the catch runs and PostAd is not called.
                    foreach (var lstItems in gridCategoryFields.Children)
                    {
                        if (lstItems is Xfx.XfxEntry)
                        {
                            var field = lstItems as Xfx.XfxEntry;

                            if (string.IsNullOrEmpty(field.Text))
                            {
                                IsValidated = true;
                                // Builds the required-field message from the placeholder. For
                                // example, a placeholder of "PRODUCT PRICE" becomes "Product
                                // Price" before it is inserted into the isrequired format string.
                                field.ErrorText = string.Format(ErrorMessage.isrequired, FirstLetter(field.Placeholder));
                            }
                            else
                            {
                                // Clearing the error text means a field fixed since the last tap
                                // no longer shows its old message.
                                field.ErrorText = "";
                            }
                        }
                        else if (lstItems is Grid)
                        {
                            var grid = lstItems as Grid;

                            if (grid.Children[1] is Xfx.XfxEntry)
                            {
                                var field = grid.Children[1] as Xfx.XfxEntry;
                                if (string.IsNullOrEmpty(field.Text))
                                {
                                    IsValidated = true;
                                    field.ErrorText = string.Format(ErrorMessage.isrequired, FirstLetter(field.Placeholder));
                                }
                                else
                                {
                                    field.ErrorText = string.Empty;
                                }
                            }
                            else if (grid.Children[1] is Grid)
                            {
                                if((grid.Children[1] as Grid).Children[0] is Grid)
                                {
                                    var innerGrid = (grid.Children[1] as Grid).Children[0] as Grid;
                                    if (innerGrid.Children[0] is Grid)
                                    {
                                        if ((innerGrid.Children[0] as Grid).Children[0] is Xfx.XfxEntry)
                                        {
                                            var forthField = (innerGrid.Children[0] as Grid).Children[0] as Xfx.XfxEntry;
                                            if (string.IsNullOrEmpty(forthField.Text))
                                            {
                                                IsValidated = true;
                                                forthField.ErrorText = string.Format(ErrorMessage.isrequired, FirstLetter(forthField.Placeholder)); ;
                                            }
                                            else
                                            {
                                                forthField.ErrorText = string.Empty;
                                            }
                                        }
                                    }
                                }
                            }
                        }                       
                    }
                    // Runs even when some fields were empty. The flag tells the view model whether
                    // validation failed.
                    cmd.PostAd(IsValidated);
                }
            }
            catch (Exception ex)
            {
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - TappedSubmit_Tapped()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Lowercases first because ToTitleCase leaves words that are entirely uppercase unchanged,
        /// so "MOBILE NO" would otherwise stay as it is. A null placeholder throws here.
        /// </summary>
        string FirstLetter(string FL)
        {
            FL = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(FL.ToLower());
            return FL;
        }

        /// <summary>
        /// Replaces the field grid's contents completely, so a null or empty list leaves the grid
        /// with no fields. One auto-height row is added per view. Grid.Row is not set on the views
        /// here, so where each view lands depends on the row value it already carries.
        /// </summary>
        void ReceivedMessage(List<View> LstView)
        {
            try
            {
                gridCategoryFields.Children.Clear();
                gridCategoryFields.RowDefinitions.Clear();

                if (LstView != null && LstView.Count > 0)
                {
                    for (int i = 0; i < LstView.Count; i++)
                    {
                        gridCategoryFields.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }
                    foreach (var item in LstView)
                    {
                        gridCategoryFields.Children.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ReceivedMessage()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }
        }
        #endregion

        #region "Overidden methods"
        /// <summary>
        /// Adds the two registrations on every appearance; OnDisappearing removes them, so they are
        /// paired and do not pile up across visits.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                // When the flag is false, the entity, city, category, subcategory and image list
                // are reset, so each visit starts with a blank form. When it is true, they are
                // kept as they are. Either way, OnAppearing itself does not change the flag.
                if (!jalleLio.Common.Constant.IsCameraGalleryImageClicked)
                {
                    var cmd = BindingContext as ViewModel.ClassifiedsViewModel;
                    cmd.SelectedEntity = new jalleLio.Domain.Entities.Classifieds();
                    cmd.SelectedClassifiedCity = null;
                    cmd.SelectedClassifiedCategory = null;
                    cmd.SelectedClassifiedSubCategory = null;
                    cmd.LstCameraGalleryImages = null;
                }
                // Both subscriptions use the same token. The messenger tells them apart by message
                // type.
                Messenger.Default.Register<string>(this, jalleLio.Resources.LabelResources.Label.PostAd, ReceivedMessage);
                Messenger.Default.Register<System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.Entities.ClassifiedSubCategory>>(this, jalleLio.Resources.LabelResources.Label.PostAd, ReceivedObject);
            }
            
            catch (Exception ex)
            {
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - OnAppearing()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }

        }

        protected override void OnDisappearing()
        {
            // Unregister<T>(this) drops every registration of this page for type T, whatever its
            // token.
            Messenger.Default.Unregister<string>(this);
            Messenger.Default.Unregister<System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.Entities.ClassifiedSubCategory>>(this);
        }

        /// <summary>
        /// Sets the subcategory picker's items whenever such a collection is sent under the PostAd
        /// token. It then focuses the picker so the user can choose straight away.
        /// </summary>
        private void ReceivedObject(System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.Entities.ClassifiedSubCategory> dataSubCategories)
        {
            PckrSubCategory.ItemsSource = dataSubCategories;
            PckrSubCategory.Focus();
        }

        /// <summary>
        /// Only the customer-name and customer-email labels are acted on; any other string is
        /// ignored. The name entry is re-enabled before focusing because the mobile-number lookup
        /// may have disabled it.
        /// </summary>
        private void ReceivedMessage(string focusMsg)
        {
            try
            {
                if (focusMsg == jalleLio.Resources.LabelResources.Label.Customer_Name)
                {
                    TxtCustomerName.IsEnabled = true;
                    TxtCustomerName.Focus();
                }
                else if (focusMsg == jalleLio.Resources.LabelResources.Label.CustomerEmail)
                {
                    TxtCustomerEmail.Focus();
                }
            }
            catch (Exception ex)
            {
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ReceivedMessage()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Any edit to the mobile number clears the name and re-enables the name entry, so a name
        /// filled in for an earlier number does not stay.
        /// </summary>
        private void TxtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            TxtCustomerName.IsEnabled = true;            
            TxtCustomerName.Text = "";
        }
        #endregion

        #region "Events"
        private void PckrCity_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and in that case focus stays where it
            // is.
            if (PckrCity.SelectedIndex >= 0)
            {
                PckrCategory.Focus();
            }
        }

        private void PckrCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            var cmd = BindingContext as ViewModel.ClassifiedsViewModel;
            // GetSubCategories is only called for a real selection; a reset to -1 does not trigger
            // a lookup.
            if (PckrCategory.SelectedIndex >= 0)
            {
                cmd.GetSubCategories();
            }
        }

        private void PckrSubCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            PckrAdType.Focus();
        }

        private void PckrAdType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (PckrAdType.SelectedIndex >= 0)
                {
                    var cmd = BindingContext as ViewModel.ClassifiedsViewModel;
                    // The ad type is stored as the zero-based picker position. Choosing the third
                    // item, for example, sets both SelectedAdTypeIndex and AdTypeId to 2.
                    cmd.SelectedAdTypeIndex = PckrAdType.SelectedIndex;                        

                    if(cmd.SelectedEntity!=null)
                    cmd.SelectedEntity.AdTypeId = PckrAdType.SelectedIndex;

                    if (gridCategoryFields.Children.Count > 0)
                    {
                        // Hands focus to the first dynamic field, so the user continues into the
                        // category-specific inputs.
                        gridCategoryFields.Children[0].Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ReceivedMessage()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }
        }

        private void TxtPrdctName_Completed(object sender, FocusEventArgs e)
        {
        }

        private void TxtPrdctDescription_Completed(object sender, FocusEventArgs e)
        {
        }

        private void TxtPrdctAmount_Completed(object sender, FocusEventArgs e)
        {
        }

        private void TxtPrdctQuantity_Completed(object sender, FocusEventArgs e)
        {
        }

        private void TxtMobileNo_Completed(object sender, EventArgs e)
        {
            try
            {
                // An empty number does nothing. Exactly ten characters triggers a name lookup. Any
                // other length, such as nine, clears the name and leaves it open for manual entry.
                if (!string.IsNullOrEmpty(TxtMobileNo.Text))
                {
                    if (TxtMobileNo.Text.Length != 10)
                    {
                        TxtCustomerName.Text = string.Empty;
                        TxtCustomerName.IsEnabled = true;
                        TxtCustomerName.Focus();
                    }
                    else
                    {
                        // The name entry stays disabled until the number text changes or a
                        // Customer_Name focus message re-enables it.
                        TxtCustomerName.IsEnabled = false;

                        var cmd = BindingContext as ViewModel.ClassifiedsViewModel;
                        if (cmd != null)
                        {
                            cmd.GetCustomerName();
                        }
                    }
                }
            }
            
            catch (Exception ex)
            {
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - TxtMobileNo_Completed()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Together with the picker handlers above, forms the keyboard flow: mobile number, then
        /// name, email, city, category, subcategory, ad type, and finally the first dynamic field.
        /// </summary>
        private void TxtCustomerName_Completed(object sender, EventArgs e)
        {
            TxtCustomerEmail.Focus();
        }

        private void TxtCustomerEmail_Completed(object sender, EventArgs e)
        {
            PckrCity.Focus();
        }

        /// <summary>
        /// Tapping each text label focuses the matching picker, opening its choice list.
        /// </summary>
        private void TxtCity_Tapped(object sender, EventArgs e)
        {
            PckrCity.Focus();
        }

        private void TxtCategory_Tapped(object sender, EventArgs e)
        {
            PckrCategory.Focus();
        }

        private void TxtSubCategory_Tapped(object sender, EventArgs e)
        {
            PckrSubCategory.Focus();
        }

        private void TxtAdType_Tapped(object sender, EventArgs e)
        {
            PckrAdType.Focus();
        }

        private void Description_Tapped(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
