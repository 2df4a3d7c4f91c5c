/*
 * Runs the classified-ads screens: the ad list, the filter and sort popups, the ad details and
 * photo views, and the post-ad form. Navigation works by sending an object array through the
 * Messenger under Constant.NavigationWithObject; the array holds a page key and this view model,
 * so each page opened that way shares this instance and its state. Categories, cities,
 * subcategories and ads are fetched from ServiceEndPoint through GenericService. The static Temp
 * properties keep the last applied city, category and my-ads toggle, so a cancelled filter popup
 * can roll back. The post-ad form is built at run time from the selected category's fields, with
 * each generated view bound by index into LstFields, and PostAd sends those values together with
 * Base64-encoded images. Several loaders are async void and are started without being awaited, and
 * a busy flag held for one second keeps double taps from navigating twice.
 */
using GalaSoft.MvvmLight.Messaging;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using Xamarin.Forms;
using jalleLio.Common;
using jalleLio.CustomRenderer.Behaviors;
using jalleLio.CustomRenderer.CustomRenderers;
using jalleLio.Domain;
using jalleLio.Domain.CustomEntities;
using jalleLio.Domain.Entities;
using jalleLio.Domain.Enum;
using jalleLio.Helpers;
using jalleLio.Resources.ErrorMessageResources;
using jalleLio.Service;
using Zendabex.Entity;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using Zendabex.Mvvm.ViewModels;
using Xfx;
using Stormlion.PhotoBrowser;
using Acr.UserDialogs;
using Plugin.Media.Abstractions;
using Plugin.Media;
using System.Collections;
using System.Net;
using static Acr.UserDialogs.UserDialogs;
using LabelResources = jalleLio.Resources.LabelResources;
using MessageResources = jalleLio.Resources.MessageResources;

namespace GARVANEX.ViewModel
{
    /// <summary>
    /// Classifieds is the entity type. SelectedEntity, PrimaryEntityCollection and
    /// IsBusyIndicatorLoading are not declared in this class and come from BaseViewModel. The code
    /// below reads and writes them throughout.
    /// </summary>
    public class ClassifiedsViewModel : BaseViewModel<Classifieds>
    {
        #region Attributes
        /// <summary>
        /// This is the name the constructor looks for in Constant.MenuServiceList to find the
        /// endpoint for every request.
        /// </summary>
        static string ServiceName = Constant.ClassifiedsServiceName;
        /// <summary>
        /// This is static, so all instances share it and the last constructor to find a match sets
        /// it. When no match is found it stays empty, and request paths such as "/GetAd" are used
        /// with no prefix.
        /// </summary>
        static string ServiceEndPoint = string.Empty;
        /// <summary>
        /// This is the public backing field of TransactionTs. Writing it from either place raises
        /// no change notification.
        /// </summary>
        public DateTime _transactionTs = default(DateTime);
        /// <summary>
        /// The constructor fills this with the runtime type name, and the log messages in most
        /// catch blocks use it.
        /// </summary>
        string StrClassName = string.Empty;
        Command cmdMakeACall;
        bool isRefreshingList;
        bool isCallBtnVisible;
        /// <summary>
        /// These are the raw bytes of the image shown in the "image pop up" page.
        /// </summary>
        byte[] popUpImages;
        string detailTitle;
        int selectedPriceType;
        /// <summary>
        /// Null and -1 both mean no ad type has been picked yet. PostAd turns the index into the
        /// AdType number it sends.
        /// </summary>
        string selectedAdType = null;
        int selectedAdTypeIndex = -1;
        /// <summary>
        /// This is the zero-based index of the photo currently shown for SelectedEntity. It is used
        /// as an index into SelectedEntity.Img when sharing.
        /// </summary>
        int imagePosition;
        string photoIndex;
        /// <summary>
        /// These three fields back the price slider. GetClassifiedsList recomputes them from each
        /// list it receives.
        /// </summary>
        double lowerValue = 0;
        double upperValue = 0;
        double stepValue = 0;
        string photoCount;
        string indexImage;
        string labelAllAdsColor;
        string labelMyAdsColor;
        DateTime minimumDate;
        DateTime fromDate;
        DateTime toDate;
        bool isFlowListVisible;
        bool isPriceNegotiableChecked;
        bool isNoRecordsVisible;
        bool isFilterSortByEnabled;
        bool isCallOnPriceChecked;
        bool toggledToMyAd;
        /// <summary>
        /// This holds one string per field of the selected category. Each generated view binds to
        /// its own slot by position.
        /// </summary>
        List<string> _lstFields;
        ClassifiedCategory selectedClassifiedCategory;
        ClassifiedSubCategory selectedClassifiedSubCategory;
        ClassifiedCity selectedClassifiedCity;
        DateTime theDate;
        int selectedSorting;
        /// <summary>
        /// This holds the images picked for a new ad. The camera and gallery commands stop adding
        /// at three.
        /// </summary>
        ObservableCollection<CameraGalleryImages> lstCameraGalleryImages = new ObservableCollection<CameraGalleryImages>();
        ObservableCollection<CameraGalleryImages> tempLstCameraGalleryImages = new ObservableCollection<CameraGalleryImages>();
        /// <summary>
        /// This caches every subcategory returned by GetSubCategoryList. GetSubCategories filters
        /// it down to the selected category.
        /// </summary>
        public ObservableCollection<ClassifiedSubCategory> tempSubCategory = new ObservableCollection<ClassifiedSubCategory>();
        ObservableCollection<ClassifiedCategory> lstCategories;
        ObservableCollection<ClassifiedSubCategory> lstSubCategories;
        ObservableCollection<ClassifiedCity> lstCity;
        bool isRecordFound = false;
        #endregion

        #region Properties

        /// <summary>
        /// The three static temps outlive any single instance, and the constructor resets them.
        /// They hold what the last list request applied, so the filter popup can be restored or
        /// rolled back.
        /// </summary>
        public static ClassifiedCity TempClassifiedCity { get; set; }
        public static ClassifiedCategory TempClassifiedCategory { get; set; }
        public static bool TempToggledToMyAd { get; set; }
        /// <summary>
        /// Unlike the other commands, this one raises a change notification when it is replaced.
        /// </summary>
        public Command CmdMakeACall
        {
            get
            {
                return cmdMakeACall;
            }
            set
            {
                cmdMakeACall = value;
                RaisePropertyChanged(() => CmdMakeACall);
            }
        }
        /// <summary>
        /// These command properties raise no notification. All of them are assigned once in the
        /// constructor, before a page can bind to them.
        /// </summary>
        public Command CmdClassifiedDetails { get; set; }
        public Command CmdMoveToPostAd { get; set; }
        public Command CmdMoveToFilter { get; set; }
        public Command CmdMoveToSortBy { get; set; }
        public Command CmdGallery { get; set; }
        public Command CmdCamera { get; set; }
        public Command CmdPostAd { get; set; }
        public Command CmdSortByOk { get; set; }
        public Command CmdSortByCancel { get; set; }
        public Command CmdShowAllPhotos { get; set; }
        public Command CmdShowMyAd { get; set; }
        public Command CmdCall { get; set; }
        public Command CmdCameraImagePopUp { get; set; }
        public Command CmdDeleteImage { get; set; }
        public Command CmdCancelPopUp { get; set; }
        public Command CmdCarouselAllImage { get; set; }
        public Command IncreaseDecreaseQuantity { get; set; }
        public Command CmdApplyFilter { get; set; }
        public Command CmdClearFilter { get; set; }
        public Command CmdAllAdsOrMyAds { get; set; }
        public Command CmdShareImage { get; set; }
        /// <summary>
        /// This drives the pull-to-refresh indicator. CmdRefreshList sets it and clears it again.
        /// </summary>
        public bool IsRefreshingList
        {
            get
            {
                return isRefreshingList;
            }
            set
            {
                isRefreshingList = value;
                RaisePropertyChanged(() => IsRefreshingList);
            }
        }

        /// <summary>
        /// A new command is built on each read. The loading dialog is hidden after three seconds on
        /// a background task, independently of when the list request finishes.
        /// </summary>
        public Command CmdRefreshList => new Command(async () =>
        {
            IsRefreshingList = true;
            // GetClassifiedsList is async void, so this call returns at its first await. It shows
            // and hides its own loading dialog.
            GetClassifiedsList();
            // StartNew with an async lambda returns a Task of a Task. Awaiting it only waits until
            // the lambda reaches its first await, not for the three-second delay.
            await Task.Factory.StartNew(async () =>
            {
                await Task.Delay(3000);
                UserDialogs.Instance.HideLoading();
            });
            // The refresh indicator is cleared right after the request starts, not when it
            // completes.
            IsRefreshingList = false;
        });

        public bool IsPriceTypeIndexMoreThanOne { get; set; }
        /// <summary>
        /// ExecuteCmdFilter sets this when it opens the filter popup. GetClassifiedsList and
        /// ExecuteCmdCancelPopUp read it and reset it to false.
        /// </summary>
        public bool IsMovedToFilter { get; set; }

        /// <summary>
        /// GetSortBy fills this with four labels. Their positions 0 to 3 are the SortedValue cases
        /// in ExecuteCmdSortByOk.
        /// </summary>
        public List<string> SortBy { get; set; }

        /// <summary>
        /// GetPriceTypeLst fills this with two labels: price negotiable and call on price.
        /// </summary>
        public List<string> LstPriceType { get; set; }

        /// <summary>
        /// GetPriceTypeLst fills this with three labels. Index 0 is sell, 1 is buy and 2 is rent or
        /// lease, and the same indices become the AdType sent by PostAd.
        /// </summary>
        public List<string> LstAdType { get; set; }

        public DateTime TransactionTs
        {
            get
            {
                return _transactionTs;
            }
            set
            {
                _transactionTs = value;
            }
        }

