/*
 * Empty screen view model; all its behaviour comes from ScreenViewModel.
 */
namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class HiLoDetailsViewModel : ScreenViewModel
    {
    }
}
