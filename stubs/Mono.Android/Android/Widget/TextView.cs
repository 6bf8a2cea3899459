// Stand-in for android.widget.TextView and its kin (EditText, Button, CheckedTextView, CompoundButton,
// CheckBox, RadioButton, Switch, RadioGroup): they keep their text, hint, colours, checked state and
// filters, and raise the text-changed, checked-changed and editor-action events; typing (the host's
// TypeText) goes through the key listener and the input filters as a keyboard's input would.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Top = 48,
        Bottom = 80,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        CenterHorizontal = 1,
        Center = 17,
        Start = 8388611,
        End = 8388613,
    }

    public class TextView : View
    {
        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }

            public ImeAction ActionId { get; }

            public KeyEvent Event { get; }
        }

        readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        ICharSequence formatted;
        string text = string.Empty;
        IInputFilter[] filters = new IInputFilter[0];

        public TextView(Context context)
            : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            if (attrs != null)
            {
                // Only text, hint and maxLength are read from the attributes; Android's TextView
                // also applies others such as textSize, textColor, inputType and gravity, which
                // keep their defaults here.
                const string ns = XmlAttributeSet.AndroidNamespace;
                text = ResourceTable.ResolveText(attrs.GetAttributeValue(ns, "text")) ?? string.Empty;
                Hint = ResourceTable.ResolveText(attrs.GetAttributeValue(ns, "hint"));
                var maxLength = attrs.GetAttributeIntValue(ns, "maxLength", -1);
                if (maxLength >= 0)
                {
                    filters = new IInputFilter[] { new InputFilterLengthFilter(maxLength) };
                }
            }
        }

        /// <summary>
        /// The style attribute is ignored here, unlike Android, which takes default attribute
        /// values from it.
        /// </summary>
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        /// <summary>
        /// Both style arguments are ignored here; Android reads defaults from the style attribute
        /// and the style resource.
        /// </summary>
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : this(context, attrs)
        {
        }

        protected TextView(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>The plain text; setting it raises the before, on and after text-changed callbacks.</summary>
        public virtual string Text
        {
            get { return text; }
            set { SetText(value, BufferType.Normal); }
        }

        public void SetText(string value, BufferType type)
        {
            ReplaceText(value ?? string.Empty, type == BufferType.Normal ? null : new SpannableString(value ?? string.Empty));
        }

        /// <summary>Sets text with its spans; as a spannable or editable buffer, a copy the code can add spans to.</summary>
        public void SetText(ICharSequence value, BufferType type)
        {
            ReplaceText(value?.ToString() ?? string.Empty, type == BufferType.Normal || value == null ? value : new SpannableString(value));
        }

        public void SetText(int resid)
        {
            Text = Context.Resources.GetString(resid);
        }

        /// <summary>The text with its spans: the spanned text set, or the plain text as a string.</summary>
        public ICharSequence TextFormatted
        {
            get { return formatted ?? new SpannableString(text); }
            set { ReplaceText(value?.ToString() ?? string.Empty, value); }
        }

        /// <summary>
        /// The input filters are not applied here, so Text, SetText and TextFormatted can set text
        /// longer than a maxLength filter allows; Android's SetText runs the text through the
        /// filters first.
        /// </summary>
        void ReplaceText(string value, ICharSequence spanned)
        {
            var old = text;
            var oldText = new SpannableString(old);
            foreach (var watcher in watchers.ToArray())
            {
                watcher.BeforeTextChanged(oldText, 0, old.Length, value.Length);
            }
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, value.Length));
            text = value;
            formatted = spanned;
            OnTextChanged(value, 0, old.Length, value.Length);
            var newText = new SpannableString(value);
            foreach (var watcher in watchers.ToArray())
            {
                watcher.OnTextChanged(newText, 0, old.Length, value.Length);
            }
            TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, old.Length, value.Length));
            // Watchers get new copies of the text, so spans or edits made on this builder in
            // AfterTextChanged are dropped; Android hands over the view's own editable buffer, so
            // changes to it change the field.
            var editable = new SpannableStringBuilder(value);
            foreach (var watcher in watchers.ToArray())
            {
                watcher.AfterTextChanged(editable);
            }
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
        }

        protected virtual void OnTextChanged(IEnumerable<char> text, int start, int lengthBefore, int lengthAfter)
        {
        }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void AddTextChangedListener(ITextWatcher watcher)
        {
            watchers.Add(watcher);
        }

        public void RemoveTextChangedListener(ITextWatcher watcher)
        {
            watchers.Remove(watcher);
        }

        public override string HostText
        {
            get { return text; }
        }

        public int Length()
        {
            return text.Length;
        }

        public string Hint { get; set; }

        public string Error { get; set; }

        public Color CurrentTextColor { get; private set; } = Color.Black;

        public void SetTextColor(Color color)
        {
            CurrentTextColor = color;
        }

        public void SetTextColor(int color)
        {
            CurrentTextColor = new Color(color);
        }

        public float TextSize { get; set; } = 14f;

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            TextSize = unit == ComplexUnitType.Px ? size : TypedValue.ApplyDimension(unit, size, Context.Resources.DisplayMetrics);
        }

        public void SetTextSize(float size)
        {
            SetTextSize(ComplexUnitType.Sp, size);
        }

        /// <summary>
        /// Both SetTextAppearance overloads do nothing here; Android applies the text size, colour,
        /// typeface and other text attributes of the given style.
        /// </summary>
        public void SetTextAppearance(int resId)
        {
        }

        public void SetTextAppearance(Context context, int resId)
        {
        }

        public Typeface Typeface { get; set; }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = Typeface.Create(tf, style);
        }

        public GravityFlags Gravity { get; set; }

        public TextPaint Paint { get; } = new TextPaint();

        /// <summary>One line's height in pixels: the text size with the usual spacing.</summary>
        public int LineHeight
        {
            // Android measures line height from the font metrics and line spacing; this stub uses
            // a fixed factor, so 14 px text gives Round(16.8) = 17.
            get { return (int)System.Math.Round(TextSize * 1.2f); }
        }

        /// <summary>
        /// TotalPaddingTop and TotalPaddingBottom return only the padding here; Android also adds
        /// the space taken by a top or bottom compound drawable and any vertical gravity offset.
        /// </summary>
        public int TotalPaddingTop
        {
            get { return PaddingTop; }
        }

        public int TotalPaddingBottom
        {
            get { return PaddingBottom; }
        }

        public PaintFlags PaintFlags
        {
            get { return Paint.Flags; }
            set { Paint.Flags = value; }
        }

        public int MaxLines { get; set; } = int.MaxValue;

        public int MinLines { get; private set; }

        public void SetMinLines(int minLines)
        {
            MinLines = minLines;
        }

        public void SetMinHeight(int minHeight)
        {
            SetMinimumHeight(minHeight);
        }

        public void SetSingleLine(bool singleLine)
        {
            MaxLines = singleLine ? 1 : int.MaxValue;
        }

        public void SetSingleLine()
        {
            SetSingleLine(true);
        }

        public virtual InputTypes InputType { get; set; }

        public IKeyListener KeyListener { get; set; }

        public ImeAction ImeOptions { get; set; }

        public void SetFilters(IInputFilter[] filters)
        {
            // A null array becomes an empty one here; Android's SetFilters throws on null.
            this.filters = filters ?? new IInputFilter[0];
        }

        public IInputFilter[] GetFilters()
        {
            return filters;
        }

        public bool SelectAllOnFocus { get; private set; }

        public void SetSelectAllOnFocus(bool selectAllOnFocus)
        {
            SelectAllOnFocus = selectAllOnFocus;
        }

        public Drawable[] CompoundDrawables { get; private set; } = new Drawable[4];

        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            CompoundDrawables = new[] { left, top, right, bottom };
        }

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            foreach (var drawable in new[] { left, top, right, bottom }.Where(d => d != null))
            {
                drawable.SetBounds(0, 0, System.Math.Max(0, drawable.IntrinsicWidth), System.Math.Max(0, drawable.IntrinsicHeight));
            }
            SetCompoundDrawables(left, top, right, bottom);
        }

        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
        {
            SetCompoundDrawablesWithIntrinsicBounds(Placeholder(left), Placeholder(top), Placeholder(right), Placeholder(bottom));
        }

        static Drawable Placeholder(int resId)
        {
            return resId == 0 ? null : new ResourceDrawable(resId);
        }

        public int CompoundDrawablePadding { get; set; }

        /// <summary>
        /// Host hook: types text as a keyboard would, replacing the field's text: each character must pass the key
        /// listener, then the whole passes the input filters. Returns false on a view that takes no typing.
        /// </summary>
        public virtual bool TypeText(string typed)
        {
            if (!Enabled || !(this is EditText))
            {
                return false;
            }
            ICharSequence accepted = new SpannableString(KeyListener == null ? typed : new string(typed.Where(KeyListener.Accepts).ToArray()));
            var empty = new SpannableString(string.Empty);
            foreach (var filter in filters)
            {
                accepted = filter.FilterFormatted(accepted, 0, accepted.Length(), empty, 0, 0) ?? accepted;
            }
            RequestFocus();
            Text = accepted.ToString();
            return true;
        }

        /// <summary>Host hook: the "done" key of the keyboard: raises the editor action.</summary>
        public bool OnEditorAction(ImeAction actionCode)
        {
            if (EditorAction == null)
            {
                return false;
            }
            var args = new EditorActionEventArgs(true, actionCode, null);
            EditorAction(this, args);
            return args.Handled;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context)
            : base(context)
        {
            Focusable = true;
            Clickable = true;
        }

        public EditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Focusable = true;
            Clickable = true;
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        protected EditText(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int SelectionStart { get; private set; }

        public int SelectionEnd { get; private set; }

        public void SetSelection(int index)
        {
            SetSelection(index, index);
        }

        public void SetSelection(int start, int stop)
        {
            // Out-of-range indexes are clamped to 0..Length() here, where Android throws an
            // index-out-of-bounds exception; with text "abc", SetSelection(5) puts both ends at 3.
            SelectionStart = System.Math.Max(0, System.Math.Min(start, Length()));
            SelectionEnd = System.Math.Max(0, System.Math.Min(stop, Length()));
        }

        public void SelectAll()
        {
            SetSelection(0, Length());
        }
    }

    public class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
            Clickable = true;
        }

        public Button(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Clickable = true;
        }

        public Button(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        protected Button(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public interface ICheckable
    {
        bool Checked { get; set; }
        void Toggle();
    }

    public class CheckedTextView : TextView, ICheckable
    {
        public CheckedTextView(Context context)
            : base(context)
        {
        }

        public CheckedTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public bool Checked { get; set; }

        public void Toggle()
        {
            Checked = !Checked;
        }
    }

    public abstract class CompoundButton : Button, ICheckable
    {
        public interface IOnCheckedChangeListener
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }

        bool isChecked;
        IOnCheckedChangeListener listener;

        protected CompoundButton(Context context)
            : base(context)
        {
        }

        protected CompoundButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            isChecked = attrs != null && attrs.GetAttributeBooleanValue(XmlAttributeSet.AndroidNamespace, "checked", false);
        }

        /// <summary>Setting a new value raises CheckedChange (and the listener).</summary>
        public virtual bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                listener?.OnCheckedChanged(this, value);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                OnCheckedChangedInternal?.Invoke(this, value);
            }
        }

        internal event Action<CompoundButton, bool> OnCheckedChangedInternal;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener)
        {
            this.listener = listener;
        }

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        /// <summary>A click toggles, then raises the click handlers.</summary>
        public override bool PerformClick()
        {
            Toggle();
            base.PerformClick();
            // This always reports the click as handled; Android's CompoundButton returns what the
            // base click returned, which is false when no click listener is set.
            return true;
        }

        public override string HostText
        {
            get { return (Checked ? "[x] " : "[ ] ") + Text; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context)
            : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context)
            : base(context)
        {
        }

        public Switch(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context)
            : base(context)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        /// <summary>A radio button is only checked by a click, never unchecked.</summary>
        public override void Toggle()
        {
            if (!Checked)
            {
                Checked = true;
            }
        }
    }

    /// <summary>Keeps one of its radio buttons checked: checking one unchecks the others and raises CheckedChange.</summary>
    public class RadioGroup : LinearLayout
    {
        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId)
            {
                CheckedId = checkedId;
            }

            public int CheckedId { get; }
        }

        public interface IOnCheckedChangeListener
        {
            void OnCheckedChanged(RadioGroup group, int checkedId);
        }

        IOnCheckedChangeListener listener;
        bool updating;

        public RadioGroup(Context context)
            : base(context)
        {
        }

        public RadioGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int CheckedRadioButtonId { get; private set; } = -1;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener)
        {
            this.listener = listener;
        }

        public override void OnViewAdded(View child)
        {
            base.OnViewAdded(child);
            if (child is RadioButton button)
            {
                if (button.Id == 0)
                {
                    button.Id = View.GenerateViewId();
                }
                button.OnCheckedChangedInternal += ChildChecked;
                if (button.Checked)
                {
                    Select(button.Id);
                }
            }
        }

        void ChildChecked(CompoundButton button, bool isChecked)
        {
            if (isChecked && !updating)
            {
                Select(button.Id);
            }
        }

        public void Check(int id)
        {
            if (id == CheckedRadioButtonId)
            {
                return;
            }
            if (id == -1)
            {
                ClearCheck();
                return;
            }
            Select(id);
        }

        void Select(int id)
        {
            updating = true;
            try
            {
                foreach (var button in RadioButtons())
                {
                    button.Checked = button.Id == id;
                }
            }
            finally
            {
                updating = false;
            }
            Changed(id);
        }

        public void ClearCheck()
        {
            updating = true;
            try
            {
                foreach (var button in RadioButtons())
                {
                    button.Checked = false;
                }
            }
            finally
            {
                updating = false;
            }
            Changed(-1);
        }

        void Changed(int id)
        {
            if (CheckedRadioButtonId == id)
            {
                return;
            }
            CheckedRadioButtonId = id;
            listener?.OnCheckedChanged(this, id);
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        IEnumerable<RadioButton> RadioButtons()
        {
            for (int i = 0; i < ChildCount; i++)
            {
                if (GetChildAt(i) is RadioButton button)
                {
                    yield return button;
                }
            }
        }
    }
}