        /// <summary>
        /// The constructor sets this from Constant.IsAgentLocator, so the call button only shows
        /// when that flag was true at construction.
        /// </summary>
        public bool IsCallBtnVisible
        {
            get
            {
                return isCallBtnVisible;
            }
            set
            {
                isCallBtnVisible = value;
                RaisePropertyChanged(() => IsCallBtnVisible);
            }
        }

        /// <summary>
        /// ExecuteCmdCameraImagePopUp sets this before it navigates to the image popup page.
        /// </summary>
        public byte[] PopUpImages
        {
            get
            {
                return popUpImages;
            }
            set
            {
                popUpImages = value;
                RaisePropertyChanged(() => PopUpImages);
            }
        }

        /// <summary>
        /// ExecuteCmdClassifiedDetails sets this to the product name of the chosen ad.
        /// </summary>
        public string DetailTitle
        {
            get
            {
                return detailTitle;
            }
            set
            {
                detailTitle = value;
                RaisePropertyChanged(() => DetailTitle);
            }
        }

        /// <summary>
        /// The constructor starts this at -1, which means no price type has been chosen.
        /// </summary>
        public int SelectedPriceType
        {
            get
            {
                return selectedPriceType;
            }
            set
            {
                selectedPriceType = value;
                RaisePropertyChanged(() => SelectedPriceType);
            }
        }

        public string SelectedAdType
        {
            get
            {
                return selectedAdType;
            }
            set
            {
                selectedAdType = value;
                RaisePropertyChanged(() => SelectedAdType);
            }
        }
        /// <summary>
        /// PostAd sends 0 for 0 and 1 for 1. Every other value, including the initial -1, is sent
        /// as 2.
        /// </summary>
        public int SelectedAdTypeIndex
        {
            get
            {
                return selectedAdTypeIndex;
            }
            set
            {
                selectedAdTypeIndex = value;
                RaisePropertyChanged(() => SelectedAdTypeIndex);
            }
        }
        /// <summary>
        /// Setting this also rebuilds the PhotoIndex text. ExecuteCmdClassifiedDetails resets it to
        /// 0 whenever a new ad is opened.
        /// </summary>
        public int ImagePosition
        {
            get
            {
                return imagePosition;
            }
            set
            {
                imagePosition = value;
                // SelectedEntity must be non-null here; PhotoIndex is emptied when the ad has no
                // images.
                if (SelectedEntity.Img != null && SelectedEntity.Img.Count > 0)
                {
                // The label is one-based, so position 0 of 3 reads "1 Of 3 Photos" using the
                // localized labels.
                PhotoIndex = (imagePosition + 1) +" "+ LabelResources.Label.Of +" "+ SelectedEntity.Img.Count +" "+ LabelResources.Label.Photos;
                }
                else
                {
                      PhotoIndex = string.Empty;
                }
                
                RaisePropertyChanged(() => ImagePosition);
            }
        }
        /// <summary>
        /// This is the caption built by the ImagePosition setter, or empty when the ad has no
        /// images.
        /// </summary>
        public string PhotoIndex
        {
            get
            {
                return photoIndex;
            }
            set
            {
                photoIndex = value;
                RaisePropertyChanged(() => PhotoIndex);
            }
        }

        /// <summary>
        /// This is the lower bound of the price slider. GetClassifiedsList and ExecuteCmdFilter
        /// copy it into SelectedEntity.LowerValue, and the next list request sends it from there.
        /// </summary>
        public double LowerValue
        {
            get
            {
                return lowerValue;
            }
            set
            {
                lowerValue = value;
                RaisePropertyChanged(() => LowerValue);
            }
        }

        /// <summary>
        /// This is the upper bound of the price slider. It is copied into SelectedEntity.UpperValue
        /// along with the lower bound.
        /// </summary>
        public double UpperValue
        {
            get
            {
                return upperValue;
            }
            set
            {
                upperValue = value;
                RaisePropertyChanged(() => UpperValue);
            }
        }
        /// <summary>
        /// The constructor sets this to 1000. GetClassifiedsList later writes the backing field
        /// directly, so that update raises no notification for StepValue.
        /// </summary>
        public double StepValue
        {
            get
            {
                return stepValue;
            }
            set
            {
                stepValue = value;
                RaisePropertyChanged(() => StepValue);
            }
        }
        /// <summary>
        /// This reads as the image count followed by the photos label, or as the "no photos" text.
        /// ExecuteCmdClassifiedDetails sets it.
        /// </summary>
        public string PhotoCount
        {
            get
            {
                return photoCount;
            }
            set
            {
                photoCount = value;
                RaisePropertyChanged(() => PhotoCount);            
            }
        }
        /// <summary>
        /// ExecuteCmdCarouselImage declares a local variable named indexImage. That local hides
        /// this property's backing field inside the method and does not change it.
        /// </summary>
        public string IndexImage
        {
            get
            {
                return indexImage;
            }
            set
            {
                indexImage = value;
                RaisePropertyChanged(() => IndexImage);
            }
        }

        /// <summary>
        /// These two colour strings are swapped by the ToggledToMyAd setter. The constructor starts
        /// them with all ads highlighted.
        /// </summary>
        public string LabelAllAdsColor
        {
            get
            {
                return labelAllAdsColor;
            }
            set
            {
                labelAllAdsColor = value;
                RaisePropertyChanged(() => LabelAllAdsColor);
            }
        }
        public string LabelMyAdsColor
        {
            get
            {
                return labelMyAdsColor;
            }
            set
            {
                labelMyAdsColor = value;
                RaisePropertyChanged(() => LabelMyAdsColor);
            }
        }

        /// <summary>
        /// The constructor sets this to tomorrow, so the date pickers cannot pick today or an
        /// earlier day.
        /// </summary>
        public DateTime MinimumDate
        {
            get
            {
                return minimumDate;
            }
            set
            {
                minimumDate = value;
                RaisePropertyChanged(() => MinimumDate);
            }
        }

        /// <summary>
        /// The setter writes into SelectedEntity, so SelectedEntity must be set before FromDate or
        /// ToDate is assigned.
        /// </summary>
        public DateTime FromDate
        {
            get
            {
                return fromDate;
            }
            set
            {
                fromDate = value;
                // Each date is mirrored into SelectedEntity as text in Constant.DateFormat.
                SelectedEntity.fromDate = FromDate.ToString(Constant.DateFormat);
                RaisePropertyChanged(() => FromDate);
            }
        }

        public DateTime ToDate
        {
            get
            {
                return toDate;
            }
            set
            {
                toDate = value;
                SelectedEntity.toDate = ToDate.ToString(Constant.DateFormat);
                RaisePropertyChanged(() => ToDate);
            }
        }

        /// <summary>
        /// The camera and gallery commands turn this on once an image has been added. It is not
        /// turned off in the code shown.
        /// </summary>
        public bool IsFlowListVisible
        {
            get
            {
                return isFlowListVisible;
            }
            set
            {
                isFlowListVisible = value;
                RaisePropertyChanged(() => IsFlowListVisible);
            }
        }

        public bool IsPriceNegotiableChecked
        {
            get
            {
                return isPriceNegotiableChecked;
            }
            set
            {
                isPriceNegotiableChecked = value;
                RaisePropertyChanged(() => IsPriceNegotiableChecked);
            }
        }

        /// <summary>
        /// GetClassifiedsList sets this to true when the request fails or returns an empty list.
        /// </summary>
        public bool IsNoRecordsVisible
        {
            get
            {
                return isNoRecordsVisible;
            }
            set
            {
                isNoRecordsVisible = value;
                RaisePropertyChanged(() => IsNoRecordsVisible);
            }
        }

        public bool IsFilterSortByEnabled
        {
            get
            {
                return isFilterSortByEnabled;
            }
            set
            {
                isFilterSortByEnabled = value;
                RaisePropertyChanged(() => IsFilterSortByEnabled);
            }
        }

        public bool IsCallOnPriceChecked
        {
            get
            {
                return isCallOnPriceChecked;
            }
            set
            {
                isCallOnPriceChecked = value;
                RaisePropertyChanged(() => IsCallOnPriceChecked);
            }
        }

        /// <summary>
        /// GetClassifiedsList compares this value with TempToggledToMyAd to decide whether to clear
        /// the price bounds. It then records the value into TempToggledToMyAd.
        /// </summary>
        public bool ToggledToMyAd
        {
            get
            {
                return toggledToMyAd;
            }
            set
            {
                toggledToMyAd = value;
                // The active tab label gets the highlight colour and the other gets the muted one.
                if (ToggledToMyAd)
                {
                    LabelMyAdsColor = "#00A0E3";
                    LabelAllAdsColor = "#cdd7db";
                }
                else
                {
                    LabelMyAdsColor = "#cdd7db";
                    LabelAllAdsColor = "#00A0E3";
                }


                RaisePropertyChanged(() => ToggledToMyAd);
            }
        }


        /// <summary>
        /// This is replaced whole, not edited, whenever a category with fields is selected. PostAd
        /// reads it by position as the field values.
        /// </summary>
        public List<string> LstFields
        {
            get
            {
                return _lstFields;
            }
            set
            {
                _lstFields = value;
                RaisePropertyChanged(() => LstFields);
            }
        }

