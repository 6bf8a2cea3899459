using System.Linq;
using System.Reflection;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using Xunit;

namespace Telvimex.Tests.Localization
{
    public class ResourceTests
    {
        [Fact]
        public void ResourceStringsResolveFromTheirEmbeddedResourcesWithTheCallersPlaceholders()
        {
            // TimeBlockValidator formats the range limits into this message.
            var range = string.Format(ErrorResources.ErrorBgNotInRange, "70", "180");
            Assert.Contains("70", range);
            Assert.Contains("180", range);

            // A LogicalName that differs from the name a ResourceManager asks for, or a key with no
            // entry, reads as null.
            var missing = typeof(AppResources).Assembly.GetTypes()
                .SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Static)
                    .Where(p => p.PropertyType == typeof(string) && p.GetValue(null) == null)
                    .Select(p => t.Name + "." + p.Name))
                .ToList();
            Assert.Empty(missing);
        }
    }
}
