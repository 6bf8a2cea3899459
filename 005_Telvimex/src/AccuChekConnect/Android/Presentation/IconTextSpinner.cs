/*
 * A spinner whose rows show an optional icon beside text, and that reports the selected position,
 * not the item, to a callback. Initialize sets the adapter and stores the callback. The
 * ItemSelected handler is wired in the constructor and does nothing until Initialize has stored a
 * callback.
 */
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
    public class IconTextSpinner : Spinner
    {
        private Action<int> _selectedItemCallback = null;

        /// <summary>
        /// This is the only constructor shown, the one that takes layout attributes.
        /// </summary>
        public IconTextSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {   
            ItemSelected += IconTextSpinner_ItemSelected;
        }

        private void IconTextSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if(_selectedItemCallback != null)
                _selectedItemCallback(e.Position);
        }

        public void Initialize<T>(Activity activity, List<ImagePickerItem<T>> availableValues, Action<int> onSelectedSetter)
        {
            var impSetter = new Action<View, ImagePickerItem<T>>((view, item) =>
            {
                var icon = view.FindViewById<ImageView>(Resource.Id.image_pick_list_item_icon);
                var display = view.FindViewById<TextView>(Resource.Id.image_pick_list_item_text);
                
                // Cleared first so an item with no ResourceId shows no icon, whatever image the
                // view held before.
                icon.SetImageDrawable(null);
                if (item.ResourceId.HasValue)
                {
                    icon.SetImageResource(item.ResourceId.Value);
                }
                display.Text = item.Display;                
            });
            Adapter = GenericAdapter.Custom(activity, availableValues, Resource.Layout.ImagePickerListItem, impSetter);            
            _selectedItemCallback = onSelectedSetter;
        }
    }
}
