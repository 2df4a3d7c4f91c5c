/*
 * Keeps a language list and a selected index. Selecting a language other than
 * Constant.LanguageType broadcasts "ChangeLanguage" with the new index.
 */
namespace jalleLio.ViewModel
{
    using System.Collections.Generic;
    using jalleLio.Common;
    using jalleLio.Domain.Entities;
    using Zendabex.Mvvm.ViewModels;
    using Zendabex.MessageHandler;
    using jalleLio.Helpers;
    using GalaSoft.MvvmLight.Messaging;
    using Xamarin.Forms;
    using Zendabex.Logger;
    public class SettingsViewModel : BaseViewModel<User>
    {
        #region Private Variable

        private string StrClassName = string.Empty;
        private byte _selectedLanguageIndex;

        #endregion

        /// <summary>
        /// Languages is not filled here, so it stays null until GetLanguages is called.
        /// </summary>
        public SettingsViewModel()
        {
            StrClassName = GetType().Name;
         
        }

        /// <summary>
        /// Builds the same four-entry list as ProfileViewModel, with English at index 0, replacing
        /// any earlier list.
        /// </summary>
        public void GetLanguages()
        {
            Languages = new List<string>();
            Languages.Add("English");
            Languages.Add("தமிழ்");
            Languages.Add("हिन्दी");
            Languages.Add("తెలుగు");
        }

        public List<string> Languages { get; set; }


        public byte SelectedLanguageIndex
        {
            get
            {
                return _selectedLanguageIndex;
            }
            set
            {
                _selectedLanguageIndex = value;
                // The field is stored first, so the getter returns the new index even when no
                // message is sent. No PropertyChanged is raised.
                if (_selectedLanguageIndex != Constant.LanguageType)
                {

                    Messenger.Default.Send(_selectedLanguageIndex, "ChangeLanguage");
                }
            }
        }

    }
}
