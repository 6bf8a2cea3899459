/*
 * Insulin choice for a picker, holding an id, a display name and a slot. The None and Edit
 * properties build a new instance on every read, with ids -1 and -2, so callers compare them by Id
 * or Equals rather than by reference. Equality looks at Id alone.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.ViewModels
{
    public class InsulinTypeViewModel : SelectableViewModel
    {
        private int _id;
        private string _name;
        private InsulinSlotType _slot;

        public static InsulinTypeViewModel None
        {
            get { return new InsulinTypeViewModel { Id = -1, Name = AppResources.EntryInsulinNone }; }
        }

        public static InsulinTypeViewModel Edit
        {
            get { return new InsulinTypeViewModel { Id = -2, Name = AppResources.EditEntry }; }
        }

        public int Id
        {
            get { return _id; }
            set { RaiseAndSetIfChanged(ref _id, value); }
        }

        public string Name
        {
            get { return _name; }
            set { RaiseAndSetIfChanged(ref _name, value); }
        }

        public InsulinSlotType Slot
        {
            get { return _slot; }
            set { RaiseAndSetIfChanged(ref _slot, value); }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type must match, so a subclass instance never equals a base
            // instance even with the same id.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var other = (InsulinTypeViewModel)obj;
            // Name and slot are ignored: two items with id 5 and different names count as equal.
            return Id == other.Id;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (_id.GetHashCode()*397) ^ _slot.GetHashCode();
            }
        }
    }
}
