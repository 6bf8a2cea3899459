using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.Utilities;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// Binder with the bindings of Android views: commands to clicks, text and checked state to
    /// view model properties. Editable views write back to the view model.
    /// </summary>
    public class AndroidBinder : Binder
    {
        public IDisposable BindCommand(ICommand command, View view)
        {
            return BindCommand(command, () => null, view);
        }

        public IDisposable BindCommand(ICommand command, Func<object> parameter, View view)
        {
            EventHandler onCanExecuteChanged = (s, e) => view.Enabled = command.CanExecute(parameter());
            EventHandler onClick = (s, e) =>
            {
                var value = parameter();
                if (command.CanExecute(value))
                {
                    command.Execute(value);
                }
            };

            command.CanExecuteChanged += onCanExecuteChanged;
            view.Click += onClick;
            var subscription = AddSubscription(() =>
            {
                command.CanExecuteChanged -= onCanExecuteChanged;
                view.Click -= onClick;
            });
            onCanExecuteChanged(command, EventArgs.Empty);
            return subscription;
        }

        public IDisposable BindText<TSource>(TSource source, Expression<Func<TSource, string>> propertyExpression, TextView view) where TSource : class, INotifyPropertyChanged
        {
            var binding = OneWayBind(source, propertyExpression, (string text) =>
            {
                if (view.Text != text)
                {
                    view.Text = text;
                }
            });
            if (!(view is EditText))
            {
                return binding;
            }

            var setter = ExpressionHelper.BuildSetter(propertyExpression);
            EventHandler<global::Android.Text.TextChangedEventArgs> onTextChanged = (s, e) => setter(source, view.Text);
            view.TextChanged += onTextChanged;
            return AddSubscription(() => view.TextChanged -= onTextChanged);
        }

        public IDisposable BindChecked<TSource>(TSource source, Expression<Func<TSource, bool>> propertyExpression, CompoundButton view) where TSource : class, INotifyPropertyChanged
        {
            OneWayBind(source, propertyExpression, (bool isChecked) =>
            {
                if (view.Checked != isChecked)
                {
                    view.Checked = isChecked;
                }
            });

            var setter = ExpressionHelper.BuildSetter(propertyExpression);
            EventHandler<CompoundButton.CheckedChangeEventArgs> onCheckedChange = (s, e) => setter(source, e.IsChecked);
            view.CheckedChange += onCheckedChange;
            return AddSubscription(() => view.CheckedChange -= onCheckedChange);
        }
    }
}
