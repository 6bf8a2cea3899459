// Stand-in for android.app.Dialog: a window over an activity. Show runs OnCreate (once) and OnStart and
// puts it in ShowingDialogs, which the host shows and taps like the activity's views; Cancel, Dismiss and
// Back raise their events and listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        static readonly object gate = new object();
        static readonly List<Dialog> showing = new List<Dialog>();

        IDialogInterfaceOnShowListener showListener;
        IDialogInterfaceOnCancelListener cancelListener;
        IDialogInterfaceOnDismissListener dismissListener;
        bool created;
        string title;

        public Dialog(Context context)
            : this(context, 0)
        {
        }

        /// <summary>
        /// This stub ignores themeResId, whereas Android applies it as the dialog's theme.
        /// </summary>
        public Dialog(Context context, int themeResId)
        {
            Context = context;
            Window = new Window(context);
            for (var c = context; c != null; c = (c as ContextWrapper)?.BaseContext)
            {
                if (c is Activity activity)
                {
                    Owner = activity;
                    break;
                }
            }
        }

        /// <summary>The dialogs on screen, oldest first (host hook).</summary>
        public static IList<Dialog> ShowingDialogs
        {
            get { lock (gate) { return showing.ToList(); } }
        }

        public Context Context { get; }

        /// <summary>The activity the dialog shows over, or null.</summary>
        public Activity Owner { get; }

        public Window Window { get; }

        public bool IsShowing { get; private set; }

        public bool Cancelable { get; private set; } = true;

        public string Title
        {
            get { return title; }
        }

        public virtual void SetTitle(string title)
        {
            this.title = title;
        }

        public void SetTitle(int titleId)
        {
            SetTitle(Context.Resources.GetString(titleId));
        }

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        /// <summary>
        /// This stub ignores the flag; on Android it lets a touch outside the dialog's window
        /// cancel the dialog.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        public View CurrentFocus
        {
            get { return Window.CurrentFocus; }
        }

        /// <summary>The dialog's content, or null before it has one.</summary>
        public View ContentView
        {
            get { return Window.DecorView.ChildCount == 0 ? null : Window.DecorView.GetChildAt(0); }
        }

        public void SetContentView(int layoutResID)
        {
            Window.DecorView.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, Window.DecorView, true);
        }

        public void SetContentView(View view)
        {
            Window.DecorView.RemoveAllViews();
            (view.Parent as ViewGroup)?.RemoveView(view);
            Window.DecorView.AddView(view, new ViewGroup.LayoutParams(-1, -2));
        }

        public View FindViewById(int id)
        {
            return Window.DecorView.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)Window.DecorView.FindViewById(id);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        /// <summary>Makes the dialog (OnCreate, once) if needed; it is how Create works.</summary>
        internal void EnsureCreated()
        {
            if (!created)
            {
                created = true;
                OnCreate(null);
            }
        }

        public virtual void Show()
        {
            if (IsShowing)
            {
                return;
            }
            EnsureCreated();
            OnStart();
            IsShowing = true;
            lock (gate)
            {
                showing.Add(this);
            }
            showListener?.OnShow(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Hide()
        {
            IsShowing = false;
            lock (gate)
            {
                showing.Remove(this);
            }
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }
            Hide();
            OnStop();
            dismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Cancels: the cancel listener and CancelEvent, then Dismiss.</summary>
        public virtual void Cancel()
        {
            // This stub fires the cancel listener and CancelEvent on every call, even when the
            // dialog is not showing; Android sends the cancel notice at most once until the dialog
            // is shown again.
            cancelListener?.OnCancel(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>The back key while the dialog shows: cancels it when it is cancelable.</summary>
        public virtual void OnBackPressed()
        {
            if (Cancelable)
            {
                Cancel();
            }
        }

        public event EventHandler ShowEvent;

        public event EventHandler DismissEvent;

        public event EventHandler CancelEvent;

        public void SetOnShowListener(IDialogInterfaceOnShowListener listener)
        {
            showListener = listener;
        }

        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener)
        {
            cancelListener = listener;
        }

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener)
        {
            dismissListener = listener;
        }
    }
}
