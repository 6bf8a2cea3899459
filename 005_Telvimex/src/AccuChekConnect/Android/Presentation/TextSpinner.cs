using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.JavaHelpers;
using Telvimex.AccuChekConnect.Presentation;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    public class TextSpinner : Spinner
    {
        public TextSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected TextSpinner(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public void Initialize<T>(Activity activity, List<PickerItem<T>> availableValues, Action<T> onSelected, T initialSelection = default(T))
        {
            // Find the index of the default value and then set it to be the default
            // We do this search and clamping because otherwise the initial index is 0
            // and there's no guarantee that there's a valid selection at index 0
            int selectedIndex = EqualityComparer<T>.Default.Equals(initialSelection, default(T)) ?
                0 : Math.Max(availableValues.FindIndex(p => p.Value.Equals(initialSelection)), 0);
            UpdatePickerItems(activity, availableValues);
            // The selection is set before the handler is attached, so the initial selection does
            // not call onSelected.
            SetSelection(selectedIndex);
            ItemSelected += (sender, args) => onSelected(SelectedItem.FromJavaLangObject<PickerItem<T>>().Value);
        }

        /// <summary>
        /// Replacing the adapter resets the selection, so callers need to call SetSelection again.
        /// </summary>
        public void UpdatePickerItems<T>(Activity activity, List<PickerItem<T>> availableValues)
        {
            var impSetter = new Action<View, PickerItem<T>>((view, item) =>
            {
                var display = view.FindViewById<TextView>(Resource.Id.image_pick_list_item_text);
                display.Text = item.Display;
            });
            Adapter = GenericAdapter.Custom(activity, availableValues, Resource.Layout.TextPickerListItem, impSetter);
        }
    }
}
