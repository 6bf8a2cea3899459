// Stand-in for android.app.AlertDialog and its Builder: a dialog of a title, a message or custom view, a
// list of items (plain, single or multiple choice) and up to three buttons (ids android:id/button1–3), made
// of real views so the host can read and tap them. A button click runs its handler, then dismisses the
// dialog (unless the app replaced the button's click listener, as on Android).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// The Builder fills one AlertDialog's fields, and OnCreate turns them into views: title and
    /// message texts, the custom view, a ListView over the items, and a bar holding one button per
    /// configured button. Item clicks go through ItemClicked, which keeps the checked state
    /// according to the choice mode. DatePickerDialog and TimePickerDialog use a picker as the
    /// custom view and set OK and Cancel buttons.
    /// </summary>
    public class AlertDialog : Dialog
    {
        sealed class ButtonSpec
        {
            public string Text;
            public Action<IDialogInterface, int> Handler;
        }

        readonly Dictionary<DialogButtonType, ButtonSpec> buttons = new Dictionary<DialogButtonType, ButtonSpec>();
        string message;
        View customView;
        string[] items;
        bool[] checkedItems;
        int checkedItem = -1;
        ChoiceMode choiceMode;
        Action<IDialogInterface, int> itemHandler;
        Action<IDialogInterface, int, bool> multiChoiceHandler;
        TextView titleView;
        TextView messageView;

        protected AlertDialog(Context context)
            : base(context)
        {
        }

        protected AlertDialog(Context context, int themeResId)
            : base(context, themeResId)
        {
        }

        public ListView ListView { get; private set; }

        public override void SetTitle(string title)
        {
            base.SetTitle(title);
            if (titleView != null)
            {
                titleView.Text = title;
                titleView.Visibility = string.IsNullOrEmpty(title) ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        public void SetMessage(string message)
        {
            this.message = message;
            if (messageView != null)
            {
                messageView.Text = message;
                messageView.Visibility = string.IsNullOrEmpty(message) ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        public void SetView(View view)
        {
            customView = view;
        }

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttons[(DialogButtonType)whichButton] = new ButtonSpec { Text = text, Handler = (d, w) => handler?.Invoke(d, new DialogClickEventArgs(w)) };
        }

        /// <summary>The button for DialogButtonType.Positive, Negative or Neutral (made in OnCreate), or null.</summary>
        public Button GetButton(int whichButton)
        {
            switch ((DialogButtonType)whichButton)
            {
                case DialogButtonType.Positive: return FindViewById<Button>(Android.Resource.Id.Button1);
                case DialogButtonType.Negative: return FindViewById<Button>(Android.Resource.Id.Button2);
                case DialogButtonType.Neutral: return FindViewById<Button>(Android.Resource.Id.Button3);
                default: return null;
            }
        }

        /// <summary>Builds the dialog's views: title, message, custom view, item list and buttons.</summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            titleView = new TextView(Context) { Id = Android.Resource.Id.Title, Text = Title };
            titleView.Visibility = string.IsNullOrEmpty(Title) ? ViewStates.Gone : ViewStates.Visible;
            root.AddView(titleView);
            messageView = new TextView(Context) { Id = Android.Resource.Id.Message, Text = message };
            messageView.Visibility = string.IsNullOrEmpty(message) ? ViewStates.Gone : ViewStates.Visible;
            root.AddView(messageView);
            if (customView != null)
            {
                (customView.Parent as ViewGroup)?.RemoveView(customView);
                root.AddView(customView);
            }
            if (items != null)
            {
                ListView = new ListView(Context) { Id = Android.Resource.Id.List, ChoiceMode = choiceMode };
                ListView.Adapter = new ItemAdapter(this);
                ListView.ItemClick += (sender, e) => ItemClicked(e.Position);
                if (checkedItem >= 0)
                {
                    ListView.SetItemChecked(checkedItem, true);
                }
                root.AddView(ListView);
            }
            var bar = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            AddButton(bar, DialogButtonType.Positive, Android.Resource.Id.Button1);
            AddButton(bar, DialogButtonType.Negative, Android.Resource.Id.Button2);
            AddButton(bar, DialogButtonType.Neutral, Android.Resource.Id.Button3);
            root.AddView(bar);
            SetContentView(root);
        }

        void AddButton(ViewGroup bar, DialogButtonType which, int id)
        {
            if (!buttons.TryGetValue(which, out var spec))
            {
                return;
            }
            var button = new Button(Context) { Id = id, Text = spec.Text };
            button.SetOnClickListener(new ButtonClick(this, which, spec));
            bar.AddView(button);
        }

        sealed class ButtonClick : Java.Lang.Object, View.IOnClickListener
        {
            readonly AlertDialog dialog;
            readonly DialogButtonType which;
            readonly ButtonSpec spec;

            public ButtonClick(AlertDialog dialog, DialogButtonType which, ButtonSpec spec)
            {
                this.dialog = dialog;
                this.which = which;
                this.spec = spec;
            }

            public void OnClick(View v)
            {
                spec.Handler?.Invoke(dialog, (int)which);
                dialog.Dismiss();
            }
        }

        void ItemClicked(int position)
        {
            switch (choiceMode)
            {
                case ChoiceMode.Multiple:
                    checkedItems[position] = !checkedItems[position];
                    ((ICheckable)ListView.GetChildAt(position)).Checked = checkedItems[position];
                    multiChoiceHandler?.Invoke(this, position, checkedItems[position]);
                    break;
                case ChoiceMode.Single:
                    checkedItem = position;
                    itemHandler?.Invoke(this, position);
                    break;
                default:
                    itemHandler?.Invoke(this, position);
                    Dismiss();
                    break;
            }
        }

        /// <summary>The list's items: check boxes in a multiple-choice list, checked texts otherwise.</summary>
        sealed class ItemAdapter : BaseAdapter<string>
        {
            readonly AlertDialog dialog;

            public ItemAdapter(AlertDialog dialog)
            {
                this.dialog = dialog;
            }

            public override string this[int position]
            {
                get { return dialog.items[position]; }
            }

            public override int Count
            {
                get { return dialog.items.Length; }
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var view = new CheckedTextView(dialog.Context) { Id = Android.Resource.Id.Text1, Text = dialog.items[position] };
                view.Checked = dialog.choiceMode == ChoiceMode.Multiple ? dialog.checkedItems[position] : position == dialog.checkedItem;
                return view;
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context)
                : this(context, 0)
            {
            }

            public Builder(Context context, int themeResId)
            {
                Context = context;
                dialog = new AlertDialog(context, themeResId);
            }

            public Context Context { get; }

            public Builder SetTitle(string title)
            {
                dialog.SetTitle(title);
                return this;
            }

            public Builder SetTitle(int titleId)
            {
                return SetTitle(Context.Resources.GetString(titleId));
            }

            public Builder SetMessage(string message)
            {
                dialog.SetMessage(message);
                return this;
            }

            public Builder SetMessage(int messageId)
            {
                return SetMessage(Context.Resources.GetString(messageId));
            }

            public Builder SetIcon(int iconId)
            {
                // The icon id is ignored and no icon view is made; Android shows the icon in the
                // title area.
                return this;
            }

            public Builder SetView(View view)
            {
                dialog.SetView(view);
                return this;
            }

            public Builder SetView(int layoutResId)
            {
                dialog.SetView(LayoutInflater.From(Context).Inflate(layoutResId, null));
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                dialog.SetCancelable(cancelable);
                return this;
            }

            Builder Button(DialogButtonType which, string text, Action<IDialogInterface, int> handler)
            {
                dialog.buttons[which] = new ButtonSpec { Text = text, Handler = handler };
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return Button(DialogButtonType.Positive, text, (d, w) => handler?.Invoke(d, new DialogClickEventArgs(w)));
            }

            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener)
            {
                return Button(DialogButtonType.Positive, text, (d, w) => listener?.OnClick(d, w));
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetPositiveButton(Context.Resources.GetString(textId), handler);
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return Button(DialogButtonType.Negative, text, (d, w) => handler?.Invoke(d, new DialogClickEventArgs(w)));
            }

            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener)
            {
                return Button(DialogButtonType.Negative, text, (d, w) => listener?.OnClick(d, w));
            }

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetNegativeButton(Context.Resources.GetString(textId), handler);
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return Button(DialogButtonType.Neutral, text, (d, w) => handler?.Invoke(d, new DialogClickEventArgs(w)));
            }

            public Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener)
            {
                return Button(DialogButtonType.Neutral, text, (d, w) => listener?.OnClick(d, w));
            }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                return Items(items, ChoiceMode.None, (d, w) => handler?.Invoke(d, new DialogClickEventArgs(w)));
            }

            public Builder SetItems(string[] items, IDialogInterfaceOnClickListener listener)
            {
                return Items(items, ChoiceMode.None, (d, w) => listener?.OnClick(d, w));
            }

            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.checkedItem = checkedItem;
                return Items(items, ChoiceMode.Single, (d, w) => handler?.Invoke(d, new DialogClickEventArgs(w)));
            }

            public Builder SetSingleChoiceItems(string[] items, int checkedItem, IDialogInterfaceOnClickListener listener)
            {
                dialog.checkedItem = checkedItem;
                return Items(items, ChoiceMode.Single, (d, w) => listener?.OnClick(d, w));
            }

            public Builder SetMultiChoiceItems(string[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler)
            {
                dialog.checkedItems = checkedItems ?? new bool[items.Length];
                dialog.multiChoiceHandler = (d, w, c) => handler?.Invoke(d, new DialogMultiChoiceClickEventArgs(w, c));
                return Items(items, ChoiceMode.Multiple, null);
            }

            public Builder SetMultiChoiceItems(string[] items, bool[] checkedItems, IDialogInterfaceOnMultiChoiceClickListener listener)
            {
                dialog.checkedItems = checkedItems ?? new bool[items.Length];
                dialog.multiChoiceHandler = (d, w, c) => listener?.OnClick(d, w, c);
                return Items(items, ChoiceMode.Multiple, null);
            }

            Builder Items(string[] items, ChoiceMode mode, Action<IDialogInterface, int> handler)
            {
                dialog.items = items;
                dialog.choiceMode = mode;
                dialog.itemHandler = handler;
                return this;
            }

            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener)
            {
                dialog.SetOnCancelListener(listener);
                return this;
            }

            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener)
            {
                dialog.SetOnDismissListener(listener);
                return this;
            }

            /// <summary>The dialog, created (its views made) but not shown.</summary>
            public AlertDialog Create()
            {
                // The builder holds a single dialog, so every call returns the same instance, and
                // later setter calls change its fields; Android makes a new dialog on each call.
                // The views also exist at once here, so GetButton works before Show, whereas on
                // Android it gives null until the dialog is shown.
                dialog.EnsureCreated();
                return dialog;
            }

            public AlertDialog Show()
            {
                var created = Create();
                created.Show();
                return created;
            }
        }
    }

    public class DatePickerDialog : AlertDialog, DatePicker.IOnDateChangedListener
    {
        public interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int month, int dayOfMonth)
            {
                Year = year;
                Month = month;
                DayOfMonth = dayOfMonth;
            }

            public int Year { get; }

            /// <summary>The month, from 0 as in Java.</summary>
            public int Month { get; }

            public int DayOfMonth { get; }

            public DateTime Date
            {
                get { return new DateTime(Year, Month + 1, DayOfMonth); }
            }
        }

        readonly Action<int, int, int> onDateSet;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : this(context, 0, callBack, year, monthOfYear, dayOfMonth)
        {
        }

        public DatePickerDialog(Context context, int theme, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : this(context, theme, (y, m, d) => callBack?.Invoke(null, new DateSetEventArgs(y, m, d)), year, monthOfYear, dayOfMonth)
        {
        }

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth)
            : this(context, 0, (Action<int, int, int>)null, year, month, dayOfMonth)
        {
            onDateSet = (y, m, d) => listener?.OnDateSet(DatePicker, y, m, d);
        }

        DatePickerDialog(Context context, int theme, Action<int, int, int> onDateSet, int year, int monthOfYear, int dayOfMonth)
            : base(context, theme)
        {
            this.onDateSet = onDateSet;
            DatePicker = new DatePicker(context);
            DatePicker.Init(year, monthOfYear, dayOfMonth, this);
            SetView(DatePicker);
            SetButton((int)DialogButtonType.Positive, "OK", (sender, e) => this.onDateSet?.Invoke(DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
            SetButton((int)DialogButtonType.Negative, "Cancel", (sender, e) => Cancel());
        }

        public DatePicker DatePicker { get; }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            DatePicker.UpdateDate(year, month, dayOfMonth);
        }

        public virtual void OnDateChanged(DatePicker view, int year, int month, int dayOfMonth)
        {
        }
    }

    public class TimePickerDialog : AlertDialog, TimePicker.IOnTimeChangedListener
    {
        public interface IOnTimeSetListener
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; }

            public int Minute { get; }
        }

        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView)
            : this(context, 0, callBack, hourOfDay, minute, is24HourView)
        {
        }

        public TimePickerDialog(Context context, int theme, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView)
            : base(context, theme)
        {
            TimePicker = new TimePicker(context);
            TimePicker.SetIs24HourView(is24HourView);
            TimePicker.PickTime(hourOfDay, minute);
            TimePicker.SetOnTimeChangedListener(this);
            SetView(TimePicker);
            SetButton((int)DialogButtonType.Positive, "OK", (sender, e) => callBack?.Invoke(this, new TimeSetEventArgs(TimePicker.Hour, TimePicker.Minute)));
            SetButton((int)DialogButtonType.Negative, "Cancel", (sender, e) => Cancel());
        }

        public TimePicker TimePicker { get; }

        public void UpdateTime(int hourOfDay, int minuteOfHour)
        {
            TimePicker.PickTime(hourOfDay, minuteOfHour);
        }

        public virtual void OnTimeChanged(TimePicker view, int hourOfDay, int minute)
        {
        }
    }
}
