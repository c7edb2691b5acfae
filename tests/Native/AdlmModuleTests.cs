/*
 * Checks that the license object refuses checkout and reports "Unknown" for both usage and
 * behavior type.
 */
using AdlmModule;
using Xunit;

namespace Tests.Native
{
    public class AdlmModuleTests
    {
        [Fact]
        public void CheckoutIsRefusedAndProductInformationComesFromTheResources()
        {
            IAdmlLicense license = new NovastarLicense();

            Assert.False(license.Checkout());
            Assert.Equal("Unknown", license.GetUsageType());
            Assert.Equal("Unknown", license.GetBehaviorType());
        }
    }
}
