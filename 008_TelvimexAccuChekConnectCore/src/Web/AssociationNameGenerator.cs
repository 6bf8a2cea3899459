/*
 * Builds a default association name from the localized phone or tablet label, picked by the user
 * interface type, plus three characters of a random number.
 */
using System;
using System.Globalization;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public class AssociationNameGenerator : IAssociationNameGenerator
    {
        private static readonly Random _random = new Random();

        private readonly IApplicationMetadata _metadata;

        public AssociationNameGenerator(IApplicationMetadata metadata)
        {
            _metadata = metadata;
        }

        public string CreateName()
        {
            // The value lies in [1000,2000), so its invariant text always has at least four
            // characters; the last three are kept, e.g. 1234.5678 gives "678".
            string uniqueNumber = ((_random.NextDouble() * 1000) + 1000).ToString(CultureInfo.InvariantCulture);
            string shortNumber = uniqueNumber.Substring(uniqueNumber.Length - 3);

            return (_metadata.UserInterfaceType == UserInterfaceType.Phone ? AppResources.MyPhone : AppResources.MyTablet) + shortNumber;
        }
    }
}
