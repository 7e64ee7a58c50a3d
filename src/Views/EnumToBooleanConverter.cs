/*
 * Converts between an enum-typed property and a checked state by comparing the value's name with
 * the string binding parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace MarinerSetup.Views
{
    /// <summary>
    /// Связывает переключатель с одним значением перечисления (имя значения задается параметром).
    /// </summary>
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.ToString() == (string)parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unchecking returns Binding.DoNothing, so the source is left to the button that
            // becomes checked. Checking parses the parameter into targetType.
            return (bool)value ? Enum.Parse(targetType, (string)parameter) : Binding.DoNothing;
        }
    }
}
