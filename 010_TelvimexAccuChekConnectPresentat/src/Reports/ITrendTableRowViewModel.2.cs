namespace Telvimex.AccuChekConnect.Presentation.Reports
{
    public interface ITrendTableRowViewModel
    {
        /// <summary>
        /// Header rows are told apart from data rows by this flag.
        /// </summary>
        bool IsHeader { get; }

        /// <summary>
        /// The row calls back into the populator with the method matching its kind.
        /// </summary>
        void Populate(IRowPopulator populator);
    }
}
