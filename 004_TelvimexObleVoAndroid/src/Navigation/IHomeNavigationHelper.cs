using System;

namespace Telvimex.ObleVo.Android.Navigation
{
    /// <summary>
    /// Interface for Navigation helper.
    /// </summary>
    public interface IHomeNavigationHelper
    {
        /// <summary>
        /// Gets the type of the home activity.
        /// </summary>
        /// <value>The type of the home activity.</value>
        Type HomeActivityType { get; }
    }
}
