/*
 * Backs a support-ticket screen. The constructor finds the service endpoint in the menu service
 * list, loads ticket types and issue classifications from it, and wires commands to attach a photo
 * from the gallery or camera, remove it, and submit. The selected type and classification are
 * copied into the bound SolrivikSupportTicket by their property setters, and the photo is held as
 * a byte array. Gallery, camera and submit share IsBusyIndicatorLoading, so a second tap is
 * ignored while one of them is running. A successful submit posts to the endpoint's /Pay action,
 * resets the form and sends the result through the MvvmLight messenger.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Domain.Enum;
using jalleLio.Helpers;
using jalleLio.Resources;
using jalleLio.Resources.ErrorMessageResources;
using jalleLio.Resources.MessageResources;
using jalleLio.Service;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Zendabex.Entity;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using Zendabex.Mvvm.ViewModels;


namespace GARVANEX.ViewModel
{
    /// <summary>
    /// The ticket being edited lives in the base class's SelectedEntity, which the selection
    /// setters and submit read and replace.
    /// </summary>
    public class SolrivikSupportTicketViewModel : BaseViewModel<SolrivikSupportTicket>
    {
        #region Variables

        /// <summary>
        /// Holds the runtime type name, used only to label log entries.
        /// </summary>
        string StrClassName = string.Empty;
        /// <summary>
        /// Key used to find this screen's entry in Constant.MenuServiceList.
        /// </summary>
        static readonly string ServiceName = Constant.SupportTicketServiceName;
        /// <summary>
        /// Stays empty when no matching service entry exists, so requests then go to bare paths
        /// such as "/GetType".
        /// </summary>
        string ServiceEndPoint = string.Empty;
        private ObservableCollection<SolrivikSupportTicketType> lstSolrivikSupportTicketType = new ObservableCollection<SolrivikSupportTicketType>();
        private ObservableCollection<SolrivikSupportClassification> lstSolrivikSupportClassification = new ObservableCollection<SolrivikSupportClassification>();
        private SolrivikSupportTicketType selectedSolrivikSupportTicketType;
        private SolrivikSupportClassification selectedSolrivikSupportClassification;
        private string strTicketTypeTitle;
        private string strSupportClassificationTitle;
        private string strMobileNumberError;
        /// <summary>
        /// Null whenever no photo is attached, which submit turns into an empty Image string.
        /// </summary>
        private byte[] byteArrAttachedImage;
        private bool isAttachedImageVisibleVisible;

        #endregion

        #region Constructor

        public SolrivikSupportTicketViewModel()
        {
            StrClassName = GetType().Name;

            // The "as" cast gives null if the list is not an ObservableCollection<ServiceList>,
            // leaving ServiceEndPoint empty.
            var getServiceList = Constant.MenuServiceList as ObservableCollection<ServiceList>;
            if (getServiceList != null)
            {
                // The Any check keeps FirstOrDefault from returning null, and with duplicate names
                // the first entry's EndPoint wins.
                if (getServiceList.Any(i => i.ServiceName == ServiceName))
                {
                    ServiceEndPoint = getServiceList.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                }
            }

            // These same resource labels are restored after a successful submit.
            StrTicketTypeTitle = jalleLio.Resources.LabelResources.Label.TicketType;
            StrSupportClassificationTitle = jalleLio.Resources.LabelResources.Label.IssueClassification;
            // The entity must exist before any selection setter runs, because those setters write
            // into it.
            SelectedEntity = new SolrivikSupportTicket();
            // Both loaders are async void, so the constructor does not wait for them; their lists
            // fill in whenever the responses arrive.
            GetTicketType();
            GetSupportClassification();
            CmdGallery = new Command(ExecuteCmdGallery);
            CmdCamera = new Command(ExecuteCmdCamera);
            CmdSubmit = new Command(ExecuteCmdSubmit);
            CmdDeleteImage = new Command(ExecuteCmdDeleteImage);
        }

        #endregion

        #region Method

        /// <summary>
        /// Replaces the whole collection so the setter raises a change notification; a null
        /// response or null Result leaves the current list untouched. HideLoading sits after the
        /// catch, so it runs on success and on failure.
        /// </summary>
        public async void GetTicketType()
        {
            UserDialogs.Instance.ShowLoading();
            try
            {
                // Every call to the service carries Constant.Credentials as dralatoKey.
                var getParam = new { dralatoKey = Constant.Credentials };
                var getList = await GenericService<SolrivikSupportTicketType>.GetEntityList(ServiceEndPoint + "/GetType", getParam);
                if (getList != null && getList.Result != null)
                {
                    LstSolrivikSupportTicketType = new ObservableCollection<SolrivikSupportTicketType>(getList.Result);
                }
            }
            catch (Exception exception)
            {
                ZendabexLogger.LogException(exception, "Class - " + StrClassName + ", Methods - GetTicketType()");
                ZendabexMessage.ShowException(exception);
            }
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Same pattern as GetTicketType, except ShowLoading is inside the try.
        /// </summary>
        public async void GetSupportClassification()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var getParam = new { dralatoKey = Constant.Credentials };
                var getList = await GenericService<SolrivikSupportClassification>.GetEntityList(ServiceEndPoint + "/GetClassification", getParam);
                if (getList != null && getList.Result != null)
                {
                    LstSolrivikSupportClassification = new ObservableCollection<SolrivikSupportClassification>(getList.Result);
                }
            }
            catch (Exception exception)
            {
                ZendabexLogger.LogException(exception, "Class - " + StrClassName + ", Methods - GetSupportClassification()");
                ZendabexMessage.ShowException(exception);
            }
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Lets the user pick a photo. When picking is unsupported or the user cancels, it returns
        /// early and clears the busy flag on the way out.
        /// </summary>
        public async void ExecuteCmdGallery()
        {
            try
            {
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;

                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        IsBusyIndicatorLoading = false;
                        return;
                    }

                    // Small size and quality 60 shrink the image before it is Base64-encoded at
                    // submit.
                    var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                    {
                        PhotoSize = PhotoSize.Small,
                        CompressionQuality = 60
                    });

                    if (file == null)
                    {
                        IsBusyIndicatorLoading = false;
                        return;
                    }

                    // Visibility is turned on before the bytes arrive; if ReadFully returns null,
                    // the ByteArrAttachedImage setter turns it off again.
                    IsAttachedImageVisibleVisible = true;
                    ReadFully(file.GetStream());
                    ByteArrAttachedImage = ReadFully(file.GetStream());

                    // The flag is held for one more second after the pick, so a quick repeat tap is
                    // still ignored, and an ignored tap leaves it to the pick or submit in progress.
                    await Task.Delay(1000);
                    IsBusyIndicatorLoading = false;
                }
            }
            catch (Exception exception)
            {
                // An exception skips the normal reset further up, so the flag is cleared here.
                IsBusyIndicatorLoading = false;
                ZendabexLogger.LogException(exception, "Class - " + StrClassName + ", Methods - ExecuteCmdGallery()");
                ZendabexMessage.ShowException(exception);
            }
        }

        /// <summary>
        /// Takes a photo with the camera. The media plugin is initialized before availability is
        /// checked. Unlike the gallery path, an unavailable camera shows a message instead of
        /// returning silently.
        /// </summary>
        public async void ExecuteCmdCamera()
        {
            try
            {
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        ZendabexMessage.ShowInformation(ErrorMessage.CameraNotAvailable);
                        IsBusyIndicatorLoading = false;
                        return;
                    }

                    // The file name is the date and time as digits, with no slashes or colons
                    // that would break the path.
                    var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                    {
                        PhotoSize = PhotoSize.Small,
                        CompressionQuality = 60,
                        Directory = "SolrivikSupportTicketImages",
                        Name = DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg"

                    });

                    if (file == null)
                    {
                        IsBusyIndicatorLoading = false;
                        return;
                    }

                    IsAttachedImageVisibleVisible = true;
                    ReadFully(file.GetStream());
                    ByteArrAttachedImage = ReadFully(file.GetStream());

                    // Same one-second hold on the busy flag as the gallery command.
                    await Task.Delay(1000);
                    IsBusyIndicatorLoading = false;
                }
            }
            catch (Exception exception)
            {
                IsBusyIndicatorLoading = false;
                ZendabexLogger.LogException(exception, "Class - " + StrClassName + ", Methods - ExecuteCmdCamera()");
                ZendabexMessage.ShowException(exception);
            }
        }

        /// <summary>
        /// Validates the form and posts the ticket. The busy flag is set here and cleared only at
        /// the end, whether validation fails, the post fails, or it succeeds.
        /// </summary>
        public async void ExecuteCmdSubmit()
        {
            if (!IsBusyIndicatorLoading)
            {
                IsBusyIndicatorLoading = true;
                try
                {
                    UserDialogs.Instance.ShowLoading();

                    // Only a non-empty number shorter than ten characters sets the error: "12345"
                    // gives MobileRequiresTenDigits, while null, "" and "1234567890" all give an
                    // empty string.
                    StrMobileNumberError = !string.IsNullOrEmpty(SelectedEntity.CustomerMobileNo) && SelectedEntity.CustomerMobileNo.Length > 0 && SelectedEntity.CustomerMobileNo.Length < 10 ? ErrorMessage.MobileRequiresTenDigits : string.Empty;

                    // The post happens only when the entity's own ValidateProperties passes and
                    // the mobile check above left no error; otherwise the loading dialog is just
                    // hidden.
                    if (SelectedEntity.ValidateProperties() && string.IsNullOrEmpty(StrMobileNumberError))
                    {

                        // The image goes as a Base64 string, or an empty string when nothing is
                        // attached. PaymentMethod is always ServiceType.SolrivikFinalize for this
                        // screen.
                        var getData = new { SelectedSolrivikSupportTicketType.TicketId, SelectedSolrivikSupportClassification.ServiceId, SelectedEntity.Description, SelectedEntity.CustomerMobileNo, Image = ByteArrAttachedImage != null ? Convert.ToBase64String(ByteArrAttachedImage) : string.Empty, PaymentMethod = ServiceType.SolrivikFinalize };
                        // The credentials travel alongside the ticket data as a separate member,
                        // the same dralatoKey shape the lookup calls use.
                        var getParam = new { dralatoKey = Constant.Credentials, getData };
                        // The response is read as a History entity. A null response or a null
                        // Result leaves the form as it is.
                        var getResult = await GenericService<History>.Post(ServiceEndPoint + "/Pay", getParam);
                        if (getResult != null && getResult.Result != null)
                        {
                            // Setting the selections to null does not touch the entity, because
                            // the setters copy only non-empty values; the new entity then drops
                            // all earlier input. Setting ByteArrAttachedImage to null also hides
                            // the image.
                            SelectedSolrivikSupportClassification = null;
                            SelectedSolrivikSupportTicketType = null;
                            StrTicketTypeTitle = jalleLio.Resources.LabelResources.Label.TicketType;
                            StrSupportClassificationTitle = jalleLio.Resources.LabelResources.Label.IssueClassification;
                            SelectedEntity = new SolrivikSupportTicket();
                            ByteArrAttachedImage = null;
                            // Sends a title and the History result as an object array under the
                            // Constant.NavigationWithObject token, reaching only recipients
                            // registered for that token.
                            var getMessage = new object[] { "Payment Status", getResult.Result };
                            Messenger.Default.Send(getMessage, Constant.NavigationWithObject);
                        }
                    }

                    // Reached on both the valid and invalid paths; the catch hides the dialog
                    // itself.
                    UserDialogs.Instance.HideLoading();
                }
                catch (Exception exception)
                {
                    UserDialogs.Instance.HideLoading();
                    ZendabexLogger.LogException(exception, "Class - " + StrClassName + ", Methods - ExecuteCmdSubmit()");
                    ZendabexMessage.ShowException(exception);
                }

                // Only the tap that started the submit clears the busy flag, after the short delay.
                await Task.Delay(50);
                IsBusyIndicatorLoading = false;
            }
        }

        /// <summary>
        /// Not guarded by the busy flag. The image is removed only when the user confirms, and the
        /// setter then hides it.
        /// </summary>
        public async void ExecuteCmdDeleteImage()
        {
            var getResult = await UserDialogs.Instance.ConfirmAsync(Message.AreYouSureDelete, Message.Confirm, Message.Yes, Message.No);
            if (getResult)
            {
                ByteArrAttachedImage = null;
            }
        }

        /// <summary>
        /// Copies the stream into memory in 16 KB chunks until Read returns 0; a 40 KB stream is
        /// read as 16, 16 and 8 KB, then 0. On an exception it shows the error and returns null. It
        /// leaves the input stream open.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream memoryStream = new MemoryStream())
            {
                try
                {
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        memoryStream.Write(buffer, 0, read);
                    }
                    return memoryStream.ToArray();
                }
                catch (Exception exception)
                {
                    ZendabexMessage.ShowException(exception);
                    return null;
                }
                finally
                {
                    memoryStream.Dispose();
                }
            }
        }

        #endregion

        #region Update Property

        /// <summary>
        /// Consumers see a new list only through this setter, because the loaders replace the whole
        /// collection instead of adding to it.
        /// </summary>
        public ObservableCollection<SolrivikSupportTicketType> LstSolrivikSupportTicketType
        {
            get { return lstSolrivikSupportTicketType; }
            set
            {
                lstSolrivikSupportTicketType = value;
                RaisePropertyChanged(nameof(LstSolrivikSupportTicketType));
            }
        }

        public ObservableCollection<SolrivikSupportClassification> LstSolrivikSupportClassification
        {
            get { return lstSolrivikSupportClassification; }
            set
            {
                lstSolrivikSupportClassification = value;
                RaisePropertyChanged(nameof(LstSolrivikSupportClassification));
            }
        }

        /// <summary>
        /// Copies TicketType into the entity only when the new selection is non-null with a
        /// non-empty TicketType, so clearing the selection keeps the previous value in the entity.
        /// </summary>
        public SolrivikSupportTicketType SelectedSolrivikSupportTicketType
        {
            get
            {
                return selectedSolrivikSupportTicketType;
            }
            set
            {
                selectedSolrivikSupportTicketType = value;
                if ((selectedSolrivikSupportTicketType != null) && !string.IsNullOrEmpty(selectedSolrivikSupportTicketType.TicketType))
                {
                    base.SelectedEntity.TicketType = selectedSolrivikSupportTicketType.TicketType;
                }
                RaisePropertyChanged(nameof(SelectedSolrivikSupportTicketType));
            }
        }

        /// <summary>
        /// Copies ServiceName into the entity under the same non-null and non-empty rule as the
        /// ticket type setter.
        /// </summary>
        public SolrivikSupportClassification SelectedSolrivikSupportClassification
        {
            get { return selectedSolrivikSupportClassification; }
            set
            {
                selectedSolrivikSupportClassification = value;
                if ((selectedSolrivikSupportClassification != null) && !string.IsNullOrEmpty(selectedSolrivikSupportClassification.ServiceName))
                {
                    base.SelectedEntity.ServiceName = selectedSolrivikSupportClassification.ServiceName;
                }
                RaisePropertyChanged(nameof(SelectedSolrivikSupportClassification));
            }
        }

        public string StrTicketTypeTitle
        {
            get { return strTicketTypeTitle; }
            set
            {
                strTicketTypeTitle = value;
                RaisePropertyChanged(nameof(StrTicketTypeTitle));
            }
        }

        public string StrSupportClassificationTitle
        {
            get { return strSupportClassificationTitle; }
            set
            {
                strSupportClassificationTitle = value;
                RaisePropertyChanged(nameof(StrSupportClassificationTitle));
            }
        }

        /// <summary>
        /// Set by submit to the ten-digit message or to an empty string, which submit requires
        /// before posting.
        /// </summary>
        public string StrMobileNumberError
        {
            get { return strMobileNumberError; }
            set
            {
                strMobileNumberError = value;
                RaisePropertyChanged(nameof(StrMobileNumberError));
            }
        }

        /// <summary>
        /// Assigning null always hides the image; assigning bytes does not show it, so the gallery
        /// and camera commands set the visibility flag themselves.
        /// </summary>
        public byte[] ByteArrAttachedImage
        {
            get { return byteArrAttachedImage; }
            set
            {
                byteArrAttachedImage = value;
                if (ByteArrAttachedImage == null)
                {
                    IsAttachedImageVisibleVisible = false;
                }
                RaisePropertyChanged(nameof(ByteArrAttachedImage));
            }
        }

        /// <summary>
        /// Raised on every assignment, even when the value has not changed.
        /// </summary>
        public bool IsAttachedImageVisibleVisible
        {
            get { return isAttachedImageVisibleVisible; }
            set
            {
                isAttachedImageVisibleVisible = value;
                RaisePropertyChanged(nameof(IsAttachedImageVisibleVisible));
            }
        }

        /// <summary>
        /// All four commands are created in the constructor and bound to the Execute methods above.
        /// </summary>
        public Command CmdGallery { get; set; }

        public Command CmdCamera { get; set; }

        public Command CmdSubmit { get; set; }

        public Command CmdDeleteImage { get; set; }

        #endregion
    }
}
