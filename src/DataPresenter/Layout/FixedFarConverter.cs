/*
 * Multi-value converter for far-fixed content. It takes three doubles (viewport width, horizontal
 * offset and maximum horizontal offset) and returns zero or a negative offset. Input with any
 * other count or type yields Binding.DoNothing, and ConvertBack returns null.
 */
using System;
using System.Text;

namespace Infragistics.Windows.DataPresenter
{
    using System.Windows.Data;

    internal class FixedFarConverter : IMultiValueConverter
    {
        static internal readonly FixedFarConverter Instance = new FixedFarConverter();

        private FixedFarConverter()
        {
        }

        #region IMultiValueConverter Members

        object IMultiValueConverter.Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if ( values.Length != 3 )
                return Binding.DoNothing;

            for ( int i = 0; i < 3; i++ )
            {
                if ( false == ( values[i] is double ) )
                    return Binding.DoNothing;
            }

            double viewportWidth = (double)values[0];
            double horizontalOffset = (double)values[1];
            double maxHorizontalOffset = (double)values[2];

            // Example: width 200, offset 50, max 400 gives -max(400-50-200, 0) = -150. Once the
            // offset reaches the maximum, the result is 0.
            if ( horizontalOffset < maxHorizontalOffset )
                return -Math.Max( maxHorizontalOffset - horizontalOffset - viewportWidth, 0 );

            return 0;
        }

        object[] IMultiValueConverter.ConvertBack( object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            return null;
        }

        #endregion
    }
}
