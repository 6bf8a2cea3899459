/*
 * The eight menu entries that IMenuViewModelFactory can turn into a menu view model.
 */
namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    public enum MenuItem
    {
        Settings,
        Instructions,
        PullFromMeter,
        PushToWeb,
        Trend,
        StructuredTests,
        JumpToDate,
        Diary,
    }
}
