/*
 * Hands data to a view model by finding the IAcceptData<T> interface it implements for the data's
 * runtime type and calling that interface's SetData through reflection.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Telvimex.AccuChekConnect.Presentation;

namespace Telvimex.AccuChekConnect.Android.Extensions
{
    public static class ViewModelExtensions
    {
        public static void SetDataOnViewModel(this INotifyPropertyChanged viewModel, object data)
        {
            var type = GetDataSetterTypeFor(viewModel, data);
            
            // If no implemented interface accepts data, type is null and this line throws.
            type.GetMethod("SetData").Invoke(viewModel, new[] { data });
        }

        public static Type GetDataSetterTypeFor(this INotifyPropertyChanged viewModel, object data) {
            return viewModel.GetType().GetInterfaces()
                .Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IAcceptData<>))
                .FirstOrDefault(t => t.GenericTypeArguments.First().IsInstanceOfType(data));
        }
    }
}
