/*
 * Prepares profile data for binding: the user object saved by LoginDetails, the current language
 * index, a fixed list of four language names and a fixed profile image address. Choosing a
 * different language sends a "ChangeLanguage" message rather than applying the change here. Any
 * exception while building is logged and shown.
 */
namespace jalleLio.ViewModel
{
    using System;
    using System.Collections.Generic;
    using Zendabex.Mvvm.ViewModels;
    using Zendabex.MessageHandler;
    using jalleLio.Domain.Entities;
    using Zendabex.Logger;
    using jalleLio.Common;
    using Xamarin.Forms;
    using GalaSoft.MvvmLight.Messaging;

    public class ProfileViewModel : BaseViewModel<User>
    {
        #region Private Variable

        private string StrClassName = string.Empty;
        private Uri myImage;
        private byte _selectedLanguageIndex;
        private Command _cmdLang;
        string _userName;

        #endregion

        public ProfileViewModel()
        {
            StrClassName = GetType().Name;
            try
            {
                // The as cast yields null rather than throwing when Constant.UserDetails is unset
                // or is not a User.
                SelectedEntity = Constant.UserDetails as User;

                // The assigned value equals Constant.LanguageType, so the setter sends no
                // ChangeLanguage message during construction.
                SelectedLanguageIndex = Constant.LanguageType;
                Languages = new List<string>();
                GetLanguages();
                MyImage = new Uri("https://images.example/user_img/thumb/profile.JPG");


            }

            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - AboutUsViewModel()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Replaces the list on each call. Index 0 is English, followed by Tamil, Hindi and Telugu
        /// written in their own scripts.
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

        public Uri MyImage
        {
            get
            {
                return myImage;
            }
            set
            {
                myImage = value;
                RaisePropertyChanged("MyImage");
            }
        }

        public byte SelectedLanguageIndex
        {
            get
            {
                return _selectedLanguageIndex;
            }
            set
            {
                _selectedLanguageIndex = value;
                // Only a change away from Constant.LanguageType is broadcast, for example picking
                // 2 while LanguageType is 0. The setter raises no PropertyChanged and does not
                // update Constant.LanguageType.
                if (_selectedLanguageIndex != Constant.LanguageType)
                {
                    Messenger.Default.Send(_selectedLanguageIndex, "ChangeLanguage");
                }
            }
        }

        public Command CmdLanguage
        {
            get
            {
                return _cmdLang;
            }
            set
            {
                _cmdLang = value;
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
                RaisePropertyChanged("UserName");
            }
        }
    }
}
