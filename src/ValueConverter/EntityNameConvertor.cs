/*
 * Builds the display text for an entity in a multi-binding from two values and a LeftNavigationBar
 * that carries the naming option. Convert reads the bar's Options to choose the first value alone,
 * the second value alone, or both joined with " - " in either order. ConvertBack is not supported,
 * so the binding can only flow from source to target.
 */
namespace MELRILIX.Document.UI.DocumentCentral.ValueConverter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using MELRILIX.Document.UI.DocumentCentral.Views;

    /// <summary>
    /// Value Converter
    /// </summary>
    public class EntityNameConvertor : IMultiValueConverter
    {
        /// <summary>
        /// Convert the values to target type
        /// </summary>
        /// <param name="values">values</param>
        /// <param name="targetType">target type</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>target value</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo")]
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The result stays empty unless the binding supplies exactly three values with a
            // LeftNavigationBar third.
            string name = string.Empty;

            if (3 == values.Length && values[2] is LeftNavigationBar)
            {
                name = values[0].ToString();

                switch ((values[2] as LeftNavigationBar).Options)
                {
                    case Common.UIClasses.EntityListSetting.BigEntityClientNumberName:
                        // A null second value gives an empty string here rather than throwing.
                        name = values[1] == null ? string.Empty : values[1].ToString();
                        break;
                    case Common.UIClasses.EntityListSetting.BigEntityName:
                        name = values[0].ToString();
                        break;
                    case Common.UIClasses.EntityListSetting.BigEntityNumberClientName:
                        // The second value comes first, so "Acme" and "1001" give "1001 - Acme"; a
                        // null second value gives " - Acme", because string concatenation treats
                        // null as empty.
                        name = values[1] + " - " + values[0];
                        break;
                    default:
                        // Any other option puts the first value first, for example "Acme - 1001".
                        name = values[0] + " - " + values[1];
                        break;
                }
            }

            return name;
        }

        /// <summary>
        /// ConvertBack is not supported
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetTypes">target types</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>never returns</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
