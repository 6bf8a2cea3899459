/*
 * Shows one message about two target ranges, bg and app, each passed as low then high.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Navigation
{
    public interface ITargetRangeNavigator : IBaseNavigator
    {
        void ShowTargetRangeMessage(Bg bgTargetLow, Bg bgTargetHigh, Bg appTargetLow, Bg appTargetHigh);
    }
}
