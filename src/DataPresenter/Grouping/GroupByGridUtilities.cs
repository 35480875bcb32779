#region Using directives

using System.Windows;
using System.Windows.Controls;
using Infragistics.Shared;
using Infragistics.Windows.Editors;

using Infragistics.Windows.Helpers;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Collections;
using Infragistics.Windows.Controls;

#endregion // Using directives

namespace Infragistics.Windows.DataPresenter
{
}
