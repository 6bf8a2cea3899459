/*
 * Manages the photos attached to a log book entry and the list of tags a photo can carry.
 * SetLogBookEntry stores the entry, exposes its picture collection and fills the tag picker for
 * the given mode, while SetData refills only the picker. TryAddingPicture checks the meal limit,
 * then a taken non-meal tag, then the total limit, with a dialog for each block; TryDeletePicture
 * asks for confirmation first.
 */
namespace Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Core;
    using Core.Collections;
    using Core.DomainModel;
    using Localization.App;
    using MapPictureEntry = Core.DomainModel.Picture.PictureType;

    public class PicturesViewModel : ViewModelBase, IAcceptData<DataEntryMode> 
    {
        private readonly IDialogBuilder _dialogBuilder;

        private LogBookEntry _logBookEntry;

        private IReadOnlyItemTrackingCollection<Picture> _pictures;

        public IReadOnlyItemTrackingCollection<PickerItem<MapPictureEntry>> PictureTypeValues
        {
            get { return _pictureTypeValues; }
        }

        public IReadOnlyItemTrackingCollection<Picture> Pictures
        {
            get { return _pictures; }
            private set
            {
                this.RaiseAndSetIfChanged(ref _pictures, value);
            }
        }

        public PicturesViewModel(IDialogBuilder dialogBuilder)
        {
            _dialogBuilder = dialogBuilder;
        }

        public void SetLogBookEntry(LogBookEntry entry, DataEntryMode dataEntryMode)
        {
            _logBookEntry = entry;
            Pictures = _logBookEntry.Pictures;
            SetDataEntryMode(dataEntryMode);
        }

        private void SetDataEntryMode(DataEntryMode mode)
        {
            // In recommendation details mode only the four flagged tags are offered (medications,
            // weight, blood pressure, notes); every other mode offers all eight.
            if(mode == DataEntryMode.RecommendationAdditionalDetails)
            {
                _pictureTypeValues.Replace(BuildPickerItems(_allPickerItems.Where(pickerInfo => pickerInfo.ShowOnRecommendationDetails)));
            }
            else
            {
                _pictureTypeValues.Replace(BuildPickerItems(_allPickerItems));
            }
        }

        public async Task<bool> TryDeletePicture(Picture picture)
        {
            var result = await _dialogBuilder.ShowConfirmOrCancelDialog(
               AppResources.PictureConfirmRemoval,
               AppResources.PictureConfirmRemovalMessage,
               AppResources.Yes,
               AppResources.No);
            
            // Any result other than Cancel goes on to delete the picture.
            if (result == ConfirmCancelDialogResult.Cancel)
            {
                return false;
            }

            _logBookEntry.RemovePicture(picture);
            
            return true;
        }

        public async Task<AddPictureResult> TryAddingPicture(Picture picture, bool showDialogIfSlotTaken = true)
        {
            // Meal photos are checked first, so a fourth meal photo is refused with an alert
            // before any other rule runs.
            if (IsMealSlotFull(picture))
            {
                _dialogBuilder.ShowAlert(null, AppResources.EntryMaxMealPhotoLimit, AppResources.OkButton);
                return AddPictureResult.Error;
            }

            // When the caller passes false, a taken tag gets no dialog and the picture continues
            // to the total-count check and may be added next to the existing one.
            if (IsSlotAlreadyTaken(picture) && showDialogIfSlotTaken)
            {
                var result = await _dialogBuilder.ShowConfirmOrCancelDialog(
                    null, 
                    string.Format(AppResources.EntryMaxPhotoLimit, PictureTypeValues.Single(p => p.Value == picture.AssociatedEntry).Display), 
                    AppResources.EntryReplacePhoto, 
                    AppResources.EntryAnotherTag);

                if (result == ConfirmCancelDialogResult.Confirm)
                {
                    // The first picture with the same tag is removed before the new one is added,
                    // and this path returns before the total-count check.
                    _logBookEntry.RemovePicture(_logBookEntry.Pictures.First(existingPicture => existingPicture.AssociatedEntry == picture.AssociatedEntry));
                    _logBookEntry.AddPicture(picture);

                    return AddPictureResult.Success;
                }
                // Any answer other than confirm returns Retry with the entry unchanged.
                return AddPictureResult.Retry;
            }
            if (AlreadyAtMaxPictureCount())
            {
                _dialogBuilder.ShowAlert(null, AppResources.EntryMaxTotalPhotoLimit, AppResources.OkButton);
                return AddPictureResult.Error;
            }

            _logBookEntry.AddPicture(picture);
            return AddPictureResult.Success;
        }

        private bool AlreadyAtMaxPictureCount()
        {
            // The total cap is six pictures of any tag, meal photos included.
            return _logBookEntry.Pictures.Count == 6;
        }

        private bool IsSlotAlreadyTaken(Picture picture)
        {
            // Meal photos never count as taking a slot, since up to three may share the meal tag;
            // every other tag holds one picture.
            return Picture.IsNotMeal(picture) &&
                    _logBookEntry.Pictures.Any(p => p.AssociatedEntry == picture.AssociatedEntry);
        }

        private bool IsMealSlotFull(Picture picture)
        {
            if (Picture.IsMeal(picture))
            {
                // Counts only pictures tagged Meal; with two meal photos and four others, a new
                // meal photo passes this check but then hits the six-picture cap.
                return _logBookEntry.Pictures.Count(p => p.AssociatedEntry == MapPictureEntry.Meal) == 3;
            }

            return false;
        }

        private IEnumerable<PickerItem<MapPictureEntry>> BuildPickerItems(IEnumerable<PickerItemInfo> itemsInfo)
        {
            return itemsInfo.Select(info => new PickerItem<MapPictureEntry>(info.PictureType, info.DisplayText));
        }

        /// <summary>
        /// Swaps the tag picker for a new mode without touching the stored entry or its pictures.
        /// </summary>
        void IAcceptData<DataEntryMode>.SetData(DataEntryMode viewModel)
        {
            SetDataEntryMode(viewModel);
        }

        /// <summary>
        /// Describes one tag: its picture type, its label and whether it is shown in recommendation
        /// details mode.
        /// </summary>
        private class PickerItemInfo
        {

            public MapPictureEntry PictureType { get; private set; } 
            public string DisplayText { get; private set; }
            public bool ShowOnRecommendationDetails { get; private set; }

            public PickerItemInfo(MapPictureEntry pictureType, string displayText, bool showOnRecommendationDetails)
            {
                PictureType = pictureType;
                DisplayText = displayText;
                ShowOnRecommendationDetails = showOnRecommendationDetails;
            }
        }

        /// <summary>
        /// Readonly and refilled in place by Replace, so PictureTypeValues always hands out the
        /// same collection instance.
        /// </summary>
        private readonly ItemTrackingObservableCollection<PickerItem<MapPictureEntry>> _pictureTypeValues = new ItemTrackingObservableCollection<PickerItem<MapPictureEntry>>();

        /// <summary>
        /// Master list in picker order; the boolean marks tags kept in recommendation details mode.
        /// </summary>
        private readonly IReadOnlyList<PickerItemInfo> _allPickerItems = new List<PickerItemInfo>
        {
            new PickerItemInfo(MapPictureEntry.Bg, AppResources.BloodGlucose, false),
            new PickerItemInfo(MapPictureEntry.Meal, AppResources.MealTitle, false),
            new PickerItemInfo(MapPictureEntry.Insulin, AppResources.EntryInsulin, false),
            new PickerItemInfo(MapPictureEntry.Medications, AppResources.EntryMedications, true),
            new PickerItemInfo(MapPictureEntry.Exercise, AppResources.EntryExercise, false),
            new PickerItemInfo(MapPictureEntry.Weight, AppResources.EntryWeight, true),
            new PickerItemInfo(MapPictureEntry.BloodPressure, AppResources.EntryBp, true),
            new PickerItemInfo(MapPictureEntry.Notes, AppResources.EntryNotes, true)
        };
    }
}
