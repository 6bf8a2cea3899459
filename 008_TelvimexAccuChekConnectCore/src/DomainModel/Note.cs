/*
 * A note's text with its creation time and a limit of ten.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public class Note
    {
        public string Text { get; set; }
        public DateTimeWrapper Created { get; set; }

        public const int Limit = 10;
    }
}
