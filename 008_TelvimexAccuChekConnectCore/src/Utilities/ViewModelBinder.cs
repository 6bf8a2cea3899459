/*
 * Connects view code to INotifyPropertyChanged view models and ICommand objects. ExpressionHelper
 * turns lambdas such as x => x.Name into a property name or a compiled setter. Binder uses those
 * names to hook PropertyChanged, running the callback once at once and again whenever a named
 * property changes; it also wires a command's click handler and enabled state. Every hook is
 * recorded through AddSubscription, so disposing the returned object removes one binding, and
 * Clear or Dispose removes them all.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public static class ExpressionHelper
    {
        public static string GetPropertyName<TSource, TProperty>(this TSource source, Expression<Func<TSource, TProperty>> propertyExpression)
        {
            return GetPropertyName(propertyExpression);
        }

        public static string GetPropertyName<TSource, TProperty>(Expression<Func<TSource, TProperty>> propertyExpression)
        {
            var lambda = propertyExpression as LambdaExpression;
            MemberExpression memberExpr;

            // A UnaryExpression body appears when the property value is converted, for example a
            // value-type property boxed to object by the lambda's return type; the member access
            // is its operand.
            if (lambda.Body is UnaryExpression)
            {
                memberExpr = ((UnaryExpression)lambda.Body).Operand as MemberExpression;
            }
            else
            {
                memberExpr = lambda.Body as MemberExpression;
            }

            // Only direct access on the lambda's parameter is accepted; x => x.A.B or a captured
            // variable gives ArgumentException.
            if (memberExpr.Expression is ParameterExpression)
            {
                return memberExpr.Member.Name;
            }
            else
            {
                throw new ArgumentException("Property expression must return a property from the specified source, " + typeof(TSource) + " (e.g foo => foo.Bar)");
            }
        }

        /// <summary>
        /// Generates a strongly typed setter expression for a property on an object.
        /// </summary>
        /// <typeparam name="TSource">Type of class to set a property on</typeparam>
        /// <typeparam name="TProperty">Type of property on that class</typeparam>
        /// <param name="propertyExpression">Property that we want to set</param>
        public static Action<TSource, TProperty> BuildSetter<TSource, TProperty>(Expression<Func<TSource, TProperty>> propertyExpression)
        {
            // The body must be a plain member access without a conversion, or this cast throws.
            // Example: for x => x.Count the compiled delegate is (x, value) => x.Count = value;
            // for x => x.A.B it assigns B on x.A.
            var memberSelectorExpression = (MemberExpression)propertyExpression.Body;

            // Left Side of Assignment Operation
            var property = Expression.Property(memberSelectorExpression.Expression, memberSelectorExpression.Member.Name);

            // Right Side of Assignment Operation (with same type as the property)
            var valueParameter = Expression.Parameter(typeof(TProperty), "value");

            // An Expression which assigns value to the property
            var assignExpression = Expression.Assign(property, valueParameter);

            // A lambda which accepts the containing instance and the new value (See the action delegate signature) 
            var setter = Expression.Lambda<Action<TSource, TProperty>>(assignExpression, propertyExpression.Parameters[0], valueParameter);

            // Compiles a new delegate on every call, so callers that set often can keep the
            // returned delegate.
            return setter.Compile();
        } 
    }

    public class Binder : IDisposable
    {
        /// <summary>
        /// Holds the disposable for each live binding; entries remove themselves when disposed.
        /// </summary>
        private readonly List<IDisposable> _subscriptions = new List<IDisposable>(); 
         
        public void Clear()
        {
            // Iterates over a copy because each Dispose removes its own entry from _subscriptions,
            // which would otherwise change the list during enumeration.
            foreach (var subscription in _subscriptions.ToList())
            {
                subscription.Dispose();
            }

            _subscriptions.Clear();
        }

        public IDisposable OneWayBind<TSource, TProperty>(TSource source, Expression<Func<TSource, TProperty>> propertyExpression, Action<TProperty> callback) where TSource : class, INotifyPropertyChanged
        {
            // Compiled once per binding; the getter runs on each change so the callback receives
            // the current value.
            Func<TSource, TProperty> propertyGetter = propertyExpression.Compile();
            return OneWayBind(source, propertyExpression, () => callback(propertyGetter(source)));
        }

        public IDisposable OneWayBind<TSource, TProperty>(TSource source, Expression<Func<TSource, TProperty>> propertyExpression, Action callback) where TSource : class, INotifyPropertyChanged
        {
            return CreatePropertyChangedBinding(source, callback, ExpressionHelper.GetPropertyName(propertyExpression));
        }

        /// <summary>
        /// The overloads for one to four properties differ only in how many names they pass; a
        /// change to any of those properties runs the same callback.
        /// </summary>
        public IDisposable OneWayBind<TSource, TProperty1, TProperty2>(TSource source, Expression<Func<TSource, TProperty1>> propertyExpression1, Expression<Func<TSource, TProperty2>> propertyExpression2, Action callback) where TSource : class, INotifyPropertyChanged
        {
            return CreatePropertyChangedBinding(source, callback, ExpressionHelper.GetPropertyName(propertyExpression1), ExpressionHelper.GetPropertyName(propertyExpression2));
        }

        public IDisposable OneWayBind<TSource, TProperty1, TProperty2, TProperty3>(TSource source, Expression<Func<TSource, TProperty1>> propertyExpression1, Expression<Func<TSource, TProperty2>> propertyExpression2, Expression<Func<TSource, TProperty3>> propertyExpression3, Action callback) where TSource : class, INotifyPropertyChanged
        {
            return CreatePropertyChangedBinding(source, callback, ExpressionHelper.GetPropertyName(propertyExpression1), ExpressionHelper.GetPropertyName(propertyExpression2), ExpressionHelper.GetPropertyName(propertyExpression3));
        }

        public IDisposable OneWayBind<TSource, TProperty1, TProperty2, TProperty3, TProperty4>(TSource source, Expression<Func<TSource, TProperty1>> propertyExpression1, Expression<Func<TSource, TProperty2>> propertyExpression2, Expression<Func<TSource, TProperty3>> propertyExpression3, Expression<Func<TSource, TProperty4>> propertyExpression4, Action callback) where TSource : class, INotifyPropertyChanged
        {
            return CreatePropertyChangedBinding(source, callback, ExpressionHelper.GetPropertyName(propertyExpression1), ExpressionHelper.GetPropertyName(propertyExpression2), ExpressionHelper.GetPropertyName(propertyExpression3), ExpressionHelper.GetPropertyName(propertyExpression4));
        }

        private IDisposable CreatePropertyChangedBinding<TSource>(TSource source, Action callback, params string[] parameterNames) where TSource : class, INotifyPropertyChanged
        {
            var handler = BuildPropertyChangedHandler(callback, parameterNames);

            source.PropertyChanged += handler;
            var disposable = AddSubscription(() => source.PropertyChanged -= handler);

            // The callback runs once right away, after the handler is attached, so the target
            // shows the current state without waiting for a change.
            callback();

            return disposable;
        }

        public static PropertyChangedEventHandler BuildPropertyChangedHandler(Action callback, string[] parameterNames)
        {
            return (s, e) =>
                       {
                           // A null or empty PropertyName means all properties changed under
                           // INotifyPropertyChanged, so it triggers the callback too.
                           if (string.IsNullOrEmpty(e.PropertyName) || parameterNames.Contains(e.PropertyName))
                           {
                               callback();
                           }
                       };
        }

        protected IDisposable BindCommand(ICommand command, Action<EventHandler> attachClickHandler, Action<EventHandler> detachClickHandler, Action<bool> setControlEnabledState, Func<object> commandData)
        {
            // Enabled state is recomputed with fresh commandData each time CanExecuteChanged
            // fires.
            var canExecuteChangedHandler = new EventHandler((sender, e) => setControlEnabledState(command.CanExecute(commandData())));
            command.CanExecuteChanged += canExecuteChangedHandler;

            var controlClickHandler = new EventHandler((sender, e) =>
            {
                var data = commandData();
                // CanExecute is checked again at click time with the same data object that Execute
                // then receives, so a click while the command cannot execute does nothing.
                if (command.CanExecute(data))
                {
                    command.Execute(data);
                }
            });

            attachClickHandler(controlClickHandler);
            
            // The initial enabled state is checked with the current command data.
            setControlEnabledState(command.CanExecute(commandData()));

            // Disposing removes both the CanExecuteChanged handler and the click handler.
            return AddSubscription(() =>
            {
                command.CanExecuteChanged -= canExecuteChangedHandler;
                detachClickHandler(controlClickHandler);
            });
        }

        protected IDisposable AddSubscription(Action onDisposed)
        {
            IDisposable subscription = null;
            // subscribed makes disposal idempotent: only the first Dispose runs onDisposed and
            // removes the entry. The variable is declared before the lambda so the lambda can
            // refer to the subscription it belongs to.
            bool subscribed = true;

            subscription = Disposable.Create(() =>
            {
                if (subscribed)
                {
                    subscribed = false;
                    onDisposed();
                    _subscriptions.Remove(subscription);
                }
            });

            // Added to the list before being returned, so Clear also reaches bindings whose
            // callers dropped the returned object.
            _subscriptions.Add(subscription);

            return subscription;
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
