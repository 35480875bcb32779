// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Infragistics.Windows.Editors
{
	#region ImageEditor

	/// <summary>
	/// Shows its value as an image: an ImageSource, the bytes or stream of an image file, or a URI or path (relative to
	/// <see cref="BaseUri"/>); see <see cref="ImageSourceFromRawData"/>. <see cref="Stretch"/>, <see cref="StretchDirection"/>,
	/// <see cref="ImageWidth"/> and <see cref="ImageHeight"/> size it.
	/// </summary>
	public class ImageEditor : ValueEditor
	{
		#region Constructor

		static ImageEditor()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageEditor), new FrameworkPropertyMetadata(typeof(ImageEditor)));
		}

		/// <summary>
		/// Creates an image editor.
		/// </summary>
		public ImageEditor()
		{
		}

		#endregion //Constructor

		#region Properties

		#region BaseUri

		/// <summary>
		/// Identifies the <see cref="BaseUri"/> dependency property
		/// </summary>
		public static readonly DependencyProperty BaseUriProperty = DependencyProperty.Register("BaseUri",
			typeof(Uri), typeof(ImageEditor), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(ImageEditor.OnImageInputChanged)));

		/// <summary>
		/// The URI relative paths of the value are resolved against.
		/// </summary>
		public Uri BaseUri
		{
			get { return (Uri)this.GetValue(ImageEditor.BaseUriProperty); }
			set { this.SetValue(ImageEditor.BaseUriProperty, value); }
		}

		#endregion //BaseUri

		#region Image

		private static readonly DependencyPropertyKey ImagePropertyKey = DependencyProperty.RegisterReadOnly("Image",
			typeof(ImageSource), typeof(ImageEditor), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Identifies the read-only <see cref="Image"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ImageProperty = ImagePropertyKey.DependencyProperty;

		/// <summary>
		/// The image made from the value, or null.
		/// </summary>
		public ImageSource Image
		{
			get { return (ImageSource)this.GetValue(ImageEditor.ImageProperty); }
		}

		private static void OnImageInputChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			ImageEditor editor = (ImageEditor)target;
			editor.SetValue(ImagePropertyKey, ImageEditor.ImageSourceFromRawData(editor.Value, editor.BaseUri));
		}

		#endregion //Image

		#region ImageHeight

		/// <summary>
		/// Identifies the <see cref="ImageHeight"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register("ImageHeight",
			typeof(double), typeof(ImageEditor), new FrameworkPropertyMetadata(double.NaN));

		/// <summary>
		/// The height of the image (NaN: from the image).
		/// </summary>
		public double ImageHeight
		{
			get { return (double)this.GetValue(ImageEditor.ImageHeightProperty); }
			set { this.SetValue(ImageEditor.ImageHeightProperty, value); }
		}

		#endregion //ImageHeight

		#region ImageWidth

		/// <summary>
		/// Identifies the <see cref="ImageWidth"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register("ImageWidth",
			typeof(double), typeof(ImageEditor), new FrameworkPropertyMetadata(double.NaN));

		/// <summary>
		/// The width of the image (NaN: from the image).
		/// </summary>
		public double ImageWidth
		{
			get { return (double)this.GetValue(ImageEditor.ImageWidthProperty); }
			set { this.SetValue(ImageEditor.ImageWidthProperty, value); }
		}

		#endregion //ImageWidth

		#region Stretch

		/// <summary>
		/// Identifies the <see cref="Stretch"/> dependency property
		/// </summary>
		public static readonly DependencyProperty StretchProperty = DependencyProperty.Register("Stretch",
			typeof(Stretch), typeof(ImageEditor), new FrameworkPropertyMetadata(Stretch.Uniform));

		/// <summary>
		/// How the image fills the editor.
		/// </summary>
		public Stretch Stretch
		{
			get { return (Stretch)this.GetValue(ImageEditor.StretchProperty); }
			set { this.SetValue(ImageEditor.StretchProperty, value); }
		}

		#endregion //Stretch

		#region StretchDirection

		/// <summary>
		/// Identifies the <see cref="StretchDirection"/> dependency property
		/// </summary>
		public static readonly DependencyProperty StretchDirectionProperty = DependencyProperty.Register("StretchDirection",
			typeof(StretchDirection), typeof(ImageEditor), new FrameworkPropertyMetadata(StretchDirection.Both));

		/// <summary>
		/// Whether the image may grow, shrink or both when stretched.
		/// </summary>
		public StretchDirection StretchDirection
		{
			get { return (StretchDirection)this.GetValue(ImageEditor.StretchDirectionProperty); }
			set { this.SetValue(ImageEditor.StretchDirectionProperty, value); }
		}

		#endregion //StretchDirection

		#endregion //Properties

		#region Methods

		#region ImageSourceFromRawData

		/// <summary>
		/// Makes an image from raw data: an ImageSource as is; the bytes or stream of an image file (decoded); a URI, or text
		/// that is a path or URI (relative ones resolved against baseUri). Returns null for no value or data that is not an image.
		/// </summary>
		public static ImageSource ImageSourceFromRawData(object value, Uri baseUri)
		{
			if (value == null || value is DBNull)
				return null;

			ImageSource source = value as ImageSource;
			if (source != null)
				return source;

			try
			{
				byte[] bytes = value as byte[];
				if (bytes != null)
					return bytes.Length == 0 ? null : ImageEditor.FromStream(new MemoryStream(bytes, false));

				Stream stream = value as Stream;
				if (stream != null)
					return ImageEditor.FromStream(stream);

				Uri uri = value as Uri;
				string text = value as string;

				if (uri == null && !string.IsNullOrEmpty(text))
				{
					if (!Uri.TryCreate(text, UriKind.RelativeOrAbsolute, out uri))
						return null;
				}

				if (uri == null)
					return null;

				if (!uri.IsAbsoluteUri)
				{
					if (baseUri == null || !baseUri.IsAbsoluteUri)
						uri = new Uri(Path.GetFullPath(uri.OriginalString));
					else
						uri = new Uri(baseUri, uri);
				}

				BitmapImage image = new BitmapImage();
				image.BeginInit();
				image.UriSource = uri;
				image.CacheOption = BitmapCacheOption.OnLoad;
				image.EndInit();

				return image;
			}
			catch (Exception e)
			{
				if (e is OutOfMemoryException || e is StackOverflowException)
					throw;

				// data that is not an image shows nothing
				return null;
			}
		}

		private static ImageSource FromStream(Stream stream)
		{
			BitmapImage image = new BitmapImage();
			image.BeginInit();
			image.StreamSource = stream;
			image.CacheOption = BitmapCacheOption.OnLoad;
			image.EndInit();

			if (image.CanFreeze)
				image.Freeze();

			return image;
		}

		#endregion //ImageSourceFromRawData

		/// <summary>
		/// Updates <see cref="Image"/> from the value.
		/// </summary>
		protected override void OnValueChanged(object oldValue, object newValue)
		{
			base.OnValueChanged(oldValue, newValue);

			this.SetValue(ImagePropertyKey, ImageEditor.ImageSourceFromRawData(newValue, this.BaseUri));
		}

		/// <summary>
		/// The size follows the image unless <see cref="ImageWidth"/> (horizontal) or <see cref="ImageHeight"/> (vertical) is set.
		/// </summary>
		public override bool IsExtentBasedOnValue(Orientation orientation)
		{
			return orientation == Orientation.Horizontal ? double.IsNaN(this.ImageWidth) : double.IsNaN(this.ImageHeight);
		}

		#endregion //Methods
	}

	#endregion //ImageEditor
}
