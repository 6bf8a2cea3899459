/*
 * An Autofac module that wires up the bolus calculator services. It registers the integrity
 * tester, the regression tester and the dual calculator under their interfaces, each resolved as
 * its concrete class from the same context. The two platform calculators and the integrity-test
 * provider come from abstract methods that each concrete subclass must supply.
 */
using Autofac;
using Telvimex.AccuChekConnect.BolusCalculator.Integrity;
using Telvimex.AccuChekConnect.BolusCalculator.Regression;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    public abstract class BolusCalculatorModuleBase : Module
    {

        /// <summary>
        /// Called each time IPlatformBolusCalculator1 is resolved, because the registration below
        /// wraps it in a lambda and sets no sharing scope.
        /// </summary>
        protected abstract IPlatformBolusCalculator1 ResolveCalculator1(IComponentContext context);
        protected abstract IPlatformBolusCalculator2 ResolveCalculator2(IComponentContext context);
        protected abstract IProvideIntegrityTests ResolveRegressionTestsProvider(IComponentContext context);

        protected override void Load(ContainerBuilder builder)
        {
            // Each interface registration asks the context for the concrete class, so that class
            // must itself be resolvable from the container.
            builder.Register(c => c.Resolve<BolusCalculatorIntegrityTester>())
                .As<IBolusCalculatorIntegrityTester>();

            builder.Register(context => context.Resolve<CalculatorRegressionTester>())
                .As<ICalculatorRegressionTester>();

            builder.Register(context => context.Resolve<DualBolusCalculator>())
                .As<IDualBolusCalculator>();

            builder.Register(context => ResolveCalculator1(context))
                .As<IPlatformBolusCalculator1>();

            builder.Register(context => ResolveCalculator2(context))
                .As<IPlatformBolusCalculator2>();

            builder.Register(context => ResolveRegressionTestsProvider(context))
                .As<IProvideIntegrityTests>();
        }
    }
}
