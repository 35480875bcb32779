/*
 * Keeps a row of cell presenters clipped to a window along the field layout's scrolling axis, and
 * offsets the row with a translation that cancels its render offset. When the data context
 * changes, the element finds its RecordPresenter, registers itself as that presenter's cell area
 * and binds its FixedFieldInfo to the presenter's. A FixedFieldInfo change binds its offset,
 * viewport extent and extent into local properties. A change to any of these, or to the render
 * size, minimum panel extent or render offset, re-runs the Clip coercion, which derives the
 * rectangle from those values. The RenderTransform coercion supplies the cancelling translation
 * whenever no explicit transform is set.
 */
using System;
using System.Security;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Windows.Automation.Peers;

using Infragistics.Shared;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A <see cref="ContentControl"/> that represents an entire row of <see cref="CellValuePresenter"/> elements.
	/// </summary>
	/// <remarks>
	/// <p class="body">The RecordCellAreaBase is a ContentControl that contains a <see cref="VirtualizingDataRecordCellPanel"/>
	/// that is the virtualizing panel that manages the individual <see cref="CellValuePresenter"/> elements that are used to 
	/// display cell values.</p>
	/// <p class="note"><b>Note:</b> the VirtualizingDataRecordCellPanel is not a virtualizing panel 
	/// when the FieldLayout is configured to display its records in card form.</p>
	/// </remarks>
	/// <seealso cref="CellValuePresenter"/>
	/// <seealso cref="VirtualizingDataRecordCellPanel"/>
	/// <seealso cref="RecordPresenter"/>
	/// <seealso cref="DataPresenterBase"/>
	public abstract class RecordCellAreaBase : ContentControl
	{
		#region Private Members

		/// <summary>
		/// Set in OnDataContextChanged; null until a RecordPresenter is found, and CoerceClip
		/// computes nothing while it is null.
		/// </summary>
		private RecordPresenter		_containingRp;
		/// <summary>
		/// Lower bound for the clip length along the scrolling axis, so the clip is never shorter
		/// than this.
		/// </summary>
		private double 				_minCellPanelExtent;
		/// <summary>
		/// Added to the fixed-field offset in CoerceClip and negated by _noScrollableTransform.
		/// </summary>
		private Vector 				_renderOffset;

		// This transform negates the render offset. When there is no offsetting 
		// it is not needed.
		//
		private TranslateTransform _noScrollableTransform;

		/// <summary>
		/// Bound to the containing RecordPresenter's FixedFieldInfo; a null value turns off both
		/// clip and transform coercion.
		/// </summary>
		private static readonly DependencyProperty FixedFieldInfoProperty;
		/// <summary>
		/// The three internal properties are bound to the FixedFieldInfo's values only so their
		/// change callbacks can re-coerce the clip when those values move.
		/// </summary>
		internal static readonly DependencyProperty FixedFieldOffsetProperty;
		internal static readonly DependencyProperty FixedFieldViewportExtentProperty;
		internal static readonly DependencyProperty FixedFieldExtentProperty;

		#endregion //Private Members

		#region Constructor

		static RecordCellAreaBase()
		{
			// AddOwner shares the panel's property identity but gives this type its own change
			// callbacks; offset, viewport extent and extent all use the same callback.
			RecordCellAreaBase.FixedFieldInfoProperty = VirtualizingDataRecordCellPanel.FixedFieldInfoProperty.AddOwner(typeof(RecordCellAreaBase), new FrameworkPropertyMetadata(new PropertyChangedCallback(RecordCellAreaBase.OnFixedFieldInfoChanged)));
			RecordCellAreaBase.FixedFieldOffsetProperty = VirtualizingDataRecordCellPanel.FixedFieldOffsetProperty.AddOwner(typeof(RecordCellAreaBase), new FrameworkPropertyMetadata(new PropertyChangedCallback(RecordCellAreaBase.OnFixedFieldOffsetsChanged)));
			RecordCellAreaBase.FixedFieldViewportExtentProperty = VirtualizingDataRecordCellPanel.FixedFieldViewportExtentProperty.AddOwner(typeof(RecordCellAreaBase), new FrameworkPropertyMetadata(new PropertyChangedCallback(RecordCellAreaBase.OnFixedFieldOffsetsChanged)));
			RecordCellAreaBase.FixedFieldExtentProperty = VirtualizingDataRecordCellPanel.FixedFieldExtentProperty.AddOwner(typeof(RecordCellAreaBase), new FrameworkPropertyMetadata(new PropertyChangedCallback(RecordCellAreaBase.OnFixedFieldOffsetsChanged)));

			// The data context is the hook that locates the containing RecordPresenter.
			FrameworkElement.DataContextProperty.OverrideMetadata( typeof(RecordCellAreaBase),
				new FrameworkPropertyMetadata( OnDataContextChanged ) );

			// Default null plus coercion lets the clip be computed whenever no value is set
			// locally.
			UIElement.ClipProperty.OverrideMetadata(typeof(RecordCellAreaBase), new FrameworkPropertyMetadata(null, new CoerceValueCallback(CoerceClip)));

			UIElement.RenderTransformProperty.OverrideMetadata(typeof(RecordCellAreaBase), new FrameworkPropertyMetadata(null, new CoerceValueCallback(CoerceRenderTransform)));

			GridUtilities.SuppressBringIntoView( typeof( RecordCellAreaBase ) );
		}

		/// <summary>
		/// Called as part of the instance initialization.
		/// </summary>
		protected RecordCellAreaBase( )
		{
		}
		#endregion //Constructor

		#region Base class overrides

		/// <summary>
		/// Called when the render size has changed
		/// </summary>
		/// <param name="sizeInfo">Size change details</param>
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			FieldLayout fl = this._containingRp != null ? this._containingRp.FieldLayout : null;

			if ( fl != null )
			{
                bool fldLayoutIsHorizontal = fl.IsHorizontal;

				// The clip rectangle is built from RenderSize, so any size change must recompute
				// it.
				this.CoerceValue(UIElement.ClipProperty);

                // Horizontal layouts scroll vertically, so only the dimension along the scrolling
                // axis affects the far fixed transform.
                if (fldLayoutIsHorizontal && sizeInfo.HeightChanged || !fldLayoutIsHorizontal && sizeInfo.WidthChanged)
				{
					// A presenter may host other areas; only its registered cell area drives the
					// far transform.
					if ( this._containingRp.CellArea == this )
						this._containingRp.VerifyFixedFarTransform();
				}
			}

			base.OnRenderSizeChanged(sizeInfo);
		}
		#endregion //Base class overrides

		#region Private/Internal Properties

		#region MinCellPanelExtent
		internal double MinCellPanelExtent
		{
			get { return this._minCellPanelExtent; }
			set
			{
				// AreClose suppresses re-coercion for floating-point noise.
				if (value != this._minCellPanelExtent &&
					!GridUtilities.AreClose(value, this._minCellPanelExtent))
				{
					this._minCellPanelExtent = value;

                    // CoerceClip ignores this value unless FixedFieldInfo is set, so coercing
                    // otherwise would do nothing.
                    if ( this.GetValue(RecordCellAreaBase.FixedFieldInfoProperty) != null )
                        this.CoerceValue(UIElement.ClipProperty);
				}
			}
		}

		#endregion //MinCellPanelExtent	
    
		#region RenderOffset
		internal Vector RenderOffset
		{
			get { return this._renderOffset; }
			set
			{
				if (value != this._renderOffset)
				{
					this._renderOffset = value;

					TranslateTransform oldTransform = this._noScrollableTransform;

					// A zero offset needs no cancelling translation, so the transform is dropped
					// rather than kept as a no-op.
					if (value.X == 0 && value.Y == 0)
						this._noScrollableTransform = null;
					else if (this._noScrollableTransform == null)
						this._noScrollableTransform = new TranslateTransform(-value.X, -value.Y);
					else
					{
						// Updating the existing instance in place keeps it the applied value, so
						// RenderTransform needs re-coercion only when the instance itself is
						// created or dropped.
						this._noScrollableTransform.X = -value.X;
						this._noScrollableTransform.Y = -value.Y;
					}

					// We need to trigger the rendertransform coercion and clip coercion.
					//
					if (oldTransform != this._noScrollableTransform)
						this.CoerceValue(UIElement.RenderTransformProperty);

					// The clip start includes the render offset, so it always shifts with it.
					this.CoerceValue(UIElement.ClipProperty);

					if (this._containingRp != null && this == this._containingRp.CellArea)
						this._containingRp.VerifyFixedFarTransform();
				}
			}
		}
		#endregion //RenderOffset	
    
		#endregion //Private/Internal Properties

		#region Methods

			#region Private Methods

		#region CoerceClip

        /// <summary>
        /// An explicitly set clip is returned untouched; the computed clip applies only when the
        /// value is null, the element has a non-zero size, a presenter is known and FixedFieldInfo
        /// is set.
        /// </summary>
        private static object CoerceClip(DependencyObject d, object newValue)
		{
			// we don't want internal changes to the app value
			if (newValue != null)
				return newValue;

			RecordCellAreaBase recordarea = (RecordCellAreaBase)d;

			Size renderSize = recordarea.RenderSize;

			RecordPresenter rp = recordarea._containingRp;

			if (renderSize.Width > 0 && renderSize.Height > 0 && rp != null)
			{
                FixedFieldInfo fixedFieldInfo = (FixedFieldInfo)d.GetValue(RecordCellAreaBase.FixedFieldInfoProperty);

				FieldLayout fieldLayout = rp.FieldLayout;

				if (null != fixedFieldInfo && fieldLayout != null)
				{
					bool isHorizontal = fieldLayout.IsHorizontal;

					Rect render = new Rect(renderSize);

					double breadthOfSide = isHorizontal ? renderSize.Height : renderSize.Width;

					// Use the data context of the record area since it should always correspond to the record or fieldlayout 
					// record to which it belongs.
					//
					object datacontext = recordarea.DataContext;

					double offset = fixedFieldInfo.Offset;
					// The extent is capped by the fixed area's edge as computed for this record
					// and area, so the clip never runs past it.
					double extent = Math.Min(fixedFieldInfo.Extent, VirtualizingDataRecordCellPanel.CalculateFixedRecordAreaEdge(isHorizontal, breadthOfSide, rp, datacontext as Record, recordarea, datacontext is FieldLayout));
					double viewportExtent = fixedFieldInfo.ViewportExtent;

					// Example: extent 500, viewport 300, offset 50 gives -max(150, 0) = -150; with
					// width 500 and zero render offset the clip runs from 50 with width 500 - 50 -
					// 150 = 300, i.e. exactly the viewport.
					double offsetFromFixedBound = -Math.Max(extent - viewportExtent - offset, 0);
					double availableSpace = Math.Max(recordarea._minCellPanelExtent, 0);

                    if (isHorizontal)
                    {
						// The render offset is added after offsetFromFixedBound is computed, so it
						// moves the clip start and shortens its length by the same amount.
						offset += recordarea._renderOffset.Y;
                        render.Y += offset;
                        render.Height = Math.Max(availableSpace, render.Height - offset + offsetFromFixedBound);
                        // On the cross axis the clip is widened by one unit on each side.
                        render.X -= 1;
                        render.Width += 2;
                    }
                    else
                    {
						offset += recordarea._renderOffset.X;
                        render.X += offset;
                        render.Width = Math.Max(availableSpace, render.Width - offset + offsetFromFixedBound);
                        render.Y -= 1;
                        render.Height += 2;
                    }

					// A zero-area clip is replaced by the shared empty geometry instead of a new
					// rectangle.
					if (render.Width == 0 || render.Height == 0)
						return Geometry.Empty;

					RectangleGeometry geometry = new RectangleGeometry(render);

					// We should freeze it too so that we don't return a different instance each time
					geometry.Freeze();

					return geometry;
				}
			}

			return newValue;
		}
		#endregion //CoerceClip

		#region CoerceRenderTransform

		private static object CoerceRenderTransform( DependencyObject d, object newValue )
		{
			Transform t = newValue as Transform;

			// A real, non-identity transform set from outside takes precedence over the cancelling
			// translation.
			if ( t != null && t != Transform.Identity )
				return newValue;

			RecordCellAreaBase recordarea = (RecordCellAreaBase)d;

            // The cancelling translation is applied only while fixed-field info is present and the
            // render offset is non-zero.
            if (recordarea._noScrollableTransform != null && null != recordarea.GetValue(RecordCellAreaBase.FixedFieldInfoProperty))
				return recordarea._noScrollableTransform;

			return newValue;
		}
		#endregion //CoerceRenderTransform	
    
		#region OnDataContextChanged
		private static void OnDataContextChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			RecordCellAreaBase recordarea = d as RecordCellAreaBase;

			if ( e.NewValue != null )
			{
				RecordPresenter rp = null;
				Record record = e.NewValue as Record;

				if ( null != record )
				{
					// A Record data context maps directly to its presenter; otherwise the visual
					// tree is searched for the nearest RecordPresenter ancestor.
					rp = RecordPresenter.FromRecord( record );
				}

				if ( null == rp )
					rp = Utilities.GetAncestorFromType( recordarea, typeof( RecordPresenter ), true ) as RecordPresenter;

				recordarea._containingRp = rp;

				Binding b;

				if ( null != rp )
				{
					rp.CellArea = recordarea;
					
					b = Utilities.CreateBindingObject(RecordPresenter.FixedFieldInfoProperty, BindingMode.OneWay, rp);
				}
				else
				{
					// With no presenter found yet, the binding resolves the nearest
					// RecordPresenter ancestor itself once the element is in the tree.
					RelativeSource relSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(RecordPresenter), 1);
					b = Utilities.CreateBindingObject(RecordPresenter.FixedFieldInfoProperty, BindingMode.OneWay, relSource);
				}
				recordarea.SetBinding( RecordCellAreaBase.FixedFieldInfoProperty, b);

				if ( null != rp )
				{
					// Without a presenter CoerceClip would return the unset value, so the coercion
					// is only worth running here.
					recordarea.CoerceValue(UIElement.ClipProperty);
				}
			}
			else
			{
				// Clearing FixedFieldInfo fires OnFixedFieldInfoChanged with null, which removes
				// the three value bindings.
				recordarea.ClearValue(RecordCellAreaBase.FixedFieldInfoProperty);
			}
		}
		#endregion //OnDataContextChanged	
    
		#endregion //Private Methods	
    
		#endregion //Methods

        #region FixedFieldInfo Change Methods
        private static void OnFixedFieldInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RecordCellAreaBase area = (RecordCellAreaBase)d;
            FixedFieldInfo info = (FixedFieldInfo)e.NewValue;

            if (info != null)
            {
                // One-way bindings to the info's values keep the local copies current so
                // OnFixedFieldOffsetsChanged fires on each change.
                area.SetBinding(FixedFieldOffsetProperty,
                    Utilities.CreateBindingObject(FixedFieldInfo.OffsetProperty, BindingMode.OneWay, info));
                area.SetBinding(FixedFieldViewportExtentProperty,
                    Utilities.CreateBindingObject(FixedFieldInfo.ViewportExtentProperty, BindingMode.OneWay, info));
                area.SetBinding(FixedFieldExtentProperty,
                    Utilities.CreateBindingObject(FixedFieldInfo.ExtentProperty, BindingMode.OneWay, info));
            }
            else
            {
                BindingOperations.ClearBinding(area, FixedFieldOffsetProperty);
                BindingOperations.ClearBinding(area, FixedFieldViewportExtentProperty);
                BindingOperations.ClearBinding(area, FixedFieldExtentProperty);
            }

            area.CoerceValue(UIElement.ClipProperty);
            // Both coercions check FixedFieldInfo, so both must be re-run whenever it is set or
            // cleared.
            area.CoerceValue(UIElement.RenderTransformProperty);
        }

        private static void OnFixedFieldOffsetsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(UIElement.ClipProperty);
        }
        #endregion //FixedFieldInfo Change Methods
    }
}
