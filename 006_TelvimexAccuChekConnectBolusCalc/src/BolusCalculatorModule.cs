/*
 * Provides the Android-side implementations that the base module asks for. It supplies an
 * integrity-tests provider built from the resolved Android context and the two platform bolus
 * calculators. Each call constructs a new instance.
 */
using Autofac;
using Telvimex.AccuChekConnect.BolusCalculator.Integrity;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    public class BolusCalculatorModule : BolusCalculatorModuleBase
    {
        protected override IProvideIntegrityTests ResolveRegressionTestsProvider(IComponentContext context)
        {
            // The Android context comes from the container, so it must already be registered when
            // this is resolved.
            return new IntegrityTestsProvider(context.Resolve<Android.Content.Context>());
        }

        protected override IPlatformBolusCalculator1 ResolveCalculator1(IComponentContext context)
        {
            return new PlatformBolusCalculator1();
        }

        protected override IPlatformBolusCalculator2 ResolveCalculator2(IComponentContext context)
        {
            return new PlatformBolusCalculator2();
        }
    }
}
