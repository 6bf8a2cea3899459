using Telvimex.AccuChekConnect.Core.Configuration;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// Resolver for insulin instances
    /// </summary>
    public class Insulins
    {
        /// <summary>
        /// Returns the insulin with the given id.
        /// </summary>
        /// <param name="insulinId">the insulin id to find.</param>
        /// <returns>the insulin instance.</returns>
        public InsulinType ForId(int insulinId)
        {
            // Delegates to the configuration, so its handling of unknown ids applies here as well.
            return InsulinConfiguration.ForId(insulinId);
        }
    }
}
