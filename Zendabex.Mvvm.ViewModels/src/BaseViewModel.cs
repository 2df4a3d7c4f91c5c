/*
 * Base view model for MVVM Light views that work on one entity type. It holds a collection and a
 * list of entities, the selected entity and two UI flags. Each setter stores its value and raises
 * PropertyChanged so bound views refresh. Initialize runs the Load hook, and subclasses override
 * Load, Unload and OnBackButtonPressed to add behaviour.
 */
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zendabex.Entity;
using System;
using jalleLio.Domain.CustomEntities;
using Zendabex.Logger;

namespace Zendabex.Mvvm.ViewModels
{
    /// <summary>
    /// TEntity must derive from BaseEntity, implement IBaseEntity and have a parameterless
    /// constructor.
    /// </summary>
    public class BaseViewModel<TEntity> : ViewModelBase where TEntity : BaseEntity, IBaseEntity, new()
    {
        private ObservableCollection<TEntity> _primaryEntityCollection;
        protected List<TEntity> _primaryEntityList;
        protected TEntity _selectedEntity;
        public TEntity _originalEntity;
        /// <summary>
        /// A static field in a generic class is kept per closed type, so BaseViewModel&lt;A&gt; and
        /// BaseViewModel&lt;B&gt; each hold their own user details.
        /// </summary>
        private static UserDetails _baseUserDetails;
        private bool _isTextEnabled;
        private bool _isBusyIndicatorLoading;

        public BaseViewModel()
        {
            // BaseEntity is a class, so default(TEntity) is null and the view model starts with no
            // selection; going through the setter raises PropertyChanged even during construction.
            SelectedEntity = default(TEntity);
        }

        public virtual void Load()
        {
        }

        public virtual void Unload()
        {
        }

        public virtual bool OnBackButtonPressed()
        {
            return false;
        }

        public virtual void Initialize()
        {
            // An override of Initialize that does not call the base version skips Load.
            Load();
        }

        public static UserDetails BaseUserDetails
        {
            get { return _baseUserDetails; }
            set { _baseUserDetails = value; }
        }

        public ObservableCollection<TEntity> PrimaryEntityCollection
        {
            get => _primaryEntityCollection;
            set
            {
                _primaryEntityCollection = value;
                // The lambda lets MVVM Light read the property name from the expression, so
                // renaming the property keeps the notification correct.
                RaisePropertyChanged(() => PrimaryEntityCollection);
            }
        }

        public List<TEntity> PrimaryEntityList
        {
            get => _primaryEntityList;
            set
            {
                _primaryEntityList = value;
                RaisePropertyChanged(() => PrimaryEntityList);
            }
        }

        public TEntity SelectedEntity
        {
            get => _selectedEntity;
            set
            {
                _selectedEntity = value;
                RaisePropertyChanged(() => SelectedEntity);
            }
        }

        public bool IsTextEnabled
        {
            get => _isTextEnabled;
            set
            {
                _isTextEnabled = value;
                RaisePropertyChanged(() => IsTextEnabled);
            }
        }

        public bool IsBusyIndicatorLoading
        {
            get => _isBusyIndicatorLoading;
            set
            {
                _isBusyIndicatorLoading = value;
                RaisePropertyChanged(() => IsBusyIndicatorLoading);
            }
        }

        protected void HandleOperationResult<TEntity>(ZendabexObjectResult<TEntity> objResult, string type)
        {
            try
            {
                if (objResult == null)
                    return;

                var isNullOrEmpty = string.IsNullOrEmpty(objResult.Message);
            }
            catch (Exception ex)
            {
                ex.LogException("HandleOperationResult");
            }
        }
    }
}
