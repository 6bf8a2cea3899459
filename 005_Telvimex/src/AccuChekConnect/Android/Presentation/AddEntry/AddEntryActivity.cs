/*
 * Runs the screen for adding or editing one logbook entry. OnCreate restores the entry from a
 * retained DataFragment, builds the field widgets in the order the view model gives, binds them
 * and the date, time and picture galleries to AddEntryViewModel, and closes the screen when the
 * locale changes. OnResume applies pending reminder data, stores the DataFragment again and adds
 * any picture set by OnActivityResult. The image URI and its refresh type are kept in fields and
 * in the saved instance state, so picture results can be handled after the activity is recreated.
 * Static helpers build the event-name dialogs that the widgets use.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Autofac;
using Telvimex.AccuChekConnect.Android.JavaHelpers.Listeners;
using Telvimex.AccuChekConnect.Android.Navigation;
using Telvimex.AccuChekConnect.Android.Presentation.AddEntry.CustomViews;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using static Telvimex.AccuChekConnect.Core.DomainModel.Picture;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;
using Telvimex.AccuChekConnect.Core.Extensions.Strings;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.AddEntry;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.BloodPressure;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Weight;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.ViewModels;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = SoftInput.StateUnchanged,
        ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        Exported = false
        )]
    public class AddEntryActivity : ActivityBase
    {
        /// <summary>
        /// Bundle keys for the two picture fields. OnSaveInstanceState writes them and
        /// OnRestoreInstanceState reads them back.
        /// </summary>
        const string SavedUriRefreshTypeKey = "uriRefreshType";
        const string SavedImageUrlKey = "imageUrl";
        [InjectView(Resource.Id.entry_time_textfield)] Button _timeButton;
        [InjectView(Resource.Id.entry_date_textfield)] Button _dateButton;
        [InjectView(Resource.Id.entry_savebutton)] Button _saveButton;
        [InjectView(Resource.Id.entry_cancelbutton)] Button _cancelButton;
        [InjectView(Resource.Id.entry_utcoffset)] TextView _timezoneOffsetLabel;
        [InjectView(Resource.Id.add_entry_main_layout)] LinearLayout _mainLayout;

        /// <summary>
        /// Created lazily by the ViewModel property. Every widget, binding and dialog callback in
        /// this class reads this one instance.
        /// </summary>
        AddEntryViewModel _viewModel;
        /// <summary>
        /// BgInputField and BgEventField are found in the inflated layout. The other widgets are
        /// built in code by InflateEntryWidgets.
        /// </summary>
        BgInputField _bgInputFieldCell;
        BgEventField _bgEventField;
        MealInfoWidget _mealInfoWidget;
        InsulinWidget _insulinWidget;
        ExerciseWidget _exerciseWidget;
        EntrySelectionWidget _healthEventWidget;
        EnergyLevelWidget _energyLevelWidget;
        EntrySelectionWidget _medicationWidget;
        BloodPressureWidget _bloodPressureWidget;
        WeightWidget _weightWidget;
        EntrySelectionWidget _notesWidget;
        IAddEntryNavigator _addEntryNavigator;
        PictureWidget _pictureWidget;
        /// <summary>
        /// Set by OnCameraStarting and restored from the bundle. The branch for request code 43
        /// reads the value directly, so it must be set before that result arrives.
        /// </summary>
        UriRefreshType? _uriRefreshType;
        /// <summary>
        /// URI string of the image target passed to OnCameraStarting. SaveImageData writes to it,
        /// and the results for request codes 42 and 43 build their picture or tagging request from
        /// it.
        /// </summary>
        string _imageUrl;
        /// <summary>
        /// Filled in OnActivityResult and consumed in OnResume, which then clears it. A picture is
        /// therefore added to the view model at most once per result.
        /// </summary>
        Picture pictureToAddOnResume;
        /// <summary>
        /// Disposed in OnDestroy so the hub stops calling Finish on this activity.
        /// </summary>
        TinyMessageSubscriptionToken _localeChangedSubscription;

        protected override bool HasActionBarBackButton { get { return true; } }
        protected override string LabelTitle { get { return AppResources.AddNewEntry; } }

        public AddEntryViewModel ViewModel
        {
            // The first access creates the view model through CreateViewModel. Later accesses
            // return the same instance.
            get { return _viewModel ?? (_viewModel = CreateViewModel<AddEntryViewModel>()); }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        /// <summary>
        /// Carries the entry being edited and its new/edit flag across activity recreation.
        /// OnResume stores a fresh copy each time, and OnCreate reads it back.
        /// </summary>
        private class DataFragment : AndroidX.Fragment.App.Fragment
        {
            public LogBookEntry LogBook { get; set; }
            public bool IsNewEntry { get; set; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            bool isMissingSavedFragmentData = false;
            // If we can't get our saved data... Fragment, exit the screen
            GetFragmentDataMaybe<DataFragment>(fragment =>
            {
                if (fragment == null)
                {
                    isMissingSavedFragmentData = true;
                }
                else
                {
                    ViewModel.LogBookEntryViewModel.Data = fragment.LogBook;
                    ViewModel.Pictures.SetLogBookEntry(fragment.LogBook, DataEntryMode.Add);
                    ViewModel.IsNewEntry = fragment.IsNewEntry;
                }
            });
            // Leaves before SetContentView, so no view, widget or subscription is set up on this
            // path.
            if (isMissingSavedFragmentData)
            {
                OnBackPressed();
                return;
            }

            // Set the content view as we have our DataFragment data here
            SetContentView(Resource.Layout.AddEntryActivity);

            // These steps need the content view set above. InflateEntryWidgets also needs it,
            // because it finds the BG fields and the main layout inside the inflated layout.
            SetUpDateTime();
            SetUpSaveCancel();

            InflateEntryWidgets();

            IUserSettings settings = ContainerScope.Resolve<IUserSettings>();
            _addEntryNavigator = ContainerScope.Resolve<IAddEntryNavigator>();

            // subscribe to locale changed messages, since some non-viewmodel strings are set at creation
            var messenger = ContainerScope.Resolve<ITinyMessengerHub>();
            _localeChangedSubscription = messenger.Subscribe<LocaleChangedMessage>(_ => Finish());

            _bgInputFieldCell.Initialize(ViewModel, settings, ContainerScope.Resolve<IMainDispatcher>());
            _bgEventField.Initialize(this, ViewModel.BgEventViewModel);
            _mealInfoWidget.Initialize(this, ViewModel, _addEntryNavigator, OnCameraStarting);
            _insulinWidget.Initialize(this, ViewModel);
            _exerciseWidget.Initialize(this, ViewModel);
            // AdvisorEnabled is passed for both of the last two parameters, so both follow the
            // same advisor setting.
            _healthEventWidget.InitializeHealthEvent(this, ViewModel.HealthEvents,
                    AppResources.EntrySelectHealthState, AppResources.EntryAddHealthState,
                    AppResources.ErrorAddEventEmptyTitle, ViewModel.LogBookEntryViewModel.AdvisorEnabled, ViewModel.LogBookEntryViewModel.AdvisorEnabled);
            _energyLevelWidget.Initialize(ViewModel);
            _medicationWidget.InitializeMedication(this, ViewModel, ViewModel.Medications.Items, AppResources.EntrySelectMedication,
                    AppResources.EntryAddMedication, AppResources.ErrorAddMedicationEmptyTitle);
            _bloodPressureWidget.Initialize(ViewModel, new BloodPressureConverter(settings), new StringToBloodPressureConverter(settings));
            _weightWidget.Initialize(ViewModel, new WeightToStringConverter(settings), new StringToWeightConverter(settings));
            _notesWidget.InitializeNote(this, ViewModel, ViewModel.Notes.Items, AppResources.EntrySelectNote,
                    AppResources.EntryAddNote, AppResources.ErrorAddNoteEmptyTitle);
            _pictureWidget.Initialize(ViewModel, _addEntryNavigator, OnCameraStarting);

            // Switches the title between "add" and "edit" whenever IsNewEntry changes.
            Bindings.OneWayBind(ViewModel, vm => vm.IsNewEntry,
                    isNewEntry => Title = isNewEntry ? AppResources.AddNewEntry : AppResources.EditEntry);

            // Only a true value acts. A later false value does not show the hidden sections again.
            Bindings.OneWayBind(ViewModel, vm => vm.IsAdditionalRecommendationDetails,
                    isAdditionalRecommendationDetails =>
                    {
                        if (isAdditionalRecommendationDetails)
                            HideExtraInfo();
                    }
                );

            BindPicturesToGallery();
        }

        /// <summary>
        /// Releases every widget and the locale subscription before calling the base class.
        /// </summary>
        protected override void OnDestroy()
        {
            _bgInputFieldCell.SafeDispose();
            _bgEventField.SafeDispose();
            _mealInfoWidget.SafeDispose();
            _insulinWidget.SafeDispose();
            _exerciseWidget.SafeDispose();
            _healthEventWidget.SafeDispose();
            _energyLevelWidget.SafeDispose();
            _medicationWidget.SafeDispose();
            _bloodPressureWidget.SafeDispose();
            _weightWidget.SafeDispose();
            _notesWidget.SafeDispose();
            _pictureWidget.SafeDispose();
            _localeChangedSubscription?.Dispose();
            base.OnDestroy();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Request code 42 turns the stored image URI into a meal picture. The picture is added
            // in OnResume. If the result intent is not null, its bitmap is also written to that
            // URI first.
            if (IsOkResult(42, requestCode, resultCode, data, true))
            {
                pictureToAddOnResume = Picture.OfMeal(_imageUrl);
                if (data != null)
                {
                    SaveImageData(data);
                }
            }
            else if (IsOkResult(43, requestCode, resultCode, data, true))
            {
                if (data != null)
                {
                    SaveImageData(data);
                }
                StartTaggingActivity(_imageUrl, _uriRefreshType.Value);
            }
            else if (IsOkResult(45, requestCode, resultCode, data, false))
            {
                StartTaggingActivity(data.DataString, UriRefreshType.UseFilePath);
            }
            else if (IsOkResult(44, requestCode, resultCode, data, false))
            {
                PictureType pType;
                Enum.TryParse(data.GetStringExtra("entry_picture"), out pType);
                UriRefreshType refreshType;
                Enum.TryParse(data.GetStringExtra("entry_picture_refresh_type"), out refreshType);
                pictureToAddOnResume = Picture.OfType(pType, refreshType, data.GetStringExtra("entry_picture_uri"));
            }
        }

        /// <summary>
        /// Passes the tag of every picture already attached to the entry, so the navigator knows
        /// which tags are in use.
        /// </summary>
        private void StartTaggingActivity(string pictureUri, UriRefreshType uriRefreshType)
        {
            _addEntryNavigator.TagPicture(
                    pictureUri,
                    uriRefreshType,
                    ViewModel.DataEntryMode,
                    ViewModel.Pictures.Pictures.Select(p => p.AssociatedEntry),
                    this
                );
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // A null refresh type is saved as an empty string. OnRestoreInstanceState skips empty
            // strings, which leaves the field null after recreation.
            outState.PutString(SavedUriRefreshTypeKey, _uriRefreshType.HasValue ? _uriRefreshType.ToString() : string.Empty);
            outState.PutString(SavedImageUrlKey, _imageUrl ?? string.Empty);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            // A saved empty string comes back as an empty string, not as null.
            _imageUrl = savedInstanceState.GetString(SavedImageUrlKey);
            string uriRefreshTypeString = savedInstanceState.GetString(SavedUriRefreshTypeKey);
            if (!string.IsNullOrEmpty(uriRefreshTypeString))
            {
                UriRefreshType uriRefreshType;
                // If the stored text does not parse, the field is set to null rather than left
                // unchanged.
                _uriRefreshType = Enum.TryParse(uriRefreshTypeString, out uriRefreshType) ? (UriRefreshType?)uriRefreshType : null;
            }
        }

        /// <summary>
        /// Called by the meal and picture widgets before they start the camera. It records the
        /// image target and refresh type so the activity result can locate the file.
        /// </summary>
        private void OnCameraStarting(global::Android.Net.Uri fileUri, UriRefreshType refreshType)
        {
            // A VmPolicy builder with nothing enabled produces a policy with no checks. Installing
            // it replaces the process-wide VM policy, so any file-URI checks set earlier no longer
            // apply.
            StrictMode.VmPolicy.Builder builder = new StrictMode.VmPolicy.Builder();
            StrictMode.SetVmPolicy(builder.Build());
            _imageUrl = fileUri.ToString();
            _uriRefreshType = refreshType;
        }

        /// <summary>
        /// Collapses the optional sections down to a single "add details" text. The exercise widget
        /// stays visible when the view model marks exercise as visible.
        /// </summary>
        void HideExtraInfo()
        {
            FindViewById(Resource.Id.entry_additional_layout).Visibility = ViewStates.Gone;
            var additionalDetails = FindViewById<TextView>(Resource.Id.entry_minimized_layout);
            additionalDetails.Text = AppResources.AddAdditionalDetails;
            additionalDetails.Visibility = ViewStates.Visible;
            _insulinWidget.Visibility = ViewStates.Gone;
            _healthEventWidget.Visibility = ViewStates.Gone;
            _mealInfoWidget.Visibility = ViewStates.Gone;
            if (!ViewModel.Exercise.IsVisible)
            {
                _exerciseWidget.Visibility = ViewStates.Gone;
            }
        }

        private void BindPicturesToGallery()
        {
            // Runs each time the Pictures collection is replaced. The new collection gets a change
            // handler, and the galleries are drawn once straight away for its current contents.
            Bindings.OneWayBind(ViewModel.Pictures, vm => vm.Pictures, newPics =>
            {
                newPics.CollectionChanged += (sender, e) => LoadPhotoSet();
                LoadPhotoSet();
            });
        }

        /// <summary>
        /// Redraws all eight galleries. Each one shows only the pictures that match its predicate,
        /// and each has its own tag text for the viewer.
        /// </summary>
        private void LoadPhotoSet()
        {
            LoadPhotos(Resource.Id.add_entry_bs_gallery, Picture.IsBloodGlucose, AppResources.AddPictureTagBloodGlucose);
            LoadPhotos(Resource.Id.add_entry_meal_gallery, Picture.IsMeal, AppResources.AddPictureTagMeal);
            LoadPhotos(Resource.Id.add_entry_insulin_gallery, Picture.IsInsulin, AppResources.AddPictureTagInsulin);
            LoadPhotos(Resource.Id.add_entry_exercise_gallery, Picture.IsExercise, AppResources.AddPictureTagExercise);
            LoadPhotos(Resource.Id.add_entry_medication_gallery, Picture.IsMedications, AppResources.AddPictureTagMedication);
            LoadPhotos(Resource.Id.add_entry_blood_pressure_gallery, Picture.IsBloodPressure, AppResources.AddPictureTagBloodPressure);
            LoadPhotos(Resource.Id.add_entry_weight_gallery, Picture.IsWeight, AppResources.AddPictureTagWeight);
            LoadPhotos(Resource.Id.add_entry_notes_gallery, Picture.IsNotes, AppResources.AddPictureTagNotes);
        }

        /// <summary>
        /// Looks up the gallery inside the main layout. Clicking a picture opens the viewer with
        /// this gallery's tag, and deleting one asks the view model to remove it.
        /// </summary>
        private void LoadPhotos(int galleryId, Func<Picture, bool> whereClause, string pictureTag)
        {
            LinearLayout pictureGallery = _mainLayout.FindViewById<LinearLayout>(galleryId);
            var onItemClicked = new Action<Picture>(picture =>
                _addEntryNavigator.ViewPhoto(new AddEntryNavigatorPictureData {Picture = picture, PictureTag = pictureTag}));
            var onItemDeleted = new Action<Picture>(picture => ViewModel.Pictures.TryDeletePicture(picture));
            GalleryHelper.LoadPictures(this, pictureGallery, ViewModel.Pictures.Pictures, whereClause, onItemClicked, onItemDeleted);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The reminder data below is applied once; its extras are then removed from the
            // intent so later resumes do not apply it again.
            ViewModel.CheckForRetirement();

            // -1 is used when the extra has no int value. The repository then receives -1 as the
            // reminder id.
            if (Intent.HasExtra("reminderId"))
            {
                var reminder = ContainerScope.Resolve<IReminderRepository>()
                                             .LoadReminder(Intent.GetIntExtra("reminderId", -1));
                ViewModel.SetData(reminder);
                Intent.RemoveExtra("reminderId");
            }

            // Both extras must be present. If only one is there, nothing is applied and nothing is
            // removed.
            if (Intent.HasExtra("structuredTestReminderId") && Intent.HasExtra("reminderSubType"))
            {
                var reminder = ContainerScope.Resolve<IStructuredTestReminderRepository>()
                                             .LoadReminder(Intent.GetIntExtra("structuredTestReminderId", -1));
                ViewModel.SetData(Tuple.Create(reminder, Intent.GetStringExtra("reminderSubType")));
                Intent.RemoveExtra("structuredTestReminderId");
                Intent.RemoveExtra("reminderSubType");
            }

            // Runs on every resume, so the date, time and edit-lock bindings are registered again
            // each time.
            LoadDateTimeFromViewModel();

            // Snapshots the current entry and flag. If Android recreates the activity, OnCreate
            // can restore exactly what the user was editing.
            DataFragment dataFragment = new DataFragment { LogBook = ViewModel.LogBookEntryViewModel.Data, IsNewEntry = ViewModel.IsNewEntry };
            SetFragmentData(dataFragment);
            // OnActivityResult runs before OnResume when returning from another activity, so the
            // picture set there is added here.
            if (pictureToAddOnResume != null)
            {
                ViewModel.Pictures.TryAddingPicture(pictureToAddOnResume);
                pictureToAddOnResume = null;
            }
        }

        protected override MenuViewModel GetMenuItems()
        {
            return ViewModel.MenuViewModel;
        }

        void SetUpSaveCancel()
        {
            _saveButton.Text = AppResources.AddMenuSave;
            // Both buttons delegate to view model commands and pass null as the command parameter.
            _saveButton.Click += (_, __) => ViewModel.SaveEntryCommand.Execute(null);

            _cancelButton.Text = AppResources.AddMenuCancel;
            _cancelButton.Click += (_, __) => ViewModel.GoBackCommand.Execute(null);
        }

        void SetUpDateTime()
        {
            // The picker opens on the entry's timestamp shown in the entry's own time zone, not
            // the device's.
            _dateButton.Click += (_, __) =>
                new AndroidDatePickerDialog(this, ViewModel.LogBookEntryViewModel.Data.Timestamp.ToTimeZone(ViewModel.LogBookEntryViewModel.Data.TimeZone),
                selectedDate =>
                {
                    // Only year, month and day are passed to Mutate, and the time picker below
                    // passes only hour and minute. Each picker changes its own part of the
                    // timestamp, converted to the entry's time zone.
                    ViewModel.LogBookEntryViewModel.Data.Timestamp = ViewModel.LogBookEntryViewModel.Data.Timestamp.ToTimeZone(ViewModel.LogBookEntryViewModel.Data.TimeZone)
                            .Mutate(year: selectedDate.Year, month: selectedDate.Month, day: selectedDate.DayOfMonth);
                }).Show();

            _timeButton.Click += (_, __) =>
                new AndroidTimePickerDialog(this, Telvimex.AccuChekConnect.Core.Time.FromDateTimeWrapper(ViewModel.LogBookEntryViewModel.Data.Timestamp.ToTimeZone(ViewModel.LogBookEntryViewModel.Data.TimeZone)),
                selectedTime =>
                {
                    ViewModel.LogBookEntryViewModel.Data.Timestamp = ViewModel.LogBookEntryViewModel.Data.Timestamp.ToTimeZone(ViewModel.LogBookEntryViewModel.Data.TimeZone)
                            .Mutate(hour: selectedTime.Hours, minute: selectedTime.Minutes);
                }).Show();
        }

        void LoadDateTimeFromViewModel()
        {
            // Re-formats the date text on every timestamp change. The offset label is hidden when
            // the entry's zone is the current zone; otherwise it shows the entry's formatted zone.
            Bindings.OneWayBind(ViewModel.LogBookEntryViewModel.Data, entry => entry.Timestamp, timestamp =>
            {
                _dateButton.Text = UIDateTimeFormatter.DateTimeWrapperToDateString(timestamp.ToTimeZone(ViewModel.LogBookEntryViewModel.Data.TimeZone));
                if (ViewModel.LogBookEntryViewModel.IsCurrentTimeZone)
                {
                    _timezoneOffsetLabel.Visibility = ViewStates.Gone;
                }
                else
                {
                    _timezoneOffsetLabel.Visibility = ViewStates.Visible;
                    var tz = UIDateTimeFormatter.GetFormattedTimeZone(timestamp, ViewModel.LogBookEntryViewModel.Data.TimeZone);
                    _timezoneOffsetLabel.Text = String.Format(AppResources.CurrentTimezoneEncoding, tz);
                }
            });

            // The time text is formatted with the entry's time zone, so it matches the date text
            // above.
            Bindings.OneWayBind(ViewModel.LogBookEntryViewModel.Data, entry => entry.Timestamp, timestamp =>
            {
                _timeButton.Text = UIDateTimeFormatter.DateTimeWrapperToTimezonedTimeString(timestamp, ViewModel.LogBookEntryViewModel.Data.TimeZone);
            });

            Bindings.OneWayBind(ViewModel, vm => vm.CanEditDateTime, canEditDateTime =>
            {
                // One flag enables or disables both pickers together.
                _dateButton.Enabled = _timeButton.Enabled = canEditDateTime;
            });
        }

        /// <summary>
        /// Every widget is constructed and later initialized, but only the fields listed in
        /// FieldOrder are attached to the layout. Fields not listed stay detached.
        /// </summary>
        void InflateEntryWidgets()
        {
            _bgEventField = FindViewById<BgEventField>(Resource.Id.add_entry_mandatory_mealtime);
            _bgInputFieldCell = FindViewById<BgInputField>(Resource.Id.add_entry_bg_result);

            _mealInfoWidget = new MealInfoWidget(Context);
            _insulinWidget = new InsulinWidget(Context);
            _exerciseWidget = new ExerciseWidget(Context);
            _healthEventWidget = new EntrySelectionWidget(Context);
            _energyLevelWidget = new EnergyLevelWidget(Context);
            _medicationWidget = new EntrySelectionWidget(Context);
            _bloodPressureWidget = new BloodPressureWidget(Context);
            _weightWidget = new WeightWidget(Context);
            _notesWidget = new EntrySelectionWidget(Context);
            _pictureWidget = new PictureWidget(Context);

            // See Add Entry: Configurable Data Fields IS-AND

            // Dynamically add fields in order specified by the view model
            foreach (var field in ViewModel.LogBookEntryViewModel.FieldOrder)
            {
                switch (field)
                {
                    // See Add Entry: Configurable Data Fields IS Bullet 5.2
                    case LogBookEntryField.Meal:
                        _mainLayout.AddView(_mealInfoWidget);
                        break;
                    case LogBookEntryField.Insulin:
                        _mainLayout.AddView(_insulinWidget);
                        break;
                    case LogBookEntryField.Exercise:
                        _mainLayout.AddView(_exerciseWidget);
                        break;
                    case LogBookEntryField.HealthState:
                        _mainLayout.AddView(_healthEventWidget);
                        break;
                    case LogBookEntryField.EnergyLevel:
                        _mainLayout.AddView(_energyLevelWidget);
                        break;
                    case LogBookEntryField.Medication:
                        _mainLayout.AddView(_medicationWidget);
                        break;
                    case LogBookEntryField.BloodPressure:
                        _mainLayout.AddView(_bloodPressureWidget);
                        break;
                    case LogBookEntryField.Weight:
                        _mainLayout.AddView(_weightWidget);
                        break;
                    case LogBookEntryField.Notes:
                        _mainLayout.AddView(_notesWidget);
                        break;
                    case LogBookEntryField.Picture:
                        _mainLayout.AddView(_pictureWidget);
                        break;
                    default:
                        // Unkown for this view, do nothing
                        break;
                }
            }
        }

        /// <summary>
        /// Asks for a single-line name of at most 40 characters. onAdd receives the
        /// whitespace-compressed text, and onCancel runs on the Cancel button or when the dialog is
        /// cancelled.
        /// </summary>
        public static void NewEventDialog(Activity activity, string popupTitle, string emptyErrorMessage, Action<string> onAdd, Action onCancel)
        {
            EditText eventTitle = new EditText(activity) {Hint = AppResources.EventDialogNameHint};
            eventTitle.SetSingleLine();
            eventTitle.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(40) });

            AlertDialog dialog =
                new AlertDialog.Builder(activity)
                    .SetTitle(popupTitle)
                    .SetView(eventTitle)
                    .SetPositiveButton(AppResources.AddMenuSave, (x, y) => { })
                    .SetNegativeButton(AppResources.AddMenuCancel, (x, y) => onCancel())
                    .SetOnCancelListener(DialogCancelListener.New(onCancel))
                    .Create();
            dialog.SetOnShowListener(DialogShowListener.New((dialogInterface) =>
            {
                var d = ((AlertDialog)dialogInterface);
                d.GetButton((int)DialogButtonType.Positive).SetOnClickListener(ClickListener.New(v =>
                    {
                        // A blank name shows the error toast and keeps the dialog open. It closes
                        // only after a valid name is passed to onAdd.
                        if (string.IsNullOrWhiteSpace(eventTitle.Text))
                        {
                            Toast.MakeText(activity, emptyErrorMessage, ToastLength.Short).Show();
                            return;
                        }

                        onAdd(eventTitle.Text.WhitespaceCompress());
                        activity.HideKeyboard(eventTitle);

                        dialogInterface.Dismiss();
                    }));
            }));

            dialog.Show();
        }

        /// <summary>
        /// The sign of currentEventValue picks the direction, and its magnitude fills the picker.
        /// For example, -15 selects Decrease with 15, and 20 selects Increase with 20. A value of 0
        /// falls back to incrementWhenZero.
        /// </summary>
        public static void EditEventForAdvisorDialog(Activity activity, string popupTitle, Action<int, string> onAdd, Action onCancel,
                                                             string currentEventTitle, int currentEventValue, bool incrementWhenZero)
        {
            // The error message is empty here, while the hidden title field still holds
            // currentEventTitle. That title is what the Set handler checks.
            DisplayEventForAdvisorDialog(activity, popupTitle, string.Empty, onAdd, onCancel, currentEventValue == 0 ? incrementWhenZero : currentEventValue > 0, currentEventTitle, Math.Abs(currentEventValue), isEdit: true);
        }

        /// <summary>
        /// Starts with an empty title and the picker at 0. isIncreaseInitially chooses which radio
        /// button starts checked.
        /// </summary>
        public static void NewEventForAdvisorDialog(Activity activity, string popupTitle, string emptyErrorMessage,
                                                    Action<int, string> onAdd, Action onCancel, bool isIncreaseInitially)
        {
            DisplayEventForAdvisorDialog(activity, popupTitle, emptyErrorMessage, onAdd, onCancel, isIncreaseInitially, string.Empty, Math.Abs(0));
        }

        static void DisplayEventForAdvisorDialog(Activity activity, string popupTitle, string emptyErrorMessage,
                                                    Action<int, string> onAdd, Action onCancel, bool isIncreaseInitially,
                                                    string eventTitle, int eventValue, bool isEdit = false )
        {
            View dialog = LayoutInflater.From(activity).Inflate(Resource.Layout.dialog_entry_healthevent_input, null);

            var eventTitleTextField = (EditText)dialog.FindViewById(Resource.Id.add_entry_healthevent_entry);
            eventTitleTextField.Text = eventTitle;
            eventTitleTextField.Hint = AppResources.EventDialogNameHint;
            eventTitleTextField.SetSingleLine();
            // In edit mode the name cannot be changed. The field is hidden but keeps its text.
            if (isEdit)
            {
                eventTitleTextField.Visibility=ViewStates.Gone;
            }
            eventTitleTextField.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(40) });

            dialog.FindViewById<TextView>(Resource.Id.add_entry_healthevent_percent).Text = AppResources.PercentSign;
            dialog.FindViewById<Button>(Resource.Id.add_entry_health_event_add).Text = AppResources.Add;
            dialog.FindViewById<Button>(Resource.Id.add_entry_health_event_cancel).Text = AppResources.CancelButton;

            var numberPicker = (NumberPicker)dialog.FindViewById(Resource.Id.advisor_event_number_picker);
            // The picker only offers the magnitude, from 0 to 50. Direction comes from the two
            // radio buttons.
            numberPicker.MaxValue = 50;
            numberPicker.MinValue = 0;
            numberPicker.Value = eventValue;
            // Stops the picker's inner text field from taking focus, so the value is changed only
            // by scrolling.
            numberPicker.DescendantFocusability = DescendantFocusability.BlockDescendants;

            var increaseOption = (RadioButton)dialog.FindViewById(Resource.Id.increase_option);
            increaseOption.Text = AppResources.Increase;
            // The two options are set to opposite states, so exactly one direction starts checked.
            increaseOption.Checked = isIncreaseInitially;

            var decreaseOption = (RadioButton)dialog.FindViewById(Resource.Id.decrease_option);
            decreaseOption.Text = AppResources.Decrease;
            decreaseOption.Checked = !isIncreaseInitially;

            var alertDialog =
                         new AlertDialog.Builder(activity)
                             .SetView(dialog)
                             .SetTitle(popupTitle)
                             .SetPositiveButton(AppResources.Set, (x, y) => { })
                             .SetNegativeButton(AppResources.AddMenuCancel, (x, y) => onCancel())
                             .SetOnCancelListener(DialogCancelListener.New(onCancel))
                             .Create();
            alertDialog.SetOnShowListener(DialogShowListener.New((dialogInterface) =>
            {
                var d = ((AlertDialog)dialogInterface);
                d.GetButton((int)DialogButtonType.Positive).SetOnClickListener(ClickListener.New(x =>
                {
                    if (string.IsNullOrWhiteSpace(eventTitleTextField.Text))
                    {
                        Toast.MakeText(activity, emptyErrorMessage, ToastLength.Short).Show();
                        return;
                    }

                    // Decrease makes the value negative. For example, Decrease with 10 gives -10,
                    // and Increase with 10 gives 10.
                    int signedValue = increaseOption.Checked ? numberPicker.Value : numberPicker.Value * -1;
                    onAdd(signedValue, eventTitleTextField.Text.WhitespaceCompress());
                    activity.HideKeyboard(eventTitleTextField);

                    dialogInterface.Dismiss();
                }));
            }));

            alertDialog.Show();
        }

        /// <summary>
        /// Writes the bitmap from the result's "data" extra over the file at the stored image URI,
        /// in PNG format. PNG is lossless, so the quality argument of 100 has no effect.
        /// </summary>
        void SaveImageData(Intent data)
        {
            try
            {
                ContentResolver contentResolver = Context.ContentResolver;
                global::Android.Net.Uri fileUri = global::Android.Net.Uri.Parse(_imageUrl);
                // Without a "data" extra the file is left as the camera wrote it. The output
                // stream is not disposed if Compress throws. Any failure is only logged.
                Bitmap imageBitmap = data.Extras.GetParcelable("data") as Bitmap;
                if (imageBitmap == null) return;
                Stream outStream = contentResolver.OpenOutputStream(fileUri);
                imageBitmap.Compress(Bitmap.CompressFormat.Png, 100, outStream);
                outStream.Flush();
                outStream.Close();
            }
            catch (Exception ex)
            {
                Telvimex.Logging.Logger.Log<AddEntryActivity>("Failure while saving image: " + _imageUrl, ex);
            }
        }
    }
}
