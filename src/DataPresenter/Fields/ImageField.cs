using System;

using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Markup;

using Infragistics.Windows.Helpers;
using Infragistics.Windows.Editors;
using System.Windows.Media;

using Infragistics.Windows.DataPresenter.Internal;

namespace Infragistics.Windows.DataPresenter
{
	#region ImageField Class

	/// <summary>
	/// A <see cref="Field"/> that is displayed using an Image read-only editor and whose value must be an <see cref="ImageSource"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">By default, this field will use a feature-rich <see cref="ImageEditor"/> as its <see cref="Field.Editor"/>.</para>
	/// </remarks>
	public class ImageField : Field
	{
		#region Private Members

		#region BaseUriProperty

		/// <summary>
		/// Identifies the <see cref="BaseUri"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BaseUriProperty = DependencyProperty.Register("BaseUri",
			typeof(Uri), typeof(ImageField), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None,
				new PropertyChangedCallback(OnBaseUriChanged)));

		/// <summary>
		/// The metadata options are None, so a change does not by itself invalidate layout or
		/// rendering. The editors learn of it only through this callback.
		/// </summary>
		private static void OnBaseUriChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.BaseUri, e.NewValue);
		}

		#endregion //BaseUriProperty	
    	
		#region ImageHeightProperty

		/// <summary>
		/// Identifies the <see cref="ImageHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register("ImageHeight",
			typeof(double), typeof(ImageField), new FrameworkPropertyMetadata(double.NaN,
				new PropertyChangedCallback(OnImageHeightChanged)));

		/// <summary>
		/// The default is NaN, which WPF sizes treat as auto. The callback runs only on a change,
		/// and boxed NaN equals boxed NaN, so leaving it unset or setting NaN again forwards
		/// nothing.
		/// </summary>
		private static void OnImageHeightChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.ImageHeight, e.NewValue);
		}

		#endregion //ImageHeightProperty	
    	
		#region ImageWidthProperty

		/// <summary>
		/// Identifies the <see cref="ImageWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register("ImageWidth",
			typeof(double), typeof(ImageField), new FrameworkPropertyMetadata(double.NaN,
				new PropertyChangedCallback(OnImageWidthChanged)));

		/// <summary>
		/// Same NaN rule as ImageHeight. Only a change away from the current value, or back to NaN
		/// from a number, is forwarded.
		/// </summary>
		private static void OnImageWidthChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.ImageWidth, e.NewValue);
		}

		#endregion //ImageWidthProperty	
    
		#region StretchProperty

		/// <summary>
		/// Identifies the <see cref="Stretch"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StretchProperty = DependencyProperty.Register("Stretch",
			typeof(Stretch), typeof(ImageField), new FrameworkPropertyMetadata(Stretch.Uniform,
				new PropertyChangedCallback(OnStretchChanged)));

		/// <summary>
		/// Stretch.Uniform is the registered default. Like every default here, it is not sent
		/// through this callback until the value changes.
		/// </summary>
		private static void OnStretchChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.Stretch, e.NewValue);
		}

		#endregion //StretchProperty	
    
		#region StretchDirectionProperty

		/// <summary>
		/// Identifies the <see cref="StretchDirection"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StretchDirectionProperty = DependencyProperty.Register("StretchDirection",
			typeof(StretchDirection), typeof(ImageField), new FrameworkPropertyMetadata(StretchDirection.Both,
				new PropertyChangedCallback(OnStretchDirectionChanged)));
		
		/// <summary>
		/// StretchDirection.Both is the registered default. Only later changes are forwarded.
		/// </summary>
		private static void OnStretchDirectionChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.StretchDirection, e.NewValue);
		}

		#endregion //StretchDirectionProperty	

		#endregion //Private Members

		#region Base Class Overrides

		#region DefaultEditorType

		/// <summary>
		/// Returns <see cref="ImageEditor"/>.
		/// </summary>
		protected override Type DefaultEditorType
		{
			// Cells of this field get an ImageEditor unless another editor type is chosen for the
			// field.
			get { return typeof(ImageEditor); }
		}

		#endregion //DefaultEditorType   

		#region ExpandEnumerablesByDefault

		/// <summary>
		/// Returns a boolean indicating whether to expand the columns of 
		/// records created for cells containing enumerable objects for this field.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> Overriding this property will have no effect on columns
		/// that have been explicitly added since once added to the FieldCollection for the FieldLayout, 
		/// the expansion column generator ignores the columns.</para></remarks>
		protected override bool ExpandEnumerablesByDefault
		{
			// Keeps enumerable cell values of this field unexpanded by default. Fields already in
			// the FieldCollection are unaffected.
			get { return false; }
		}

		#endregion //ExpandEnumerablesByDefault 

		#endregion //Base Class Overrides

		#region Public Properties

		#region BaseUri
		/// <summary>
		/// Gets or sets the base uri of the images presented in this field.
		/// </summary>
		/// <value>An optional image base <see cref="Uri"/>.  When setting the image source using
		/// a Uniform Resource Identifier (Uri), it will be relative to this base value.  
		/// BaseUri is inherited from the parent binding.
		/// </value>
		public Uri BaseUri
		{
			get
			{
				return (Uri)this.GetValue(BaseUriProperty);
			}
			set
			{
				this.SetValue(BaseUriProperty, value);
			}
		}
		#endregion //BaseUri	
    
		#region ImageHeight
		/// <summary>
		/// Gets or sets the height of the image.
		/// </summary>
		public double ImageHeight
		{
			get
			{
				// Returns NaN while unset. Test with double.IsNaN, since NaN == NaN is false.
				return (double)this.GetValue(ImageHeightProperty);
			}
			set
			{
				this.SetValue(ImageHeightProperty, value);
			}
		}
		#endregion //ImageHeight
    
		#region ImageWidth
		/// <summary>
		/// Gets or sets the width of the image.
		/// </summary>
		public double ImageWidth
		{
			get
			{
				// Returns NaN while unset, the same as ImageHeight.
				return (double)this.GetValue(ImageWidthProperty);
			}
			set
			{
				this.SetValue(ImageWidthProperty, value);
			}
		}
		#endregion //ImageWidth
    
    
		#region Stretch
		/// <summary>
		/// Gets or sets the stretching mode of the preview image area.
		/// </summary>
		public Stretch Stretch
		{
			get
			{
				return (Stretch)this.GetValue(StretchProperty);
			}
			set
			{
				this.SetValue(StretchProperty, value);
			}
		}
		#endregion //Stretch
    
		#region StretchDirection
		/// <summary>
		/// Gets or sets size constraints for stretching the image.
		/// </summary>
		public StretchDirection StretchDirection
		{
			get
			{
				return (StretchDirection)this.GetValue(StretchDirectionProperty);
			}
			set
			{
				this.SetValue(StretchDirectionProperty, value);
			}
		} 
		#endregion //StretchDirection
    
		#endregion //Public Properties

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ImageField"/>
		/// </summary>
		public ImageField() : base() { }

		#endregion //Constructor
	}

	#endregion //ImageField Class
}
