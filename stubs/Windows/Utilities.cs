// Stand-in for the maker's Infragistics.Windows library: a small working replacement written from this project's callers.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Infragistics.Windows
{
	/// <summary>
	/// Helpers for the element trees, bindings, styles, cultures and values of WPF controls.
	/// </summary>
	public static class Utilities
	{
		#region DependencyObjectSearchCallback

		/// <summary>
		/// Decides whether an element found by a tree search is the one searched for.
		/// </summary>
		/// <typeparam name="T">The type of the element.</typeparam>
		/// <param name="element">The element found.</param>
		/// <returns>True to end the search with the element.</returns>
		public delegate bool DependencyObjectSearchCallback<T>(T element);

		#endregion //DependencyObjectSearchCallback

		#region IsHiddenElementForMeasuring

		/// <summary>
		/// Identifies the attached IsHiddenElementForMeasuring property: marks an element created only to be measured,
		/// never shown.
		/// </summary>
		public static readonly DependencyProperty IsHiddenElementForMeasuringProperty = DependencyProperty.RegisterAttached("IsHiddenElementForMeasuring",
			typeof(bool), typeof(Utilities), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Marks the element as one that is only used for measuring; such an element is kept out of hit testing.
		/// </summary>
		public static void SetIsHiddenElementForMeasuring(DependencyObject d, bool value)
		{
			d.SetValue(Utilities.IsHiddenElementForMeasuringProperty, KnownBoxes.FromValue(value));

			UIElement element = d as UIElement;

			if (null != element && value)
				element.IsHitTestVisible = false;
		}

		#endregion //IsHiddenElementForMeasuring

		#region ConvertDataValue

		/// <summary>
		/// Converts the value to the type (see <see cref="CoreUtilities.ConvertDataValue"/>).
		/// </summary>
		public static object ConvertDataValue(object value, Type convertToType, CultureInfo culture, string format)
		{
			return CoreUtilities.ConvertDataValue(value, convertToType, culture, format);
		}

		#endregion //ConvertDataValue

		#region CreateBindingObject

		/// <summary>
		/// Creates a binding to the property path of the source.
		/// </summary>
		public static Binding CreateBindingObject(string path, BindingMode mode, object source)
		{
			Binding binding = new Binding();
			binding.Path = new PropertyPath(path ?? string.Empty);
			binding.Mode = mode;
			binding.Source = source;
			return binding;
		}

		/// <summary>
		/// Creates a binding to the dependency property of the source.
		/// </summary>
		public static Binding CreateBindingObject(DependencyProperty property, BindingMode mode, object source)
		{
			if (null == property)
				throw new ArgumentNullException("property");

			Binding binding = new Binding();
			binding.Path = new PropertyPath(property);
			binding.Mode = mode;
			binding.Source = source;
			return binding;
		}

		#endregion //CreateBindingObject

		#region GetAncestorFromType

		/// <summary>
		/// Returns the element, or the nearest of its ancestors (visual, else logical parents), of the type.
		/// </summary>
		/// <param name="descendant">The element to start from.</param>
		/// <param name="type">The type searched for.</param>
		/// <param name="allowSubclass">True to accept types derived from <paramref name="type"/>.</param>
		/// <param name="stopAt">An ancestor beyond which the search does not go (checked itself), or null.</param>
		/// <param name="stopAtType">A type of ancestor beyond which the search does not go (checked itself), or null.</param>
		public static DependencyObject GetAncestorFromType(DependencyObject descendant, Type type, bool allowSubclass,
			DependencyObject stopAt = null, Type stopAtType = null)
		{
			if (null == type)
				throw new ArgumentNullException("type");

			for (DependencyObject d = descendant; null != d; d = Utilities.GetParent(d, true))
			{
				if (Utilities.IsOfType(d, type, allowSubclass))
					return d;

				if (object.ReferenceEquals(d, stopAt))
					break;

				if (null != stopAtType && stopAtType.IsInstanceOfType(d))
					break;
			}

			return null;
		}

		#endregion //GetAncestorFromType

		#region GetAncestorPropertyValue

		/// <summary>
		/// Returns the value of the property on the element or the nearest ancestor where it is set (not its default),
		/// stopping at <paramref name="stopAt"/>; null if none has it set.
		/// </summary>
		public static object GetAncestorPropertyValue(DependencyObject descendant, DependencyProperty property, DependencyObject stopAt)
		{
			if (null == property)
				throw new ArgumentNullException("property");

			for (DependencyObject d = descendant; null != d; d = Utilities.GetParent(d, true))
			{
				if (DependencyPropertyHelper.GetValueSource(d, property).BaseValueSource > BaseValueSource.Default)
					return d.GetValue(property);

				if (object.ReferenceEquals(d, stopAt))
					break;
			}

			return null;
		}

		#endregion //GetAncestorPropertyValue

		#region GetDescendantFromName

		/// <summary>
		/// Returns the first element named <paramref name="name"/> in the visual tree below the parent, or null.
		/// </summary>
		public static FrameworkElement GetDescendantFromName(DependencyObject parent, string name)
		{
			if (null == parent || string.IsNullOrEmpty(name))
				return null;

			int count = Utilities.GetVisualChildrenCount(parent);

			for (int i = 0; i < count; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				FrameworkElement fe = child as FrameworkElement;

				if (null != fe && fe.Name == name)
					return fe;
			}

			for (int i = 0; i < count; i++)
			{
				FrameworkElement found = Utilities.GetDescendantFromName(VisualTreeHelper.GetChild(parent, i), name);

				if (null != found)
					return found;
			}

			return null;
		}

		#endregion //GetDescendantFromName

		#region GetDescendantFromType

		/// <summary>
		/// Returns the first element of the type in the visual tree below the parent (nearest levels first), or null.
		/// </summary>
		public static DependencyObject GetDescendantFromType(DependencyObject parent, Type type, bool allowSubclass)
		{
			if (null == type)
				throw new ArgumentNullException("type");

			return Utilities.FindDescendant(parent, type, allowSubclass, null, null);
		}

		/// <summary>
		/// Returns the first element of type <typeparamref name="T"/> in the visual tree below the parent (nearest levels
		/// first) that the callback accepts, without searching inside elements of the skipped types; null if none.
		/// </summary>
		/// <param name="parent">The element whose descendants are searched.</param>
		/// <param name="allowSubclass">True to accept types derived from <typeparamref name="T"/>.</param>
		/// <param name="callback">Decides whether a found element is the one; null to take the first found.</param>
		/// <param name="typesToSkip">Types of elements whose descendants are not searched.</param>
		public static T GetDescendantFromType<T>(DependencyObject parent, bool allowSubclass,
			DependencyObjectSearchCallback<T> callback = null, params Type[] typesToSkip) where T : DependencyObject
		{
			Predicate<DependencyObject> accept = null;

			if (null != callback)
				accept = d => callback((T)d);

			return (T)Utilities.FindDescendant(parent, typeof(T), allowSubclass, accept, typesToSkip);
		}

		private static DependencyObject FindDescendant(DependencyObject parent, Type type, bool allowSubclass,
			Predicate<DependencyObject> accept, Type[] typesToSkip)
		{
			if (null == parent)
				return null;

			System.Collections.Generic.Queue<DependencyObject> queue = new System.Collections.Generic.Queue<DependencyObject>();
			queue.Enqueue(parent);

			while (queue.Count > 0)
			{
				DependencyObject current = queue.Dequeue();
				int count = Utilities.GetVisualChildrenCount(current);

				for (int i = 0; i < count; i++)
				{
					DependencyObject child = VisualTreeHelper.GetChild(current, i);

					if (Utilities.IsOfType(child, type, allowSubclass) && (null == accept || accept(child)))
						return child;

					if (!Utilities.IsOfAnyType(child, typesToSkip))
						queue.Enqueue(child);
				}
			}

			return null;
		}

		private static int GetVisualChildrenCount(DependencyObject d)
		{
			return d is Visual || d is Visual3D ? VisualTreeHelper.GetChildrenCount(d) : 0;
		}

		private static bool IsOfType(DependencyObject d, Type type, bool allowSubclass)
		{
			return allowSubclass ? type.IsInstanceOfType(d) : d.GetType() == type;
		}

		private static bool IsOfAnyType(DependencyObject d, Type[] types)
		{
			if (null == types)
				return false;

			foreach (Type type in types)
			{
				if (null != type && type.IsInstanceOfType(d))
					return true;
			}

			return false;
		}

		#endregion //GetDescendantFromType

		#region GetDeviceMatrix

		/// <summary>
		/// Returns the matrix that converts device independent units to device pixels (or back) for the visual's window;
		/// the identity matrix when the visual is not shown.
		/// </summary>
		/// <param name="toDevice">True for device independent units to pixels, false for the reverse.</param>
		/// <param name="visual">A visual in the window.</param>
		public static Matrix GetDeviceMatrix(bool toDevice, Visual visual)
		{
			PresentationSource source = null != visual ? PresentationSource.FromVisual(visual) : null;

			if (null == source || null == source.CompositionTarget)
				return Matrix.Identity;

			return toDevice ? source.CompositionTarget.TransformToDevice : source.CompositionTarget.TransformFromDevice;
		}

		#endregion //GetDeviceMatrix

		#region GetItemsHostFromItem

		/// <summary>
		/// Returns the items host panel (the panel of an ItemsControl) that contains the item container, or null.
		/// </summary>
		public static Panel GetItemsHostFromItem(DependencyObject item)
		{
			for (DependencyObject d = null != item ? Utilities.GetParent(item, false) : null; null != d; d = Utilities.GetParent(d, false))
			{
				Panel panel = d as Panel;

				if (null != panel && panel.IsItemsHost)
					return panel;
			}

			return null;
		}

		#endregion //GetItemsHostFromItem

		#region GetLineCount

		/// <summary>
		/// Returns the number of lines of the text (0 for null or empty text).
		/// </summary>
		public static int GetLineCount(string text)
		{
			if (string.IsNullOrEmpty(text))
				return 0;

			int count = 1;

			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];

				if (c == '\n')
					count++;
				else if (c == '\r')
				{
					count++;

					// \r\n is one line break
					if (i + 1 < text.Length && text[i + 1] == '\n')
						i++;
				}
			}

			return count;
		}

		#endregion //GetLineCount

		#region GetNonNeutralCulture

		/// <summary>
		/// Returns the specific culture of the element's Language (the current culture if it has none).
		/// </summary>
		public static CultureInfo GetNonNeutralCulture(FrameworkElement element)
		{
			return Utilities.GetNonNeutralCulture(element, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Returns the specific culture of the element's Language, or <paramref name="fallback"/> if it cannot be determined.
		/// </summary>
		public static CultureInfo GetNonNeutralCulture(FrameworkElement element, CultureInfo fallback)
		{
			if (null == element || null == element.Language)
				return fallback;

			try
			{
				CultureInfo culture = element.Language.GetEquivalentCulture();

				if (null != culture && culture.IsNeutralCulture)
					culture = CultureInfo.CreateSpecificCulture(culture.Name);

				return culture ?? fallback;
			}
			catch (InvalidOperationException)
			{
				return fallback;
			}
			catch (ArgumentException)
			{
				return fallback;
			}
		}

		#endregion //GetNonNeutralCulture

		#region GetParent

		/// <summary>
		/// Returns the visual parent of the element, or its logical parent when it has no visual parent.
		/// </summary>
		public static DependencyObject GetParent(DependencyObject element)
		{
			return Utilities.GetParent(element, true);
		}

		/// <summary>
		/// Returns the visual parent of the element; when it has none and <paramref name="useLogicalParent"/> is true,
		/// its logical parent.
		/// </summary>
		public static DependencyObject GetParent(DependencyObject element, bool useLogicalParent)
		{
			if (null == element)
				return null;

			DependencyObject parent = null;

			if (element is Visual || element is Visual3D)
				parent = VisualTreeHelper.GetParent(element);
			else if (element is ContentElement)
				parent = ContentOperations.GetParent((ContentElement)element);

			if (null == parent && useLogicalParent)
				parent = LogicalTreeHelper.GetParent(element);

			return parent;
		}

		#endregion //GetParent

		#region IsDescendantOf

		/// <summary>
		/// Returns true if <paramref name="descendant"/> is <paramref name="ancestor"/> or lies below it in the visual tree.
		/// </summary>
		public static bool IsDescendantOf(DependencyObject ancestor, DependencyObject descendant)
		{
			return Utilities.IsDescendantOf(ancestor, descendant, false);
		}

		/// <summary>
		/// Returns true if <paramref name="descendant"/> is <paramref name="ancestor"/> or lies below it in the visual tree
		/// (also through logical parents, e.g. out of a popup, when <paramref name="includeLogicalTree"/> is true).
		/// </summary>
		public static bool IsDescendantOf(DependencyObject ancestor, DependencyObject descendant, bool includeLogicalTree)
		{
			if (null == ancestor || null == descendant)
				return false;

			for (DependencyObject d = descendant; null != d; d = Utilities.GetParent(d, includeLogicalTree))
			{
				if (object.ReferenceEquals(d, ancestor))
					return true;
			}

			return false;
		}

		#endregion //IsDescendantOf

		#region IsNumericType

		/// <summary>
		/// Returns true if the type (or the underlying type of a nullable type) is a numeric type.
		/// </summary>
		public static bool IsNumericType(Type type)
		{
			type = CoreUtilities.GetUnderlyingType(type);

			if (null == type || type.IsEnum)
				return false;

			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Byte:
				case TypeCode.SByte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return true;
				default:
					return false;
			}
		}

		#endregion //IsNumericType

		#region RectFromPoints

		/// <summary>
		/// Returns the rectangle that the two corner points span.
		/// </summary>
		public static Rect RectFromPoints(Point point1, Point point2)
		{
			return new Rect(point1, point2);
		}

		#endregion //RectFromPoints

		#region SetPropertyFromStyle

		/// <summary>
		/// Sets <paramref name="targetProperty"/> of the target to the value that the style's setter of
		/// <paramref name="sourceProperty"/> holds; returns false if the style has no such setter.
		/// </summary>
		/// <param name="target">The object whose property is set.</param>
		/// <param name="targetProperty">The property set.</param>
		/// <param name="style">The style searched.</param>
		/// <param name="sourceProperty">The property whose setter is searched for.</param>
		/// <param name="searchBasedOnStyles">True to also search the styles that the style is based on.</param>
		public static bool SetPropertyFromStyle(DependencyObject target, DependencyProperty targetProperty, Style style,
			DependencyProperty sourceProperty, bool searchBasedOnStyles)
		{
			if (null == target || null == targetProperty || null == sourceProperty)
				return false;

			for (Style s = style; null != s; s = searchBasedOnStyles ? s.BasedOn : null)
			{
				foreach (SetterBase setterBase in s.Setters)
				{
					Setter setter = setterBase as Setter;

					if (null == setter || setter.Property != sourceProperty || !string.IsNullOrEmpty(setter.TargetName))
						continue;

					object value = setter.Value;
					BindingBase binding = value as BindingBase;
					DynamicResourceExtension dynamicResource = value as DynamicResourceExtension;

					if (null != binding)
						BindingOperations.SetBinding(target, targetProperty, binding);
					else if (null != dynamicResource && target is FrameworkElement)
						((FrameworkElement)target).SetResourceReference(targetProperty, dynamicResource.ResourceKey);
					else if (null != dynamicResource && target is FrameworkContentElement)
						((FrameworkContentElement)target).SetResourceReference(targetProperty, dynamicResource.ResourceKey);
					else
						target.SetValue(targetProperty, value);

					return true;
				}
			}

			return false;
		}

		#endregion //SetPropertyFromStyle

		#region ShouldSerialize

		/// <summary>
		/// Returns true if the property has a local value on the object that differs from its default value.
		/// </summary>
		public static bool ShouldSerialize(DependencyProperty property, DependencyObject instance)
		{
			if (null == property || null == instance)
				return false;

			object localValue = instance.ReadLocalValue(property);

			if (localValue == DependencyProperty.UnsetValue)
				return false;

			if (localValue is Expression)
				return true;

			object defaultValue = property.GetMetadata(instance.GetType()).DefaultValue;

			return !object.Equals(localValue, defaultValue);
		}

		#endregion //ShouldSerialize

		#region ShowMessageBox

		/// <summary>
		/// Shows a message box owned by the window of the element (or by no window) and returns the button pressed.
		/// </summary>
		public static MessageBoxResult ShowMessageBox(DependencyObject owner, string message, string title,
			MessageBoxButton buttons, MessageBoxImage image)
		{
			Window window = null != owner ? Window.GetWindow(owner) : null;

			if (null != window)
				return MessageBox.Show(window, message, title, buttons, image);

			return MessageBox.Show(message, title, buttons, image);
		}

		#endregion //ShowMessageBox

		#region ValidateTargetTypeOfStyle

		/// <summary>
		/// Throws an <see cref="ArgumentException"/> if the style targets a type that <paramref name="targetType"/> does
		/// not derive from.
		/// </summary>
		/// <param name="style">The style, or null.</param>
		/// <param name="targetType">The type of the element the style is for.</param>
		/// <param name="propertyName">The name of the property the style was set to, for the message.</param>
		public static void ValidateTargetTypeOfStyle(Style style, Type targetType, string propertyName)
		{
			if (null == style || null == style.TargetType || null == targetType)
				return;

			if (!style.TargetType.IsAssignableFrom(targetType))
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
					"The TargetType '{0}' of the style set to {1} must be '{2}' or a base type of it.",
					style.TargetType.Name, propertyName, targetType.Name), propertyName);
		}

		#endregion //ValidateTargetTypeOfStyle
	}
}
