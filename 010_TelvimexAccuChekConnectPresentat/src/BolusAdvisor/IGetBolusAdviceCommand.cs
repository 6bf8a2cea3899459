/*
 * Command whose Execute is told whether navigation started from home.
 */
namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public interface IGetBolusAdviceCommand
    {
        void Execute(bool navigatingFromHome);
    }
}
