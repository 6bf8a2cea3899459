using System;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// Marks a field as being used for view injection with an option for specifying a custom resource ID.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectViewAttribute : Attribute
    {
        /// <summary>
        /// Gets the resource ID of the view.
        /// </summary>
        public int ResourceId { get; private set; }

        /// <summary>
        /// The id is the Android resource id of the view that fills the marked field.
        /// </summary>
        public InjectViewAttribute(int resourceId)
        {
            ResourceId = resourceId;
        }
    }
}
