/*
 * A picker item with an optional drawable resource id; when the id is null, IconTextSpinner shows
 * no icon.
 */
using Telvimex.AccuChekConnect.Presentation;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    public class ImagePickerItem<T> : PickerItem<T>
    {
        public int? ResourceId { get; set; }

        public ImagePickerItem(T value, string display, int? resourceId) : base(value, display)
        {
            ResourceId = resourceId;
        }
    }
}
