/*
 * Manages the link between this device and an online account. It creates, refreshes, deletes and
 * saves the stored association, and raises AssociationSaved or AssociationDeleted after a change.
 * Remote calls and persistence go through a helper chosen by the current auth backend. The helper
 * is chosen in the constructor and replaced whenever an UpdateAuthBackendMessage arrives on the
 * messenger hub. The association itself is not cached: HasAssociation and Association read the
 * repository on every access. Dispose ends the messenger subscription.
 */
using System;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using TinyMessenger;
using IEventTracker = Telvimex.AccuChekConnect.Core.Utilities.Analytics.IEventTracker;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public class WebAssociationManager : IWebAssociationManager, IDisposable
    {
        private readonly INetworkMonitor _networkMonitor;
        private readonly IDeviceIdentification _deviceIdentification;
        private readonly IAssociationNameGenerator _nameGenerator;
        private readonly IWebStore _webStore;
        private readonly IAssociationRepository _associationRepository;
        private readonly IWebSettings _webSettings;
        private readonly IEventTracker _eventTracker;
        private readonly IUserSettings _userSettings;
        private readonly IWebAuthBackendManager _webAuthBackendManager;
        /// <summary>
        /// The token is kept so that Dispose can end the backend-change subscription.
        /// </summary>
        private readonly TinyMessageSubscriptionToken _updateAuthBackendSubscription;
        /// <summary>
        /// This field is not readonly because each backend change message replaces it. Delete, get
        /// and save steps use whichever helper is current when they run.
        /// </summary>
        private IWebAssociationManagerHelper _webAssociationManagerHelper;

        public event EventHandler AssociationSaved;
        public event EventHandler AssociationDeleted;

        public bool HasAssociation
        {
            // Reads the repository on each access and compares the result with
            // AssociationInfo.None through Equals.
            get { return !Equals(Association, AssociationInfo.None); }
        }

        public AssociationInfo Association
        {
            get { return _associationRepository.GetAssociation(); }
        }

        public string LoginUrl
        {
            get { return _webSettings.LoginUrl; }
        }

        public string CreateOnlineAccountUrl
        {
            get { return _webSettings.CreateAccountUrl; }
        }

        public WebAssociationManager(
            INetworkMonitor networkMonitor,
            IDeviceIdentification deviceIdentification,
            IAssociationNameGenerator associationNameGenerator,
            IWebStore webStore,
            IAssociationRepository associationRepository,
            IWebSettings webSettings,
            IEventTracker eventTracker,
            IUserSettings userSettings,
            IWebAuthBackendManager webAuthBackendManager,
            ITinyMessengerHub messenger
        )
        {
            _networkMonitor = networkMonitor;
            _deviceIdentification = deviceIdentification;
            _nameGenerator = associationNameGenerator;
            _webStore = webStore;
            _associationRepository = associationRepository;
            _webSettings = webSettings;
            _eventTracker = eventTracker;
            _userSettings = userSettings;
            _webAuthBackendManager = webAuthBackendManager;
            // The helper is set before subscribing, so the field is never null when a message
            // arrives.
            SetWebAssociationManagerHelper(_webAuthBackendManager.GetCurrentUploadAgent());
            _updateAuthBackendSubscription = messenger.Subscribe<UpdateAuthBackendMessage>(UpdateWebAssociationManagerHelper);
        }

        private void UpdateWebAssociationManagerHelper(UpdateAuthBackendMessage message)
        {
            SetWebAssociationManagerHelper(message.NewBackend);
        }

        private void SetWebAssociationManagerHelper(WebAuthBackend backend)
        {
            IWebAssociationManagerHelper helper;

            // Only SmartPixOnlineWebUploadAgent gets the SmartPix helper; every other backend
            // value gets the BrideZa helper.
            if (backend == WebAuthBackend.SmartPixOnlineWebUploadAgent)
            {
                helper = new SmartPixWebAssocationHelper(_associationRepository);
            }
            else
            {
                helper = new BrideZaWebAssociationHelper(_webSettings, _webStore, _associationRepository);
            }
            _webAssociationManagerHelper = helper;
        }

        public async Task<DeleteAssociationResult> DeleteCurrentAssociationAsync()
        {
            if (!HasAssociation)
            {
                throw new InvalidOperationException("No association exists.");
            }

            // Only a status of None stops the call here. Any other network status goes on to the
            // remote request.
            if (_networkMonitor.GetStatus() == NetworkStatus.None)
            {
                return DeleteAssociationResult.NoNetworkError;
            }

            var deleteResult = await _webAssociationManagerHelper.DeleteAssociationFromWebStoreAsync(Association.ServerCredentials);
            // AccountClosed, NotFound and InvalidUserCredentials mean the server no longer accepts
            // this association, so it is removed locally anyway. Any other error keeps the local
            // association. With the SmartPix helper the delete always succeeds, so local removal
            // happens whenever there is a network.
            if (deleteResult.Succeeded ||
                deleteResult.Id == ResponseId.AccountClosed ||
                deleteResult.Id == ResponseId.NotFound ||
                deleteResult.Id == ResponseId.InvalidUserCredentials)
            {
                // The association is deleted and the device model name cleared before the event is
                // raised, so handlers already see the deleted state.
                _associationRepository.DeleteAssociation();
                _webSettings.ClearDeviceModelName();
                OnAssociationDeleted();
                return DeleteAssociationResult.Success;
            }

            return DeleteAssociationResult.Failure;
        }

        public async Task<CreateAssociationResult> CreateAssociationAsync(string username, string password, AccountActivationCode activationCode)
        {
            if (HasAssociation)
            {
                throw new InvalidOperationException("An association already exists");
            }

            if (_networkMonitor.GetStatus() == NetworkStatus.None)
            {
                return CreateAssociationResult.NoNetworkError;
            }

            // The friendly name is generated before the request and later stored with the
            // association.
            var associationFriendlyName = _nameGenerator.CreateName();
            var enteredAssociation = new UserEnteredAssociation(username, password, associationFriendlyName);

            // Creation goes to the web store directly, not through the helper, whatever the
            // backend.
            var createResult = await _webStore.CreateAssociationAsync(enteredAssociation, activationCode, _deviceIdentification);
            if (!createResult.Succeeded)
            {
                // Sign-in failure is tracked only when the create call fails, not when the
                // follow-up get fails.
                TrackOnlineAccountSignInFailure();

                if (createResult.Id == ResponseId.InvalidUserCredentials)
                {
                    return CreateAssociationResult.InvalidCredentials;
                }
                
                if (createResult.Id == ResponseId.AccountPending)
                {
                    return CreateAssociationResult.AccountPending;
                }

                return CreateAssociationResult.Failure;
            }

            // The server credentials returned by the create call are used to fetch the server-side
            // details. With the SmartPix helper this get returns ServiceUnavailable, so the method
            // ends in Failure.
            var getResult = await _webAssociationManagerHelper.GetAssociationFromWebStoreSync(createResult.ResponseValue);
            if (getResult.Succeeded)
            {
                // Stores the new credentials, the entered username, the generated name and the
                // server Guid together.
                _webAssociationManagerHelper.SaveGetAssociationResult(new AssociationInfo(createResult.ResponseValue, username,
                    associationFriendlyName, getResult.ResponseValue.Guid));
                _webAssociationManagerHelper.SaveDeviceModelName(getResult.ResponseValue.DeviceModelName);
                // Patient details are copied into user settings only on creation, not on refresh.
                UpdatePersonalInformationFromServerAssociation(getResult.ResponseValue);
                TrackOnlineAccountSignInSuccess();
                OnAssociationSaved();
                return CreateAssociationResult.Success;
            }

            // NotFound is reported as InvalidCredentials, like an invalid login. All of these
            // error paths leave the local state unchanged.
            if (getResult.Id == ResponseId.InvalidUserCredentials || getResult.Id == ResponseId.NotFound)
            {
                return CreateAssociationResult.InvalidCredentials;
            }

            return CreateAssociationResult.Failure;
        }

        private void TrackOnlineAccountSignInSuccess()
        {
            _eventTracker.TrackEvent("webAccount", "signIn", "success", 1);
        }

        private void TrackOnlineAccountSignInFailure()
        {
            _eventTracker.TrackEvent("webAccount", "signIn", "failure", 1);
        }

        public async Task<RefreshAssociationResult> RefreshAssociationInfoAsync()
        {
            if (!HasAssociation)
            {
                throw new InvalidOperationException("No association exists");
            }

            // The association is read again from the repository so that its credentials, username
            // and friendly name are kept. Only the Guid and device model name come from the
            // server.
            var currentAssociation = _associationRepository.GetAssociation();
            var getResult = await _webAssociationManagerHelper.GetAssociationFromWebStoreSync(currentAssociation.ServerCredentials);
            if (getResult.Succeeded)
            {
                var associationInfo = getResult.ResponseValue;
                _webAssociationManagerHelper.SaveGetAssociationResult(new AssociationInfo(
                    currentAssociation.ServerCredentials,
                    currentAssociation.WebAccountUsername,
                    currentAssociation.AssociationFriendlyName,
                    associationInfo.Guid));
                _webAssociationManagerHelper.SaveDeviceModelName(associationInfo.DeviceModelName);
                OnAssociationSaved();
                return RefreshAssociationResult.Success;
            }

            // On failure nothing is saved and no event is raised.
            return RefreshAssociationResult.Failure;
        }

        private void UpdatePersonalInformationFromServerAssociation(ServerAssociationInfo associationInfo)
        {
            // Names and email are overwritten unconditionally, even when empty. The date of birth
            // is changed only when present and keeps only the day: 1980-05-17 14:30 becomes
            // 1980-05-17.
            _userSettings.FirstName = associationInfo.PatientFirstName;
            _userSettings.LastName = associationInfo.PatientLastName;
            _userSettings.Email = associationInfo.PatientEMailAddress;
            if (associationInfo.PatientDateOfBirth.HasValue)
            {
                var dob = associationInfo.PatientDateOfBirth.Value;
                _userSettings.DateOfBirth = new DateTimeWrapper(dob.Year, dob.Month, dob.Day);
            }
        }

        public void Dispose()
        {
            _updateAuthBackendSubscription.Dispose();
        }

        private void OnAssociationSaved()
        {
            // Copying the delegate first keeps a handler removed between the null check and the
            // call from causing a NullReferenceException.
            var eventHandler = AssociationSaved;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        private void OnAssociationDeleted()
        {
            var eventHandler = AssociationDeleted;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        public void SaveAssociation(AssociationInfo associationInfo)
        {
            // Saves through the current helper without contacting the server or checking for an
            // existing association.
            _webAssociationManagerHelper.SaveGetAssociationResult(associationInfo);
            OnAssociationSaved();
        }

        /// <summary>
        /// Helper for every backend except SmartPix; it forwards to the web store, web settings and
        /// repository.
        /// </summary>
        private class BrideZaWebAssociationHelper : IWebAssociationManagerHelper
        {
            private readonly IWebSettings _webSettings;
            private readonly IWebStore _webStore;
            private readonly IAssociationRepository _associationRepository;

            public BrideZaWebAssociationHelper(IWebSettings webSettings, IWebStore webStore, IAssociationRepository associationRepository)
            {
                _webSettings = webSettings;
                _webStore = webStore;
                _associationRepository = associationRepository;
            }

            public async Task<RequestResult> DeleteAssociationFromWebStoreAsync(ServerAssociationCredentials credentials)
            {
                return await _webStore.DeleteAssociationAsync(credentials);
            }

            public void SaveDeviceModelName(string deviceModelName)
            {
                _webSettings.SetDeviceModelName(deviceModelName);
            }

            public async Task<RequestResult<ServerAssociationInfo>> GetAssociationFromWebStoreSync(ServerAssociationCredentials credentials)
            {
                return await _webStore.GetAssociationAsync(credentials);
            }

            public void SaveGetAssociationResult(AssociationInfo association)
            {
                _associationRepository.SaveAssociation(association);
            }
        }

        /// <summary>
        /// Helper for the SmartPix backend: only saving to the repository does real work.
        /// </summary>
        private class SmartPixWebAssocationHelper : IWebAssociationManagerHelper
        {
            private readonly IAssociationRepository _associationRepository;

            public SmartPixWebAssocationHelper(IAssociationRepository associationRepository)
            {
                _associationRepository = associationRepository;
            }

            public async Task<RequestResult> DeleteAssociationFromWebStoreAsync(ServerAssociationCredentials credentials)
            {
                // Reports success without any remote call, so deletion always goes on to remove
                // the local association.
                return await Task.Run(RequestResult.Success);
            }

            public Task<RequestResult<ServerAssociationInfo>> GetAssociationFromWebStoreSync(ServerAssociationCredentials credentials)
            {
                // Always returns ServiceUnavailable, so create and refresh end in Failure under
                // this backend.
                return Task.FromResult(RequestResult<ServerAssociationInfo>.Error(ResponseId.ServiceUnavailable));
            }

            public void SaveDeviceModelName(string deviceModelName)
            {
                // noop
            }

            public void SaveGetAssociationResult(AssociationInfo association)
            {
                _associationRepository.SaveAssociation(association);
            }
        }

        /// <summary>
        /// The contract both helpers implement, letting the manager switch backends without
        /// changing its own flow.
        /// </summary>
        private interface IWebAssociationManagerHelper
        {
            Task<RequestResult> DeleteAssociationFromWebStoreAsync(ServerAssociationCredentials credentials);
            void SaveDeviceModelName(string deviceModelName);
            Task<RequestResult<ServerAssociationInfo>> GetAssociationFromWebStoreSync(ServerAssociationCredentials credentials);
            void SaveGetAssociationResult(AssociationInfo association);
        }
    }
}
