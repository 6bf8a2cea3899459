namespace Telvimex.AccuChekConnect.Presentation
{
    using System;
    using System.Linq.Expressions;
    using Core;

    /// <summary>
    /// Base of every view model: change notification, bindings and Dispose come from
    /// PropertyChangedBase; this adds the lambda form of RaisePropertyChanged.
    /// </summary>
    public abstract class ViewModelBase : PropertyChangedBase
    {
        /// <summary>
        /// Raises PropertyChanged for the property a lambda such as () => Meal names.
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var body = propertyExpression.Body as UnaryExpression;
            var member = (MemberExpression)(body != null ? body.Operand : propertyExpression.Body);
            RaisePropertyChanged(member.Member.Name);
        }

        /// <summary>
        /// Sets the field and raises PropertyChanged for the property the lambda names, if the value changed.
        /// </summary>
        protected bool RaiseAndSetIfChanged<T>(ref T field, T value, Expression<Func<T>> propertyExpression)
        {
            var body = propertyExpression.Body as UnaryExpression;
            return RaiseAndSetIfChanged(ref field, value, ((MemberExpression)(body != null ? body.Operand : propertyExpression.Body)).Member.Name);
        }
    }
}