        public ClassifiedCategory SelectedClassifiedCategory
        {
            get
            {
                return selectedClassifiedCategory;
            }
            set
            {
                // The value is stored before the checks. A null category leaves
                // SelectedEntity.CategoryId unchanged and builds no views.
                selectedClassifiedCategory = value;
                try
                {
                    if (SelectedClassifiedCategory != null)
                    {
                        // CategoryId is stored as text, and GetSubCategories compares it with each
                        // subcategory's CategoryId converted to text.
                        SelectedEntity.CategoryId = SelectedClassifiedCategory.CategoryId.ToString();
                        if (SelectedClassifiedCategory.Fields != null && SelectedClassifiedCategory.Fields.Count > 0)
                        {
                            // LstFields is replaced with a fresh list for every category, so
                            // values typed for a previous category are dropped along with its
                            // views.
                            LstFields = new List<string>();
                            // This collects the generated field views in field order. At the end
                            // it is sent as a whole to the post-ad page.
                            List<View> l = new List<View>();
                            int i = 0;
                            View view = null;
                            foreach (var field in SelectedClassifiedCategory.Fields)
                            {
                                LstFields.Add(string.Empty);
                                // Each generated view binds to the list slot with the same index,
                                // for example the third field binds "LstFields[2]". The empty
                                // string is added first so the slot exists before the binding is
                                // applied.
                                var lstString = "LstFields[" + i + "]";
                                // FieldType is matched case-sensitively against exactly "text",
                                // "Number", "TextArea" and "list".
                                if (field.FieldType.Equals("text"))
                                {
                                    XfxEntry txt = new XfxEntry();
                                    txt.Placeholder = field.FieldName;
                                    txt.Keyboard = Keyboard.Text;
                                    // FieldLength is converted to an int and used as the entry's
                                    // maximum length.
                                    txt.Behaviors.Add(new MaxLengthValidatorBehavior { MaxLength = Convert.ToInt32(field.FieldLength) });
                                    // Pressing return in this entry calls XfxEntry_Completed,
                                    // which moves focus to the next field.
                                    txt.Completed += XfxEntry_Completed;
                                    txt.SetBinding(Entry.TextProperty, lstString);
                                    view = txt;
                                }
                                else if (field.FieldType.Equals("Number"))
                                {
                                    XfxEntry num = new XfxEntry();
                                    num.Placeholder = field.FieldName;
                                    num.Keyboard = Keyboard.Numeric;
                                    // Numeric fields use MaxLengthNumericBehaviour rather than
                                    // MaxLengthValidatorBehavior. FieldLength gives the limit in
                                    // both cases.
                                    num.Behaviors.Add(new MaxLengthNumericBehaviour { MaxLength = Convert.ToInt32(field.FieldLength) });
                                    num.Completed += XfxEntry_Completed;
                                    num.SetBinding(Entry.TextProperty, lstString);
                                    view = num;
                                }
                                else if (field.FieldType.Equals("TextArea"))
                                {
                                    // The two auto-height rows hold the caption label in row 0 and
                                    // the editor block in row 1.
                                    Grid grd = new Grid();
                                    grd.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                                    grd.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                                    Label lbl = new Label
                                    {
                                        Text = field.FieldName,

                                    };
                                    Grid.SetRow(lbl, 0);
                                    grd.Children.Add(lbl);
                                    // The text-area nesting is label grid, then editor grid at
                                    // child 1, then border grid at child 0, then editor at child
                                    // 0. The focus handlers walk exactly this path.
                                    Grid grdEditor = new Grid();
                                    // The dark colour of this outer grid shows through as a
                                    // one-unit border around the white inner grid.
                                    grdEditor.BackgroundColor = Color.FromHex("#00162E");
                                    Grid grdEditorBorder = new Grid
                                    {
                                        Margin = new Thickness(1),
                                        BackgroundColor = Color.FromHex("#FFFFFF")
                                    };
                                    // The text-area editor sits in a fixed 130-unit row inside a
                                    // 1-unit margin. The dark outer grid shows through the margin
                                    // as a border.
                                    grdEditorBorder.RowDefinitions.Add(new RowDefinition() { Height = 130 });
                                    Grid.SetRow(grdEditor, 1);
                                    // The editor's 5-unit margin keeps the text clear of the
                                    // border.
                                    BorderlessEditor borderlessEditorTxt = new BorderlessEditor()
                                    {
                                        Margin = new Thickness(5)
                                    };
                                    borderlessEditorTxt.SetBinding(Editor.TextProperty, lstString);
                                    grdEditorBorder.Children.Add(borderlessEditorTxt);
                                    grdEditor.Children.Add(grdEditorBorder);
                                    grd.Children.Add(grdEditor);
                                    view = grd;
                                }
                                else if (field.FieldType.Equals("list"))
                                {
                                    // A list field shows the picker's choice in a disabled entry.
                                    // Tapping the grid calls TapGestureRecognizer_Tapped.
                                    Grid grd = new Grid();
                                    var tapGestureRecognizer = new TapGestureRecognizer();
                                    tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
                                    grd.GestureRecognizers.Add(tapGestureRecognizer);
                                    // For a list field the grid holds the hidden picker at child 0
                                    // and a disabled entry showing the choice at child 1.
                                    // Picker_SelectedIndexChanged reads child 1 by position.
                                    Picker _pickerFieldValue = new Picker
                                    {
                                        Title = field.FieldName,
                                        ItemsSource = (IList)field.LstFieldValueString
                                    };
                                    // The picker is never shown itself; tapping the grid focuses
                                    // it, which opens its choices.
                                    _pickerFieldValue.IsVisible = false;
                                    // Choosing an item calls Picker_SelectedIndexChanged, which
                                    // fills the companion entry and moves focus to the next field.
                                    _pickerFieldValue.SelectedIndexChanged += Picker_SelectedIndexChanged;
                                    // The picker's selected item and the entry text below bind to
                                    // the same LstFields slot.
                                    _pickerFieldValue.SetBinding(Picker.SelectedItemProperty, lstString);
                                    grd.Children.Add(_pickerFieldValue);
                                    XfxEntry xfxEntry = new XfxEntry
                                    {
                                        Placeholder = field.FieldName,
                                        IsEnabled = false
                                    };
                                    xfxEntry.Behaviors.Add(new MaxLengthValidatorBehavior { MaxLength = Convert.ToInt32(field.FieldLength) });
                                    // The entry's look comes from the "FieldsEntry" resource,
                                    // which is found dynamically at run time.
                                    xfxEntry.SetDynamicResource(Entry.StyleProperty, "FieldsEntry");
                                    xfxEntry.SetBinding(Entry.TextProperty, lstString);
                                    grd.Children.Add(xfxEntry);
                                    view = grd;
                                }
                                // Field order decides the row and the child order in the parent
                                // grid. The focus-chaining handlers below move to the next
                                // sibling, so they rely on this order.
                                Grid.SetRow(view, i);
                                l.Add(view);
                                i++;
                            }
                            // The built views go to the post-ad page under the "ClassifiedPostAd"
                            // token. Nothing is sent when the category has no fields, so the page
                            // keeps whatever it showed before.
                            Messenger.Default.Send(l, "ClassifiedPostAd");
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure while building fields is logged and shown. The property change
                    // below is still raised.
                    string className = GetType().Name;
                    ZendabexLogger.LogException(e, "Class - " + className + ", Property - SelectedClassifiedCategory()");
                    ZendabexMessage.ShowException(e, "");
                }
                RaisePropertyChanged(() => SelectedClassifiedCategory);
            }
        }
        /// <summary>
        /// Focusing child 0 of a tapped list-field grid opens its hidden picker. Grids without
        /// children are ignored.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Only list-field grids have this gesture recognizer, so the sender is one of those
            // grids.
            var grid = sender as Grid;
            if (grid != null)
            {
                if (grid.Children.Count > 0)
                {
                    grid.Children[0].Focus();
                }
            }
        }

        /// <summary>
        /// After a pick, the chosen text is copied into the companion entry and focus moves to the
        /// next field. The next field may be an entry, a list grid (its picker) or a text-area grid
        /// (its editor). Nothing happens for the last field or when no item is selected.
        /// </summary>
        private void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = sender as Picker;
            if (picker != null && picker.SelectedIndex >= 0)
            {
                var grd = picker.Parent as Grid;
                if (grd != null)
                {
                    var parentGrd = grd.Parent as Grid;
                    if (parentGrd != null)
                    {
                        // This cast assumes child 1 of a list grid is the XfxEntry, as built in
                        // SelectedClassifiedCategory.
                        XfxEntry obj = (XfxEntry)grd.Children[1];
                        // The text is written straight into the entry, so the entry shows the
                        // choice even before any binding updates it.
                        obj.Text = picker.SelectedItem.ToString();
                        // This is the list grid's position among the field views. The next field
                        // is at index + 1.
                        var index = parentGrd.Children.IndexOf(grd);
                        if (index >= 0 && parentGrd.Children.Count - 1 > index)
                        {
                            if (parentGrd.Children[index + 1] is XfxEntry entry)
                            {
                                entry.Focus();
                            }
                            else if (parentGrd.Children[index + 1] is Grid entryGird)
                            {
                                // A grid whose child 0 is a picker is another list field. Focusing
                                // its picker opens the choices right away.
                                if (entryGird.Children[0] is Picker pkr)
                                {
                                    pkr.Focus();
                                }
                                else
                                {
                                    // Any other grid is treated as a text-area block and is
                                    // searched for its editor along the nested path.
                                    if (parentGrd.Children[index + 1] is Grid textAreaGird)
                                    {
                                        if (textAreaGird.Children[1] is Grid bborderGrid)
                                        {
                                            if (bborderGrid.Children[0] is Grid borderGrid)
                                            {
                                                if (borderGrid.Children[0] is BorderlessEditor txtArea)
                                                {
                                                    txtArea.Focus();
                                                }
                                            }
                                        }

                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On Completed, focus advances to the next sibling, either an entry or the editor inside a
        /// text-area grid. The last field keeps focus.
        /// </summary>
        private void XfxEntry_Completed(object sender, EventArgs e)
        {
            var text = sender as XfxEntry;
            if (text != null)
            {
                // Text and number entries are added straight to the field container, so their
                // parent is the grid that holds every field view.
                var grd = text.Parent as Grid;
                if (grd != null)
                {
                    var index = grd.Children.IndexOf(text);
                    // There is no next field when this entry is the last child, so focus stays
                    // here.
                    if (index >= 0 && grd.Children.Count - 1 > index)
                    {
                        // A following list field is a grid whose child 1 is not a Grid, so none of
                        // these branches matches it and focus does not move.
                        if (grd.Children[index + 1] is XfxEntry entry)
                        {
                            entry.Focus();
                        }
                        else if (grd.Children[index + 1] is Grid textAreaGird)
                        {
                            if (textAreaGird.Children[1] is Grid bborderGrid)
                            {
                                if (bborderGrid.Children[0] is Grid borderGrid)
                                {
                                    if (borderGrid.Children[0] is BorderlessEditor txtArea)
                                    {
                                        txtArea.Focus();
                                    }
                                }
                            }

                        }

                    }
                }
            }
        }

        public ClassifiedSubCategory SelectedClassifiedSubCategory
        {
            get
            {
                return selectedClassifiedSubCategory;
            }
            set
            {
                selectedClassifiedSubCategory = value;
                if (SelectedClassifiedSubCategory != null)
                {
                    // The subcategory id is stored as text, in the same way as the category id.
                    SelectedEntity.SubCategoryId = SelectedClassifiedSubCategory.SubCategoryId.ToString();
                }
                RaisePropertyChanged(() => SelectedClassifiedSubCategory);
            }
        }

        public ClassifiedCity SelectedClassifiedCity
        {
            get
            {
                return selectedClassifiedCity;
            }
            set
            {
                selectedClassifiedCity = value;
                if (SelectedClassifiedCity != null)
                {
                    // The city id is stored as text. A null city leaves the previous CityId in
                    // SelectedEntity.
                    SelectedEntity.CityId = SelectedClassifiedCity.CityId.ToString();
                }

                RaisePropertyChanged(() => SelectedClassifiedCity);
            }
        }

        public DateTime TheDate
        {
            get
            {
                return theDate;
            }
            set
            {
                theDate = value;
                RaisePropertyChanged(() => TheDate);
            }
        }
        /// <summary>
        /// SortByOption writes the value into SelectedEntity.SortedValue, so this setter also needs
        /// SelectedEntity to be set.
        /// </summary>
        public int SelectedSorting
        {
            get
            {
                return selectedSorting;
            }
            set
            {
                selectedSorting = value;
                SortByOption(selectedSorting);
                RaisePropertyChanged(() => SelectedSorting);
            }
        }

        /// <summary>
        /// ExecuteCmdDeleteImage and the camera and gallery commands replace this collection after
        /// each change.
        /// </summary>
        public ObservableCollection<CameraGalleryImages> LstCameraGalleryImages
        {
            get
            {
                return lstCameraGalleryImages;
            }
            set
            {
                lstCameraGalleryImages = value;
                RaisePropertyChanged(() => LstCameraGalleryImages);
            }
        }

        public ObservableCollection<CameraGalleryImages> TempLstCameraGalleryImages
        {
            get
            {
                return tempLstCameraGalleryImages;
            }
            set
            {
                tempLstCameraGalleryImages = value;
                RaisePropertyChanged(() => TempLstCameraGalleryImages);
            }
        }

        /// <summary>
        /// GetCategoryList fills this when its request succeeds.
        /// </summary>
        public ObservableCollection<ClassifiedCategory> LstCategories
        {
            get
            {
                return lstCategories;
            }
            set
            {
                lstCategories = value;
                RaisePropertyChanged(() => LstCategories);
            }
        }

        public ObservableCollection<ClassifiedSubCategory> LstSubCategories
        {
            get
            {
                return lstSubCategories;
            }
            set
            {
                lstSubCategories = value;
                RaisePropertyChanged(() => LstSubCategories);
            }
        }

        public ObservableCollection<ClassifiedCity> LstCity
        {
            get
            {
                return lstCity;
            }
            set
            {
                lstCity = value;
                RaisePropertyChanged(() => LstCity);
            }
        }

        /// <summary>
        /// GetClassifiedsList sets this to true for any non-null result, even an empty one.
        /// </summary>
        public bool IsRecordFound
        {
            get
            {
                return isRecordFound;
            }
            set
            {
                isRecordFound = value;
                RaisePropertyChanged(() => IsRecordFound);
            }
        }

        #endregion

        #region Constructor

        public ClassifiedsViewModel()
        {
            // -1 marks that no sort has been confirmed yet.
            Constant.SortByLastSelected = -1;
            // The type name is taken once here, for use in log messages.
            StrClassName = GetType().Name;
            IsCallBtnVisible = Constant.IsAgentLocator;
            LabelAllAdsColor = "#00A0E3";
            LabelMyAdsColor = "#cdd7db";
            // ServiceEndPoint stays empty unless the menu service list has an entry named
            // ClassifiedsServiceName. Every request path is built on it.
            var serviceList = Constant.MenuServiceList as ObservableCollection<ServiceList>;
            if (serviceList != null)
            {
                if (serviceList.Any(i => i.ServiceName == ServiceName))
                {
                    // Any has just confirmed a match, so FirstOrDefault returns an entry here and
                    // its EndPoint is read.
                    ServiceEndPoint = serviceList.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                }
            }
            // SelectedEntity must exist before the setters below run; SelectedSorting, FromDate
            // and ToDate all write into it.
            SelectedEntity = new Classifieds();
            SortBy = new List<string>();
            GetSortBy();
            // Setting this also writes SortedValue 0 into SelectedEntity through SortByOption.
            SelectedSorting = 0;
            // The slider starts at 0..0 with a step of 1000. Price type and ad type start at -1,
            // meaning none chosen.
            UpperValue = 0;
            LowerValue = 0;
            StepValue = 1000;
            SelectedPriceType = -1;
            selectedAdTypeIndex = -1;
            GetPriceTypeLst();
            // The collection must exist before GetClassifiedsList runs, because that method calls
            // Clear on it.
            PrimaryEntityCollection = new ObservableCollection<Classifieds>();
            // The category and city loaders are async void and are not awaited. Their lists arrive
            // later through property changes.
            GetCategoryList();
            GetCityList();
            // Every new instance resets the shared temps, so filter state left by an earlier
            // instance is dropped.
            TempClassifiedCity = new ClassifiedCity();
            TempClassifiedCategory = new ClassifiedCategory();
            TempToggledToMyAd = false;
            // The list is requested without awaiting, so the constructor returns before any ads
            // arrive.
            GetClassifiedsList();
            // Dates start at tomorrow, and the pickers cannot go earlier.
            MinimumDate = DateTime.Today.AddDays(1);
            // These strings are written straight into the entity, so the FromDate and ToDate
            // fields keep their default value until a picker sets them.
            SelectedEntity.fromDate = (DateTime.Today.AddDays(1)).ToString(Constant.DateFormat);
            SelectedEntity.toDate = (DateTime.Today.AddDays(1)).ToString(Constant.DateFormat);
            // Each command is bound to its handler here, and pages reach the handlers only through
            // these properties.
            CmdClassifiedDetails = new Command(ExecuteCmdClassifiedDetails);
            CmdMoveToPostAd = new Command(ExecuteCmdMoveToPostAd);
            CmdCamera = new Command(ExecuteCmdCamera);
            CmdGallery = new Command(ExecuteCmdGallery);
            CmdPostAd = new Command(ExecuteCmdPostAd);
            CmdMoveToFilter = new Command(ExecuteCmdFilter);
            CmdApplyFilter = new Command(ExecuteApplyFilterMethod);
            CmdMoveToSortBy = new Command(ExecuteCmdSortBy);
            CmdSortByOk = new Command(ExecuteCmdSortByOk);
            CmdSortByCancel = new Command(ExecuteCmdSortByCancel);
            CmdCameraImagePopUp = new Command(ExecuteCmdCameraImagePopUp);
            CmdDeleteImage = new Command(ExecuteCmdDeleteImage);
            CmdShowAllPhotos = new Command(ExecuteCmdShowAllPhotos);
            CmdShowMyAd = new Command(ExecuteCmdShowMyAd);
            CmdCarouselAllImage = new Command(ExecuteCmdCarouselImage);
            CmdCall = new Command(ExecuteCmdCall);
            CmdCancelPopUp = new Command(ExecuteCmdCancelPopUp);
            IncreaseDecreaseQuantity = new Command(ExecuteIncreaseDecreaseQuantity);
            CmdClearFilter = new Command(ExecuteCmdClearFilter);
            CmdAllAdsOrMyAds = new Command(ExecuteCmdAllAdsOrMyAds);
            CmdShareImage = new Command(ExecuteCmdShareImage);
            CmdMakeACall = new Command(ExecuteMakePhoneCallMethod);
        }
        #endregion

        #region Methods

        /// <summary>
        /// The order of these labels fixes the meaning of SortedValue 0 to 3 in ExecuteCmdSortByOk.
        /// </summary>
        public void GetSortBy()
        {
            SortBy = new List<string>();
            SortBy.Add(LabelResources.Label.New);
            SortBy.Add(LabelResources.Label.Old);
            SortBy.Add(LabelResources.Label.PriceHighToLow);
            SortBy.Add(LabelResources.Label.LowToHigh);
        }

        /// <summary>
        /// Shows the agent-request message; the call itself is not placed here.
        /// </summary>
        public async void ExecuteMakePhoneCallMethod()
        {
            try
            {
                // The message text is the AgentRequest template with the classifieds label put in
                // its placeholder.
                await ZendabexMessage.ShowMessage(string.Format(MessageResources.Message.AgentRequest, LabelResources.Label.Classifieds), MessageResources.Message.StrMessage, "Ok");
            }
            catch (Exception e)
            {
                string className = GetType().Name;
                ZendabexLogger.LogException(e, "Class - " + className + ", Method - ExecuteMakePhoneCallMethod()");
                ZendabexMessage.ShowException(e, "");
            }
            finally
            {
                // The loading dialog is hidden whether or not the message could be shown.
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Both lists are rebuilt on each call. Their order matches the indices used by the pickers
        /// and by PostAd.
        /// </summary>
        public void GetPriceTypeLst()
        {
            LstPriceType = new List<string>();
            LstPriceType.Add(LabelResources.Label.PriceNegotiable);
            LstPriceType.Add(LabelResources.Label.CallOnPrice);

            LstAdType = new List<string>();
            LstAdType.Add(LabelResources.Label.Sell);
            LstAdType.Add(LabelResources.Label.Buy);
            LstAdType.Add(LabelResources.Label.RentOrLease);
        }

        /// <summary>
        /// This only shows an information message with the work-in-progress label.
        /// </summary>
        public void ExecuteCmdShowMyAd()
        {
            ZendabexMessage.ShowInformation(LabelResources.Label.WorkInProgress, "");
        }
        /// <summary>
        /// The ad is found by the first exact ProductName match. If there is no match,
        /// SelectedEntity becomes null and no navigation happens.
        /// </summary>
        public void ExecuteCmdClassifiedDetails(object productName)
        {
            if (productName != null)
            {
                // Ads are matched by ProductName, so when two ads share a name the first one in
                // the current list order is opened.
                SelectedEntity = PrimaryEntityCollection.FirstOrDefault(c => c.ProductName.Equals(productName.ToString()));
            }
            // Resetting the position also rebuilds PhotoIndex for the newly selected ad.
            if (SelectedEntity != null)
            {
                ImagePosition = 0;
            }
            if (SelectedEntity != null && productName != null)
            {
            // With no image list this shows the "no photos" text rather than a count.
            PhotoCount = SelectedEntity.Img != null ? SelectedEntity.Img.Count +" "+ LabelResources.Label.Photos : ErrorMessage.No + " " + LabelResources.Label.Photos;
                DetailTitle = SelectedEntity.ProductName;
                // "classified Details" is the page key. The page receives this instance and reads
                // SelectedEntity, DetailTitle and the photo captions from it.
                object[] objects = new object[]
                {
                    "classified Details",
                    this
                };
                Messenger.Default.Send(objects, Constant.NavigationWithObject);
            }
        }

        public async void ExecuteCmdMoveToPostAd()
        {
            try
            {
                // A tap while the busy flag is set skips the navigation but still waits and then
                // clears the flag.
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    // The subcategory list is fetched without awaiting, so the page may open
                    // before it arrives.
                    GetSubCategoryList();
                    // This writes the field directly, so no change notification is raised for
                    // SelectedAdType.
                    selectedAdType = null;
                    var objects = new object[]
                    {
                    "Classifieds Post Ad",
                    this
                    };

                    Messenger.Default.Send(objects, Constant.NavigationWithObject);
                }
                // The one-second hold on the busy flag swallows double taps that would otherwise
                // navigate twice.
                await Task.Delay(1000);
                IsBusyIndicatorLoading = false;
            }
            catch (Exception e)
            {
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ExecuteCmdMoveToPostAd()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        /// <summary>
        /// The list request starts without awaiting and the popup is closed here at once. The new
        /// list arrives after the popup has gone.
        /// </summary>
        public async void ExecuteApplyFilterMethod()
        {
            GetClassifiedsList();
            await Application.Current.MainPage.Navigation.PopPopupAsync(true);
        }

        public async void ExecuteCmdFilter()
        {
            try
            {
                // The list is ordered by ProductPrice before the bounds are read; Max and Min use
                // Price.
                PrimaryEntityCollection = new ObservableCollection<Classifieds>(PrimaryEntityCollection.OrderBy(x => x.ProductPrice));
                if (PrimaryEntityCollection != null && PrimaryEntityCollection.Count > 0)
                {
                    // These bounds come from the loaded ads before the popup opens, so the slider
                    // covers the current list's price range.
                    UpperValue = PrimaryEntityCollection.Max(i => i.Price);
                    LowerValue = PrimaryEntityCollection.Min(i => i.Price);
                    if (UpperValue == 0)
                    {
                        UpperValue = 1000;
                    }
                    // This uses the same range rules as GetClassifiedsList: 0 max becomes 1000,
                    // and equal min and max drop the lower bound to 0. With no ads the range is
                    // 0..1000.
                    if (LowerValue == UpperValue)
                    {
                        LowerValue = 0;
                    }
                }
                else
                {
                    UpperValue = 1000;
                    LowerValue = 0;
                }
                // Opening the filter restores the last applied toggle, city and category.
                // Assigning the category rebuilds its field views through the setter.
                ToggledToMyAd = TempToggledToMyAd;
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    if (TempClassifiedCity != null)
                    {
                        // Assigning the temps runs the setters, which write the ids back into
                        // SelectedEntity.
                        SelectedClassifiedCity = TempClassifiedCity;
                    }

                    if (TempClassifiedCategory != null)
                    {
                        SelectedClassifiedCategory = TempClassifiedCategory;
                    }
                    // This flag tells a later GetClassifiedsList or ExecuteCmdCancelPopUp that the
                    // filter popup is open.
                    IsMovedToFilter = true;
                    var objects = new object[]
                    {
                    "Classifieds Filter",
                    this
                    };
                    Messenger.Default.Send(objects, Constant.NavigationWithObject);
                    // The bounds are stored after navigation is sent, but only when the busy guard
                    // let this call through.
                    SelectedEntity.UpperValue = UpperValue;
                    SelectedEntity.LowerValue = LowerValue;
                }
                // The busy flag stays set for one second after each tap, so repeated taps within
                // that time do nothing.
                await Task.Delay(1000);
                IsBusyIndicatorLoading = false;
            }
            catch (Exception e)
            {
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ExecuteCmdFilter()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        public void ExecuteCmdClearFilter()
        {
            try
            {
                // Null selections go through the setters. This leaves the ids already in
                // SelectedEntity unchanged, but the list request reads the selections, which are
                // now null.
                SelectedClassifiedCategory = null;
                SelectedClassifiedCity = null;
                // With the temps cleared, a later filter cancel clears the selections instead of
                // restoring them.
                TempClassifiedCity = null;
                TempClassifiedCategory = null;
                ToggledToMyAd = false;
                // Both bounds are written as 0 into SelectedEntity. The request below therefore
                // carries 0 and 0, and its reply sets new bounds.
                LowerValue = 0;
                upperValue = 0;
                SelectedEntity.LowerValue = LowerValue;
                SelectedEntity.UpperValue = UpperValue;
                // With the selections null and the toggle off, the list is requested with
                // category, subcategory and city ids of 0 and IsMyAd 0.
                GetClassifiedsList();
            }
            catch (Exception e)
            {
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ExecuteCmdFilter()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        public async void ExecuteCmdSortBy()
        {
            try
            {
                // The popup page key is "Classifieds SortBy". The page's OK and Cancel buttons use
                // CmdSortByOk and CmdSortByCancel or CmdCancelPopUp.
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    var objects = new object[]
                    {
                    "Classifieds SortBy",
                    this
                    };
                    Messenger.Default.Send(objects, Constant.NavigationWithObject);
                }
                await Task.Delay(1000);
                IsBusyIndicatorLoading = false;
            }
            catch (Exception e)
            {
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ExecuteCmdSortBy()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        public void ExecuteCmdShowAllPhotos()
        {
            // This opens the page that lists every photo of SelectedEntity. There is no busy
            // guard, so double taps are not filtered.
            var objects = new object[]
            {
                "Classifieds ShowAll Photos",
                 this
            };
            Messenger.Default.Send(objects, Constant.NavigationWithObject);
        }

        public void ExecuteCmdSortByCancel()
        {
            // This only closes the popup and does not restore SelectedSorting, unlike
            // ExecuteCmdCancelPopUp. The pop is not awaited.
            Application.Current.MainPage.Navigation.PopPopupAsync(true);
        }

        public void ExecuteCmdCarouselImage()
        {
            DependencyService.Get<FileHelpers>().GetDeviceType();

            string indexImage;
            var counter = 0;
            try
            {
                // An ad with no image list, or an empty one, opens no browser.
                if (SelectedEntity.Img != null && SelectedEntity.Img.Count != 0)
                {
                    try
                    {
                        var photos = new List<Photo>();
                        foreach (var image in SelectedEntity.Img)
                        {
                            // The title is a one-based position over the total, so the first of
                            // three images reads "1 / 3".
                            indexImage = counter + 1 + " / " + SelectedEntity.Img.Count;
                            counter++;
                            if (Device.RuntimePlatform != Device.Android)
                            {
                                string strUrl = "";
                                if (image.StartsWith("https"))
                                {
                                    strUrl = image;
                                }
                                else if (image.Contains("http"))
                                {
                                    strUrl = image.Replace("http", "https");
                                }
                                photos.Add(new Photo { Title = indexImage, URL = strUrl });
                            }
                            else
                            {
                                // On Android each URL is passed through unchanged.
                                photos.Add(new Photo { Title = indexImage, URL = image });
                            }
                        }

                        var photoBrowser = new PhotoBrowser
                        {
                            Photos = photos,
                            ActionButtonPressed = index => Device.BeginInvokeOnMainThread(async () =>
                            {
                                if (await Application.Current.MainPage.DisplayAlert(LabelResources.Label.Share,LabelResources.Label.DoYouWantToShare, LabelResources.Label.Yes, LabelResources.Label.No))
                                {
                                    try
                                    {
                                        WebClient client = new WebClient();
                                        // The share path downloads by the index the browser
                                        // reports, so that index must line up with
                                        // SelectedEntity.Img. It does because photos are added in
                                        // the same order as Img.
                                        var blob = client.DownloadData(SelectedEntity.Img[index]);
                                        // The ImageSource returned here is discarded, and the same
                                        // bytes are then passed to the platform share service.
                                        ConvertByteArrayToImage(blob);
                                        DependencyService.Get<IShare>().ShareImage(blob, SelectedEntity.ProductName);
                                    }
                                    catch (Exception ex)
                                    {
                                        // When the download or share fails, the browser is closed
                                        // and an image-not-available note is shown along with the
                                        // error.
                                        PhotoBrowser.Close();
                                        ZendabexMessage.ShowInformation(LabelResources.Label.ImageNotAvailable, "");
                                        ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdCarouselImage()");
                                        ZendabexMessage.ShowException(ex, "");
                                    }
                                }
                            })
                        };
                        photoBrowser.Show();
                    }
                    catch (Exception e)
                    {
                        ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ExecuteCmdCarouselImage()");
                        ZendabexMessage.ShowException(e, "");
                    }
                }
            }
            catch (Exception e)
            {
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ExecuteCmdCarouselImage()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        public void ExecuteCmdSortByOk()
        {
            // The pop is not awaited, so the sort below runs while the popup closes.
            Application.Current.MainPage.Navigation.PopPopupAsync(true);
            // The chosen sort is kept in Constant.SortByLastSelected so that cancelling the sort
            // popup restores it.
            Constant.SortByLastSelected = SelectedEntity.SortedValue;
            // Setting SelectedSorting writes the same value back into SortedValue through
            // SortByOption.
            SelectedSorting = Constant.SortByLastSelected;
            // SortedValue 0..3 maps to newest first, oldest first, price high to low and price low
            // to high, matching the order of the SortBy list. Any other value leaves the order
            // unchanged.
            switch (SelectedEntity.SortedValue)
            {
                case 0:
                    PrimaryEntityCollection = new ObservableCollection<Classifieds>(PrimaryEntityCollection.OrderByDescending(x => x.TransactionDate));
                    break;

                case 1:
                    PrimaryEntityCollection = new ObservableCollection<Classifieds>(PrimaryEntityCollection.OrderBy(x => x.TransactionDate));
                    break;

                case 2:
                    // Cases 2 and 3 sort by Price, while the list loader orders by ProductPrice.
                    PrimaryEntityCollection = new ObservableCollection<Classifieds>(PrimaryEntityCollection.OrderByDescending(x => x.Price));
                    break;

                case 3:
                    PrimaryEntityCollection = new ObservableCollection<Classifieds>(PrimaryEntityCollection.OrderBy(x => x.Price));
                    break;
            }
        }

        public void ExecuteCmdCameraImagePopUp(object postAdImages)
        {
            // The parameter must be a byte array or null. Any other type throws an
            // InvalidCastException here, and nothing catches it.
            PopUpImages = (byte[])postAdImages;
            object[] objects = new object[]
                {
                    "image pop up",
                    this
                };
            Messenger.Default.Send(objects, Constant.NavigationWithObject);
        }

        /// <summary>
        /// The image to delete is matched by its byte array reference through Equals.
        /// </summary>
        public async void ExecuteCmdDeleteImage(object postAdImages)
        {
            var resultDelete = await UserDialogs.Instance.ConfirmAsync(MessageResources.Message.AreYouSureDelete, MessageResources.Message.Confirm,
                MessageResources.Message.Yes, MessageResources.Message.No);
            if (resultDelete)
            {
                // When no item matches, itemToRemove is null and Remove leaves the list unchanged.
                var itemToRemove = LstCameraGalleryImages.FirstOrDefault(p => p.PostAdImages.Equals(postAdImages));
                LstCameraGalleryImages.Remove(itemToRemove);
                // The collection is rebuilt so that bindings watching the property see the change.
                LstCameraGalleryImages = new ObservableCollection<CameraGalleryImages>(LstCameraGalleryImages);
            }
        }

        /// <summary>
        /// Only the exact text "MyAds" selects my ads; any other parameter selects all ads.
        /// </summary>
        public void ExecuteCmdAllAdsOrMyAds(object obj)
        {
            // The parameter must not be null, because ToString is called on it with no guard.
            if (obj.ToString() == "MyAds")
            {
                ToggledToMyAd = true;
            }
            else
            {
                ToggledToMyAd = false;
            }
        }

        public void ExecuteCmdShareImage()
        {
            try
            {
                // ImagePosition must be a valid index into Img, otherwise the exception is caught
                // and shown.
                if (SelectedEntity.Img[ImagePosition] != null)
                {
                    WebClient client = new WebClient();
                    // The image is downloaded from the URL at ImagePosition, and the bytes are
                    // handed to the platform share service with the product name.
                    var blob = client.DownloadData(SelectedEntity.Img[ImagePosition]);
                    ConvertByteArrayToImage(blob);
                    DependencyService.Get<IShare>().ShareImage(blob, SelectedEntity.ProductName);
                }
            }
            catch (Exception e)
            {
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ExecuteCmdShareImage()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        /// <summary>
        /// The MemoryStream stays open because the ImageSource factory reads it later.
        /// </summary>
        public ImageSource ConvertByteArrayToImage(byte[] value)
        {
            // A null array gives a null ImageSource instead of an empty stream.
            if (value == null)
            {
                return null;
            }
            byte[] blob = value;
            // The image is rebuilt from the downloaded bytes before sharing; the ImageSource
            // itself is not used by the callers shown.
            Stream stream = new MemoryStream(blob);
            return ImageSource.FromStream(() => stream);
        }

        /// <summary>
        /// Cancelling the filter restores the last applied city, category and toggle from the temps
        /// (a null temp clears the selection); any other popup (sort, a photo preview) leaves them.
        /// The sort choice goes back to the last applied one.
        /// </summary>
        public void ExecuteCmdCancelPopUp()
        {
            // Only when the filter popup was opened from ExecuteCmdFilter are the selections
            // rolled back to the last applied ones.
            if (IsMovedToFilter)
            {
                if (TempClassifiedCity != null)
                {
                    SelectedClassifiedCity = TempClassifiedCity;
                }
                else
                {
                    SelectedClassifiedCity = null;
                }

                if (TempClassifiedCategory != null)
                {
                    SelectedClassifiedCategory = TempClassifiedCategory;
                }
                else
                {
                    SelectedClassifiedCategory = null;
                }
                ToggledToMyAd = TempToggledToMyAd;
            }
            IsMovedToFilter = false;
            // Before any sort is confirmed, SortByLastSelected is -1. SelectedSorting then becomes
            // -1, a value no case in ExecuteCmdSortByOk handles.
            SelectedSorting = Constant.SortByLastSelected;
            // The pop is not awaited, so this method returns while the popup is still closing.
            Application.Current.MainPage.Navigation.PopPopupAsync(true);
        }

        public void SortByOption(int val)
        {
            // This is the only place SortedValue is written in this class, and every path to it
            // goes through the SelectedSorting setter.
            SelectedEntity.SortedValue = val;
        }

        /// <summary>
        /// Serializes with BinaryFormatter and returns null for a null object.
        /// </summary>
        public byte[] ObjectToByteArray(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            // The object's type must be marked serializable for BinaryFormatter, otherwise
            // Serialize throws and nothing here catches it.
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, obj);
            return ms.ToArray();
        }


        public async void ExecuteCmdCamera()
        {
            try
            {
                // A tap while busy does nothing and shows no message.
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    if (LstCameraGalleryImages == null)
                    {
                        LstCameraGalleryImages = new ObservableCollection<CameraGalleryImages>();
                    }
                    // At most three images are allowed; a fourth attempt shows ThreeImagesAllowed.
                    if (LstCameraGalleryImages != null && LstCameraGalleryImages.Count < 3)
                    {
                        // The flag stays set while the camera or gallery UI is open and is cleared
                        // when it returns.
                        Constant.IsCameraGalleryImageClicked = true;

                        try
                        {
                            // The media plugin is initialised before the camera checks are read.
                            await CrossMedia.Current.Initialize();

                            // A device without a usable camera gets the camera-not-available
                            // message, and the busy flag is released.
                            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                            {
                                ZendabexMessage.ShowInformation(ErrorMessage.CameraNotAvailable, "");
                                IsBusyIndicatorLoading = false;
                                return;
                            }

                            // Photos are taken at small size and quality 60, saved under a fixed
                            // directory with a year-month-day_hour-minute-second file name.
                            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                            {
                                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                                CompressionQuality = 60,
                                Directory = "JalleLioPostAdImages",
                                Name = DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg"

                            });
                            // The loading dialog appears only after the camera UI returns, while
                            // the file is read.
                            UserDialogs.Instance.ShowLoading();
                            Constant.IsCameraGalleryImageClicked = false;
                            // A null file means the user cancelled; the busy flag is released and
                            // nothing is added.
                            if (file == null)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Task.Delay(1000);
                                IsBusyIndicatorLoading = false;
                                return;
                            }
                            // ReadFully returns null when reading fails, and the image is then
                            // added with null bytes.
                            byte[] input = ReadFully(file.GetStream());

                            if (LstCameraGalleryImages == null)
                            {
                                LstCameraGalleryImages = new ObservableCollection<CameraGalleryImages>();
                            }
                            LstCameraGalleryImages.Add(new CameraGalleryImages
                            {
                                PostAdImages = input
                            });
                            // The collection is reassigned so that the property change
                            // notification fires for bindings that only watch the property.
                            LstCameraGalleryImages = new ObservableCollection<CameraGalleryImages>(LstCameraGalleryImages);
                            IsFlowListVisible = true;
                            UserDialogs.Instance.HideLoading();
                            // Holding the busy flag for a second after adding stops a quick second
                            // tap from opening the camera again.
                            await Task.Delay(1000);
                            IsBusyIndicatorLoading = false;
                        }
                        catch (Exception e)
                        {
                            IsBusyIndicatorLoading = false;
                            UserDialogs.Instance.HideLoading();
                            ZendabexMessage.ShowException(e, "");
                        }
                    }
                    else
                    {
                        IsBusyIndicatorLoading = false;
                        ZendabexMessage.ShowInformation(ErrorMessage.ThreeImagesAllowed, "");
                    }
                }
            }
            catch (Exception e)
            {
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ExecuteCmdCamera()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        public async void ExecuteCmdGallery()
        {
            try
            {
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    if (LstCameraGalleryImages == null)
                    {
                        LstCameraGalleryImages = new ObservableCollection<CameraGalleryImages>();
                    }
                    // The three-image limit is shared with the camera, because both add to the
                    // same collection.
                    if (LstCameraGalleryImages != null && LstCameraGalleryImages.Count < 3)
                    {
                        Constant.IsCameraGalleryImageClicked = true;
                        try
                        {
                            // When picking is unsupported this releases the busy flag and
                            // returns.
                            if (!CrossMedia.Current.IsPickPhotoSupported)
                            {
                                IsBusyIndicatorLoading = false;
                                return;
                            }

                            MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                            {
                                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                                CompressionQuality = 60
                            });

                            UserDialogs.Instance.ShowLoading();
                            Constant.IsCameraGalleryImageClicked = false;
                            // A cancelled pick releases the busy flag at once, without the
                            // one-second hold the camera path uses.
                            if (file == null)
                            {
                                UserDialogs.Instance.HideLoading();
                                IsBusyIndicatorLoading = false;
                                return;
                            }
                            // The picked file's stream is copied fully into memory before it is
                            // stored with the ad.
                            byte[] input = ReadFully(file.GetStream());
                            if (LstCameraGalleryImages == null)
                            {
                                LstCameraGalleryImages = new ObservableCollection<CameraGalleryImages>();
                            }
                            LstCameraGalleryImages.Add(new CameraGalleryImages
                            {
                                PostAdImages = input
                            });
                            LstCameraGalleryImages = new ObservableCollection<CameraGalleryImages>(LstCameraGalleryImages);
                            IsFlowListVisible = true;
                            // The loading dialog stays up through this one-second delay and is
                            // hidden after the flag is cleared.
                            await Task.Delay(1000);
                            IsBusyIndicatorLoading = false;
                            UserDialogs.Instance.HideLoading();
                        }
                        catch (Exception e)
                        {
                            UserDialogs.Instance.HideLoading();
                            ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ExecuteCmdGallery()");
                            ZendabexMessage.ShowException(e, "");
                            await Task.Delay(1000);
                            IsBusyIndicatorLoading = false;
                        }
                    }
                    else
                    {
                        // When three images are already chosen, a message is shown and the flag is
                        // held for a second.
                        ZendabexMessage.ShowInformation(ErrorMessage.ThreeImagesAllowed, "");
                        await Task.Delay(1000);
                        IsBusyIndicatorLoading = false;
                    }
                }
            }
            catch (Exception e)
            {
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ExecuteCmdGallery()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        /// <summary>
        /// Copies the stream in 16 KB chunks until Read returns 0. On error it shows the exception
        /// and returns null.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            // The buffer holds 16384 bytes. A 40000-byte stream is read as 16384, 16384 and 7232
            // bytes, and then Read returns 0.
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                try
                {
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        ms.Write(buffer, 0, read);
                    }
                    // ToArray runs before the finally block disposes the stream, so the array is
                    // complete when it is returned.
                    return ms.ToArray();
                }
                catch (Exception e)
                {
                    ZendabexMessage.ShowException(e, "");
                    return null;
                }
                finally
                {
                    ms.Dispose();
                }
            }
        }

        /// <summary>
        /// The finally hides the loading dialog right away, because PostAd is async void and
        /// returns at its first await.
        /// </summary>
        public void ExecuteCmdPostAd()
        {
            try
            {
                // False means no category-field error is passed in, so only the entity's own
                // validation and the image check decide.
                PostAd(false);
            }
            catch (Exception e)
            {
                ZendabexMessage.ShowException(e, "");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        public async void PostAd(bool isErrorInCategoryFields)
        {
            try
            {
                // Posting needs valid entity properties, no reported category-field error and at
                // least one image; otherwise a message is shown and nothing is sent.
                if (SelectedEntity.ValidateProperties() && !isErrorInCategoryFields)
                {
                    // A post needs at least one picked image. With none, the choose-image message
                    // is shown.
                    if (LstCameraGalleryImages != null && LstCameraGalleryImages.Count != 0)
                    {
                        foreach (var item in LstCameraGalleryImages)
                        {
                            // Each picked image is Base64-encoded into Img before the request is
                            // built.
                            item.Img = Convert.ToBase64String(item.PostAdImages);
                        }

                        //------Stroing Classified fields in list of string-------------------
                        var lstFieldName = new List<string>();
                        // Field names are numbered from one, so three fields are sent as Field1,
                        // Field2 and Field3, paired by position with FieldValues.
                        for (int i = 1; i <= LstFields.Count; i++)
                        {
                            lstFieldName.Add("Field" + i);
                        }
                        // The images are sent as Base64 strings in the order they were picked.
                        var lstImg = LstCameraGalleryImages.Select(i => i.Img).ToList();
                        UserDialogs.Instance.ShowLoading();
                        // The first category field doubles as the product description.
                        SelectedEntity.ProductDescription = LstFields[0];
                        // AdType example: index 0 sends 0, index 1 sends 1, and index 2 or the
                        // unset -1 sends 2. Category, subcategory and city must all be selected,
                        // otherwise reading their ids throws and the catch shows the error.
                        var trans = new
                        {
                            AdType = SelectedAdTypeIndex == 0 ? 0 : SelectedAdTypeIndex == 1 ? 1 : 2,
                            CategoryId = SelectedClassifiedCategory.CategoryId,
                            SubCategoryId = SelectedClassifiedSubCategory.SubCategoryId,
                            CityId = SelectedClassifiedCity.CityId,
                            FieldNames = lstFieldName,
                            FieldValues = LstFields,
                            Images = lstImg,
                            CustomerMobileNo = SelectedEntity.CustomerMobileNo,
                            CustomerName = SelectedEntity.CustomerName,
                            CustomerId = SelectedEntity.CustomerId,
                            CustomerEmailId = SelectedEntity.CustomerEmailId,
                            ServiceType = ServiceType.ClassifiedAds,
                            Amount = 0,
                            Charges = 0
                        };
                        // The trans object is wrapped with Constant.Credentials as Parameter, the
                        // same shape every request in this class uses.
                        var credentialsParameter = new { Credentials = Constant.Credentials, Parameter = trans };
                        // The ad is sent to the "/Pay" path under ServiceEndPoint, and the reply
                        // is read as a History.
                        var postAd = await GenericService<History>.Post(ServiceEndPoint + "/Pay", credentialsParameter);
                        // The status is lower-cased before it is compared with
                        // Constant.SuccessStatus.
                        if (postAd != null && postAd.Result != null && postAd.Result.TransactionStatus.ToLower().Equals(Constant.SuccessStatus))
                        {
                            // The status text from the server is shown as the confirmation
                            // message.
                            ZendabexMessage.ShowInformation(postAd.Result.TransactionStatus, "");
                            // The picked images are cleared only after a successful post, so a
                            // failed one can be sent again with the same photos.
                            LstCameraGalleryImages.Clear();
                            // The "Payment Status" page receives the server's History result
                            // instead of this view model.
                            var objects = new object[]
                             {
                            "Payment Status",
                            postAd.Result
                             };
                            Messenger.Default.Send(objects, Constant.NavigationWithObject);
                            // After a successful post the selections and temps are cleared, so the
                            // list and filter start unfiltered.
                            SelectedClassifiedCity = null;
                            SelectedClassifiedCategory = null;
                            // The subcategory is cleared through its field, so no change
                            // notification is raised for it.
                            selectedClassifiedSubCategory = null;
                            TempClassifiedCity = null;
                            TempClassifiedCategory = null;
                        }
                        else if (postAd != null && postAd.Result != null)
                        {
                            // A null Result has had its message shown by the service already.
                            ZendabexMessage.ShowInformation(postAd.Result.TransactionStatus, "");
                        }
                        // The loading dialog is hidden after both success and failure replies. The
                        // earlier exits never showed it.
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        ZendabexMessage.ShowInformation(ErrorMessage.ChooseImageOrTakePhoto, "");
                    }
                }
                else
                {
                    // This message covers both failed entity validation and a category-field error
                    // passed in by the caller.
                    ZendabexMessage.ShowInformation(ErrorMessage.FillAllFields, "");
                }
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - PostAd()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        /// <summary>
        /// Dials through a tel: URI only when a mobile number is present.
        /// </summary>
        public void ExecuteCmdCall()
        {
            try
            {
                if (SelectedEntity != null && !string.IsNullOrEmpty(SelectedEntity.CustomerMobileNo))
                {
                    // The platform opens the dialer with the ad's mobile number in the tel: URI.
                    Device.OpenUri(new Uri("tel:" + SelectedEntity.CustomerMobileNo));
                }
            }
            catch (Exception e)
            {
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ExecuteCmdCall()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        /// <summary>
        /// "Increase" adds one. Any other parameter subtracts one, but never below zero, so "1"
        /// becomes "0" and "0" stays "0".
        /// </summary>
        public void ExecuteIncreaseDecreaseQuantity(object obj)
        {
            long quantity;
            if (obj.ToString().Equals("Increase"))
            {
                // Quantity is kept as text. Convert.ToInt64 reads a null string as 0, so
                // "Increase" on a null quantity gives "1".
                quantity = Convert.ToInt64(SelectedEntity.Quantity);
                quantity = quantity + 1;
                SelectedEntity.Quantity = quantity.ToString();
            }
            else
            {
                quantity = Convert.ToInt64(SelectedEntity.Quantity);
                if (quantity >= 1)
                {
                    quantity = quantity - 1;
                    SelectedEntity.Quantity = quantity.ToString();
                }
            }
        }

        public async void GetCategoryList()
        {
            try
            {
                // The category request sends only the credentials, with no parameter.
                var credentialsParameter = new { Credentials = Constant.Credentials };
                UserDialogs.Instance.ShowLoading();
                var getCategoryList = await GenericService<ClassifiedCategory>.GetEntityList(ServiceEndPoint + "/GetCategory", credentialsParameter);
                // A failed request leaves LstCategories as it was, which is null on first load.
                if (getCategoryList != null && getCategoryList.Result != null)
                {
                    LstCategories = new ObservableCollection<ClassifiedCategory>(getCategoryList.Result);
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - GetCategoryList()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        /// <summary>
        /// Subcategories are filtered from the cached full list by comparing CategoryId as text.
        /// The filtered list and a SubCategory message are then sent to the post-ad page.
        /// </summary>
        public void GetSubCategories()
        {
            try
            {
                // Nothing is filtered or sent until GetSubCategoryList has filled tempSubCategory
                // and SelectedEntity exists.
                if (tempSubCategory != null && tempSubCategory.Count > 0 && SelectedEntity != null)
                {
                    // For example, a SelectedEntity.CategoryId of "4" keeps only the subcategories
                    // whose CategoryId prints as "4".
                    var v = new ObservableCollection<ClassifiedSubCategory>(tempSubCategory.Where(i => i.CategoryId.ToString() == SelectedEntity.CategoryId).ToList());
                    LstSubCategories = v;
                    var lstSubCategory = LstSubCategories;
                    // Two messages go to the post-ad page under the PostAd label token: first the
                    // filtered list, then the SubCategory label.
                    Messenger.Default.Send(lstSubCategory, LabelResources.Label.PostAd);
                    Messenger.Default.Send(LabelResources.Label.SubCategory, LabelResources.Label.PostAd);
                }
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - GetSubCategories()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        public async void GetSubCategoryList()
        {
            try
            {
                    // Id 0 requests every subcategory; filtering by category happens locally in
                    // GetSubCategories.
                    int id = 0;
                    var guidParameter = new { Id = id };
                    var credentialsParameter = new { Credentials = Constant.Credentials, Parameter = guidParameter };
                    UserDialogs.Instance.ShowLoading();
                    var getSubCategoryList = await GenericService<ClassifiedSubCategory>.GetEntityList(ServiceEndPoint + "/GetSubCategory", credentialsParameter);
                    if (getSubCategoryList != null && getSubCategoryList.Result != null)
                    {
                        // Both lists hold every subcategory until GetSubCategories narrows
                        // LstSubCategories.
                        tempSubCategory = new ObservableCollection<ClassifiedSubCategory>(getSubCategoryList.Result);
                        LstSubCategories = new ObservableCollection<ClassifiedSubCategory>(tempSubCategory);
                    }
                    UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - GetSubCategoryList()");
                ZendabexMessage.ShowException(e, "");
            }
        }


        public async void GetCityList()
        {
            try
            {
                var credentialsParameter = new { Credentials = Constant.Credentials };
                UserDialogs.Instance.ShowLoading();
                // The city request sends only the credentials. A failed request leaves LstCity
                // unchanged.
                var getCityList = await GenericService<ClassifiedCity>.GetEntityList(ServiceEndPoint + "/GetCity", credentialsParameter);
                if (getCityList != null && getCityList.Result != null)
                {
                    LstCity = new ObservableCollection<ClassifiedCity>(getCityList.Result);
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - GetCityList()");
                ZendabexMessage.ShowException(e, "");
            }
        }


        /// <summary>
        /// When a name is found, the name entry is locked and focus is sent to the email field.
        /// Otherwise the name entry is enabled and focused, and any service message is shown.
        /// </summary>
        public async void GetCustomerName()
        {
            try
            {
                // The lookup is keyed by the mobile number already typed into SelectedEntity.
                var mobileNoParameter = new { MobileNo = SelectedEntity.CustomerMobileNo };
                var credentialsParameter = new { Credentials = Constant.Credentials, Parameter = mobileNoParameter };
                UserDialogs.Instance.ShowLoading();
                // This request goes to "app_server/GetCustomer", not to a path under
                // ServiceEndPoint.
                var getStatus = await GenericService<Customer>.Post("app_server/GetCustomer", credentialsParameter);
                if (getStatus != null && getStatus.Result != null)
                {
                    // The name and id from the reply are copied into the entity before the name is
                    // checked for blankness.
                    SelectedEntity.CustomerName = getStatus.Result.CustomerName;
                    SelectedEntity.CustomerId = getStatus.Result.CustomerId;
                    if (!string.IsNullOrEmpty(getStatus.Result.CustomerName))
                    {
                        if (SelectedEntity.IsEnabledCustomerNameEntry)
                        {
                            SelectedEntity.IsEnabledCustomerNameEntry = false;
                        }

                        // Sending the CustomerEmail label to the post-ad page tells it to move
                        // focus to the email field.
                        Messenger.Default.Send(LabelResources.Label.CustomerEmail, LabelResources.Label.PostAd);
                    }
                    else
                    {
                        // A blank name from the service is stored as empty, and the entry keeps
                        // its current enabled state.
                        SelectedEntity.CustomerName = string.Empty;
                    }
                }
                else
                {
                    // Sending the Customer_Name label tells the post-ad page to focus the name
                    // entry.
                    Messenger.Default.Send(LabelResources.Label.Customer_Name, LabelResources.Label.PostAd);
                    if (getStatus != null && !string.IsNullOrEmpty(getStatus.Message))
                    {
                        ZendabexMessage.ShowInformation(getStatus.Message, "");
                    }
                    SelectedEntity.IsEnabledCustomerNameEntry = true;
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - GetCustomerName()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        public async void GetClassifiedsList()
        {
            try
            {
                // The last non-null city and category are remembered in the static temps. Filter
                // cancel and reopen restore the selections from these.
                if (SelectedClassifiedCity != null)
                {
                    TempClassifiedCity = SelectedClassifiedCity;
                }
                if (SelectedClassifiedCategory != null)
                {
                    TempClassifiedCategory = SelectedClassifiedCategory;
                }
                // Switching between all ads and my ads clears the price bounds, so the range from
                // the previous set is not sent as a filter for the new one.
                if (TempToggledToMyAd != ToggledToMyAd)
                {
                    SelectedEntity.LowerValue = SelectedEntity.UpperValue = 0;
                }
                // The toggle state is recorded only when a list is requested, which lets the
                // filter cancel path roll back an unapplied toggle.
                TempToggledToMyAd = ToggledToMyAd;
                // A missing category, subcategory or city is sent as 0, and IsMyAd is sent as 1 or
                // 0.
                var trans = new
                {
                    SelectedClassifiedCategory = SelectedClassifiedCategory != null ? SelectedClassifiedCategory.CategoryId : 0,
                    SelectedClassifiedSubCategory = SelectedClassifiedSubCategory != null ? SelectedClassifiedSubCategory.SubCategoryId : 0,
                    SelectedClassifiedCity = SelectedClassifiedCity != null ? SelectedClassifiedCity.CityId : 0,
                    LowerValue = SelectedEntity.LowerValue,
                    UpperValue = SelectedEntity.UpperValue,
                    IsMyAd = ToggledToMyAd ? 1 : 0
                };

                var credentialsParameter = new { Credentials = Constant.Credentials, Parameter = trans };
                // The loading dialog stays up until the reply has been handled, or until the catch
                // block hides it.
                UserDialogs.Instance.ShowLoading();

                // Ads are requested from the "/GetAd" path under ServiceEndPoint.
                var getClassifieds = await GenericService<Classifieds>.
                                     GetEntityList(ServiceEndPoint + "/GetAd", credentialsParameter);
                // The list is emptied before the result is checked, so a failed request leaves an
                // empty list with the no-records view shown.
                PrimaryEntityCollection.Clear();
                if (getClassifieds != null && getClassifieds.Result != null)
                {
                    // The result replaces the collection instead of being added to it, so bindings
                    // get the new list through the property change.
                    PrimaryEntityCollection = new ObservableCollection<Classifieds>(getClassifieds.Result);
                    IsRecordFound = true;
                    // An empty but successful result sets IsRecordFound to true and also shows the
                    // no-records view.
                    IsNoRecordsVisible = !(PrimaryEntityCollection != null && PrimaryEntityCollection.Count > 0);
                }
                else
                {
                    IsNoRecordsVisible = true;
                    IsRecordFound = false;
                }
                // The filter popup is closed here only when the request started from the filter
                // screen and is still open (Apply closes it itself); the flag is then reset for the next call.
                if (IsMovedToFilter && Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // This pop is awaited, so the bounds below are computed after the popup has
                    // closed.
                    await Application.Current.MainPage.Navigation.PopPopupAsync(true);
                }
                IsMovedToFilter = false;
                if (PrimaryEntityCollection != null && PrimaryEntityCollection.Count > 0)
                {
                    // Ordering by ProductPrice also sets the list order the user sees until a sort
                    // is confirmed.
                    PrimaryEntityCollection = new ObservableCollection<Classifieds>(PrimaryEntityCollection.OrderBy(x => x.ProductPrice));
                    UpperValue = PrimaryEntityCollection.Max(i => i.Price);
                    LowerValue = PrimaryEntityCollection.Min(i => i.Price);
                    // A max price of 0 widens the slider to 1000. When every price is equal, the
                    // lower bound drops to 0. For example, all ads at 2500 give a range of
                    // 0..2500, and all ads at 0 give 0..1000.
                    if (UpperValue == 0)
                    {
                        UpperValue = 1000;
                    }
                    if (LowerValue == UpperValue)
                    {
                        LowerValue = 0;
                    }
                    // The slider step is a tenth of the top price, so an upper value of 5000 gives
                    // a step of 500.
                    stepValue = UpperValue / 10;
                    // The computed bounds are copied into SelectedEntity because the next request
                    // reads them from there.
                    SelectedEntity.UpperValue = UpperValue;
                    // These stored bounds are sent with the next request, so the slider range from
                    // this reply becomes the filter for the next one.
                    SelectedEntity.LowerValue = LowerValue;
                }
                // The loading dialog closes only after the list, the no-records flags and the
                // slider bounds have been updated.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - GetClassifiedsList()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        #endregion
    }
}
