/*
 * Backs the entry pop-up screen: SetData puts the given entry into the wrapped entry view model
 * and looks up the structured test type of the entry's day, using None when the entry has no day
 * id.
 */
using Autofac;
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public class LogBookEntryPopUpViewModel : ScreenViewModel, IAcceptData<LogBookEntry>
    {
        readonly IStructuredTestRepository _structuredTestRepository;
        public LogBookEntryViewModel LogBookEntryViewModel { get; }
        public StructuredTestType StructuredTestType { get; private set; }

        public LogBookEntryPopUpViewModel(LogBookEntryViewModel logBookEntryViewModel, IStructuredTestRepository repo)
        {
            _structuredTestRepository = repo;
            this.StructuredTestType = StructuredTestType.None;
            this.LogBookEntryViewModel = logBookEntryViewModel;
        }

        public void SetData(LogBookEntry entry)
        {
            // Goes through the entry view model's setter, which disposes the previously held entry
            // when the value changes and rebinds to the new one.
            LogBookEntryViewModel.Data = entry;
            if (entry.DayId.HasValue)
            {
                // The lookup result is used without a null check, so a test must exist for every
                // day id an entry carries.
                StructuredTest structuredTest = _structuredTestRepository.GetStructuredTestFromDayId(entry.DayId.Value);
                this.StructuredTestType = structuredTest.Type;
            }
            else
            {
                this.StructuredTestType = StructuredTestType.None;
            }
        }
    }
}
