/*
 * Shared base for account screens. It reads and toggles the persisted picture upload setting,
 * opens the web login page in the browser, and reports whether a web association exists.
 * Association state is not stored here: IsAssociated reads the association manager on each access.
 * The constructor subscribes to the manager's save and delete events so that bindings are told to
 * re-read it.
 */
using System;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public abstract class AccountViewModelBase : ScreenViewModel
    {
        private readonly IUserSettings _userSettings;
        /// <summary>
        /// Protected so derived screens work with the same association manager whose events this
        /// base already subscribes to.
        /// </summary>
        protected readonly IWebAssociationManager _webAssociationManager;
        private readonly IWebBrowser _webBrowser;

        public ICommand NavigateToOnlineSiteCommand { get; private set; }

        public string LoginUrl
        {
            get { return _webAssociationManager.LoginUrl; }
        }

        public ICommand TogglePictureUploadMethodCommand { get; private set; }

        public bool IsAssociated
        {
            get { return _webAssociationManager.HasAssociation; }
        }
        
        /// <summary>
        /// A user setting for how pictures are to be uploaded to the web. Setting is persisted to UserSettings.PictureUploadMethod property.
        /// The setter raises property changed notification events.
        /// </summary>
        public PictureUploadSettings PictureUploadMethod
        {
            get { return _userSettings.PictureUploadMethod; }
            protected set
            {
                // Writes through to user settings before notifying, so a handler that reads the
                // property sees the new value.
                _userSettings.PictureUploadMethod = value;
                RaisePropertyChanged("PictureUploadMethod");
            }
        }

        /// <summary>
        /// Handles both AssociationSaved and AssociationDeleted. An override that does not call
        /// this base loses the IsAssociated notification.
        /// </summary>
        protected virtual void OnAssociationChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged("IsAssociated");
        }

        protected AccountViewModelBase(IUserSettings userSettings, IWebAssociationManager webAssociationManager, IWebBrowser webBrowser)
        {
            this._userSettings = userSettings;
            _webAssociationManager = webAssociationManager;
            _webAssociationManager.AssociationDeleted += OnAssociationChanged;
            _webAssociationManager.AssociationSaved += OnAssociationChanged;
            _webBrowser = webBrowser;

            TogglePictureUploadMethodCommand = new DelegateCommand(TogglePictureUploadMethod, null);
            NavigateToOnlineSiteCommand = new DelegateCommand(GoToOnlineSite, null);

        }
        
        private void GoToOnlineSite()
        {
	        // LoginUrl is read from the association manager at call time, not cached.
	        _webBrowser.OpenUrl(LoginUrl);
        }

        /// <summary>
        /// Flips between the two known upload modes; for example, UploadOnWifiOrCellular becomes
        /// UploadOnWifiOnly. Any other stored value throws InvalidOperationException rather than
        /// picking a mode.
        /// </summary>
        private void TogglePictureUploadMethod()
        {
            switch (PictureUploadMethod)
            {
                case PictureUploadSettings.UploadOnWifiOrCellular:
                    PictureUploadMethod = PictureUploadSettings.UploadOnWifiOnly;
                    break;
                case PictureUploadSettings.UploadOnWifiOnly:
                    PictureUploadMethod = PictureUploadSettings.UploadOnWifiOrCellular;
                    break;
                default:
                    throw new InvalidOperationException("Invalid picture upload state.");
            }
        }
    }
}
