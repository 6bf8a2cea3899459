/*
 * Turns the app's dialog requests into Android alerts, toasts and busy dialogs. Each instance
 * method hands its building code to OnUiThread. OnUiThread takes the activity the tracker holds at
 * that moment and runs the code on that activity's UI thread, or waits until an activity exists.
 * Answers come back through button callbacks, through a task for the confirm dialog, or through a
 * disposable that closes a busy dialog. The two static helpers build a dialog for an activity the
 * caller passes in, without the tracker or the thread hop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Text;
using Android.Widget;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;

namespace Telvimex.AccuChekConnect.Android.Application
{
    /// <summary>
    /// Shows the app's alerts, toasts and busy dialogs over the activity the tracker holds, on the
    /// UI thread.
    /// </summary>
    public class DialogBuilder : IDialogBuilder, IProgressDialogBuilder
    {
        /// <summary>
        /// Read on every request, so dialogs follow whichever screen is in front at that moment.
        /// </summary>
        private readonly IActivityTracker _activityTracker;

        public DialogBuilder(IActivityTracker activityTracker)
        {
            _activityTracker = activityTracker;
        }

        /// <summary>
        /// Null when the tracker holds nothing, or holds something that is not an Android Activity.
        /// </summary>
        private Activity Activity
        {
            get { return _activityTracker.CurrentActivity as Activity; }
        }

        private void OnUiThread(Action<Activity> show)
        {
            var activity = Activity;
            if (activity != null)
            {
                // The activity read above is captured, so the dialog is built on that activity
                // even if the screen changes before the callback runs.
                activity.RunOnUiThread(() => show(activity));
            }
            else
            {
                // No screen yet (a start-up check can finish before the first one opens): try again
                // every half second until one is, leaving the UI thread idle in between.
                new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).PostDelayed(() => OnUiThread(show), 500);
            }
        }

        public void ShowAlert(string title, string message, string buttonText)
        {
            ShowAlert(title, message, buttonText, null);
        }

        /// <summary>
        /// Not cancelable, so only the button closes it; with a null onButton the button just
        /// closes the dialog.
        /// </summary>
        public void ShowAlert(string title, string message, string buttonText, Action onButton)
        {
            OnUiThread(activity => new AlertDialog.Builder(activity)
                .SetTitle(title)
                .SetMessage(message)
                .SetCancelable(false)
                .SetPositiveButton(buttonText, (s, e) => onButton?.Invoke())
                .Show());
        }

        public Task<ConfirmCancelDialogResult> ShowConfirmOrCancelDialog(string title, string message, string confirmText, string cancelText)
        {
            var result = new TaskCompletionSource<ConfirmCancelDialogResult>();
            // With no screen the answer is Cancel at once, instead of waiting in OnUiThread's
            // retry loop.
            if (Activity == null)
            {
                result.SetResult(ConfirmCancelDialogResult.Cancel);
                return result.Task;
            }
            // TrySetResult ignores a second completion instead of throwing; since the dialog is
            // not cancelable, the task completes only through one of the two buttons.
            OnUiThread(activity => new AlertDialog.Builder(activity)
                .SetTitle(title)
                .SetMessage(message)
                .SetCancelable(false)
                .SetPositiveButton(confirmText, (s, e) => result.TrySetResult(ConfirmCancelDialogResult.Confirm))
                .SetNegativeButton(cancelText, (s, e) => result.TrySetResult(ConfirmCancelDialogResult.Cancel))
                .Show());
            return result.Task;
        }

        public void ShowOptionsAlert(string title, string message, string firstOptionText, Action onFirstOption,
            string secondOptionText, Action onSecondOption)
        {
            OnUiThread(activity => new AlertDialog.Builder(activity)
                .SetTitle(title)
                .SetMessage(message)
                .SetCancelable(false)
                .SetPositiveButton(firstOptionText, (s, e) => onFirstOption?.Invoke())
                .SetNegativeButton(secondOptionText, (s, e) => onSecondOption?.Invoke())
                .Show());
        }

        public void ShowErrors(IEnumerable<string> errors)
        {
            // Joins the errors one per line under an empty title; for example, ["A", "B"] gives
            // "A", a line break, then "B". An empty list shows an empty message.
            ShowAlert(string.Empty, string.Join(System.Environment.NewLine, errors), AppResources.OkButton);
        }

        public void ShowToast(string message)
        {
            OnUiThread(activity => Toast.MakeText(activity, message, ToastLength.Long).Show());
        }

        /// <summary>
        /// The dialog can't be dismissed by the user; disposing the result closes it.
        /// </summary>
        public IDisposable ShowBusyDialog(string title, string message)
        {
            // Shared by the show and close callbacks, and both callbacks run on the UI thread;
            // dialog stays null until the show callback has run.
            AlertDialog dialog = null;
            var closed = false;
            OnUiThread(activity =>
            {
                // The close callback can run first, for example while showing is still waiting for
                // a screen; in that case the dialog is never shown.
                if (closed)
                    return;
                dialog = new AlertDialog.Builder(activity)
                    .SetTitle(title)
                    .SetMessage(message)
                    .SetCancelable(false)
                    .Show();
            });
            // Closing is also done on the UI thread; it sets closed so that a show arriving later
            // does nothing.
            return new ActionDisposable(() => OnUiThread(activity =>
            {
                closed = true;
                dialog?.Dismiss();
            }));
        }

        public IDisposable Show(string title, string message)
        {
            // IProgressDialogBuilder's entry point; it gives the same undismissable busy dialog.
            return ShowBusyDialog(title, message);
        }

        public void ShowStartupIntegrityError(Action onUpdate, Action onExit)
        {
            ShowOptionsAlert(string.Empty, AppResources.StartupIntegrityErrorMessage, AppResources.UpdateButton, onUpdate, AppResources.Close, onExit);
        }

        public void ShowAdvisorHypoWarningLimit(string carbText)
        {
            // The message's second format argument is filled with an empty string.
            ShowAlert(AppResources.Hypo, string.Format(AppResources.BelowHypoWarningLimitMessage2, carbText, string.Empty), AppResources.OkButton);
        }

        /// <summary>
        /// Lists the effects chosen and asks for their combined amount, as an increase or a decrease.
        /// </summary>
        public void ShowBolusAdviceCombinedEffectInput(IEnumerable<string> effectTexts, Action<string, bool> onEntered)
        {
            // Enumerated now, on the caller's thread, and not later inside the UI callback.
            var texts = effectTexts.ToList();
            OnUiThread(activity =>
            {
                // Takes digits only; the text is passed on unparsed and may be empty.
                var input = new EditText(activity) { InputType = InputTypes.ClassNumber };
                // No SetCancelable call, so the builder's default applies and back closes the
                // dialog without calling onEntered.
                new AlertDialog.Builder(activity)
                    .SetMessage(string.Join(System.Environment.NewLine, texts))
                    .SetView(input)
                    .SetPositiveButton(AppResources.Increase, (s, e) => onEntered(input.Text, true))
                    .SetNegativeButton(AppResources.Decrease, (s, e) => onEntered(input.Text, false))
                    .Show();
            });
        }

        /// <summary>
        /// Asks for a text of at most <paramref name="maxLength"/> characters, starting from the
        /// current value; OK hands the text entered on.
        /// </summary>
        public static void CreateEditTextDialog(Activity activity, string title, Func<string> getValue, Action<string> setValue, int maxLength)
        {
            // Unlike the instance methods, this skips OnUiThread, so the caller must already be on
            // the activity's UI thread.
            var input = new EditText(activity);
            // The filter is set before the text, so a longer starting value is also cut to
            // maxLength.
            input.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(maxLength) });
            input.Text = getValue();
            new AlertDialog.Builder(activity)
                .SetTitle(title)
                .SetView(input)
                .SetPositiveButton(AppResources.OkButton, (s, e) => setValue(input.Text))
                .SetNegativeButton(AppResources.Cancel, (s, e) => { })
                .Show();
        }

        /// <summary>
        /// A single-choice list of the items, the selected one checked; picking an item hands it on
        /// and closes the dialog.
        /// </summary>
        public static AlertDialog CreateChoiceDialog<TItem>(Activity activity, string title, bool cancelable,
            IList<GenericSelectableViewModel<TItem>> items, Action<GenericSelectableViewModel<TItem>> onSelected)
        {
            // -1 when no item is selected, which leaves no row checked.
            var checkedItem = items.ToList().FindIndex(i => i.Selected);
            // Declared first so the click handler can capture it; Create assigns it before any
            // click can arrive.
            AlertDialog dialog = null;
            dialog = new AlertDialog.Builder(activity)
                .SetTitle(title)
                .SetCancelable(cancelable)
                .SetSingleChoiceItems(items.Select(i => i.Text).ToArray(), checkedItem, (s, e) =>
                {
                    // e.Which indexes items directly, because the row texts are listed in the same
                    // order.
                    onSelected(items[e.Which]);
                    dialog.Dismiss();
                })
                .Create();
            // Created but not shown; the caller calls Show.
            return dialog;
        }

        /// <summary>
        /// Runs its action only on the first Dispose; clearing the action makes later calls do
        /// nothing.
        /// </summary>
        private sealed class ActionDisposable : IDisposable
        {
            private Action _onDispose;

            public ActionDisposable(Action onDispose)
            {
                _onDispose = onDispose;
            }

            public void Dispose()
            {
                _onDispose?.Invoke();
                _onDispose = null;
            }
        }
    }
}
