using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Automation.Peers;
using System.Windows.Markup;

using Infragistics.Shared;
using Infragistics.Windows.Automation.Peers.DataPresenter;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Internal;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Licensing;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Represents a control for displaying tabular and hierarchical data.
	/// </summary>
    [ContentProperty("DataItems")] 
    [TemplatePart(Name = "PART_ContentSiteGrid", Type = typeof(System.Windows.Controls.Grid))]
    [DesignTimeVisible(true)]
    public class XamDataGrid : DataPresenterBase
	{
		#region Member Variables

		/// <summary>
		/// Mirrors the ViewSettings dependency property. OnPropertyChanged keeps it in step, and
		/// the getter recreates it when it is null.
		/// </summary>
		GridViewSettings				_viewSettings	= new GridViewSettings( );

        private UltraLicense _license;
		#endregion //Member Variables

		#region Constructors

        static XamDataGrid()
        {
            // Registered in the static constructor with a null default and a coerce callback.
            // ShouldSerialize and Reset compare against that null default.
            XamDataGrid.ViewSettingsProperty =
                DependencyProperty.Register("ViewSettings",
                typeof(GridViewSettings),
                typeof(XamDataGrid),
                new FrameworkPropertyMetadata(null,
                new CoerceValueCallback(OnCoerceViewSettings)));

            // Lets theme and generic styles target XamDataGrid rather than the base presenter
            // type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(XamDataGrid), new FrameworkPropertyMetadata(typeof(XamDataGrid)));
			
			// Runs once per type, before any instance exists, so commands are available to the
			// first grid.
			DataPresenterCommands.LoadCommands();

            Infragistics.Themes.ThemeManager.RegisterControl(typeof(XamDataGrid));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Infragistics.Windows.DataPresenter.XamDataGrid"/> class.
        /// </summary>
		public XamDataGrid( )
		{
            // A missing license file is ignored, so _license can stay null and construction still
            // succeeds.
            try
            {
                _license = LicenseManager.Validate(typeof(XamDataGrid), this) as UltraLicense;
            }
            catch (System.IO.FileNotFoundException)
            {
            }

            // Every grid starts with its own GridView. OnInitialized later binds that view's
            // settings to this control.
            CurrentViewInternal = new GridView();		
		}

		#endregion //Constructors

		#region Base Class Overrides

		#region OnInitialized

		/// <summary>
		/// Helper method for performing custom logic after the <see cref="FrameworkElement.Initialized"/> event has been raised for this element. 
		/// <seealso cref="FrameworkElement.OnInitialized"/>
		/// </summary>
		/// <param name="e">EventArgs containing data related to this event, typically the empty EventArgs</param>
		protected override void OnInitialized( EventArgs e )
		{
			// run all the base logic if any was specified
			base.OnInitialized( e );

			#region Sync ViewSettings Property

			// Writes the lazily created settings object into the dependency property, so the
			// binding below has a real value. Skipped in design mode.
			if ( !DesignerProperties.GetIsInDesignMode( this ) )
				this.SetValue( XamDataGrid.ViewSettingsProperty, this.ViewSettings );
			#endregion	//Sync ViewSettings Property

			// One-way from the grid to the view, so replacing ViewSettings here updates the view
			// but not the reverse.
			CurrentViewInternal.SetBinding(GridView.ViewSettingsProperty, Utilities.CreateBindingObject(XamDataGrid.ViewSettingsProperty, BindingMode.OneWay, this));			
		} 
		#endregion // OnInitialized

		#region OnPropertyChanged

		/// <summary>
		/// Executes whenever a <see cref="DependencyProperty"/> on this element changes.
		/// </summary>
		/// <param name="e">EventArgs providing information about the property change.</param>
		protected override void OnPropertyChanged( DependencyPropertyChangedEventArgs e )
		{
			// run all base logic if any was specified
			base.OnPropertyChanged( e );

			// Keeps the backing field in step with the property. A value that is not
			// GridViewSettings becomes null and is recreated on the next get.
			if( e.Property == XamDataGrid.ViewSettingsProperty )
				_viewSettings = e.NewValue as GridViewSettings;
		} 		
		#endregion // OnPropertyChanged

		#endregion //Base Class Overrides

		#region Public Properties

		#region Public

		#region ViewSettings


        /// <summary>
        /// Identifies the 'ViewSettings' dependency property
        /// </summary>
        public static readonly DependencyProperty ViewSettingsProperty;

        private static object OnCoerceViewSettings(DependencyObject d, object value)
        {
            // Outside design mode a null value is coerced to a new instance, so the property does
            // not hold null at runtime.
            if (value == null && !DesignerProperties.GetIsInDesignMode(d))
                return new GridViewSettings();

            return value;
        }

        /// <summary>
        /// Returns or sets the view settings.
        /// </summary>
        /// <seealso cref="Infragistics.Windows.DataPresenter.XamDataGrid.ViewSettingsProperty"/>
        [Bindable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public GridViewSettings ViewSettings
        {
            get
            {
                // Lazy creation covers reads made before OnInitialized has pushed a value into the
                // property.
                if (this._viewSettings == null && !DesignerProperties.GetIsInDesignMode(this))
                {
                    this._viewSettings = new GridViewSettings();
                }

                return this._viewSettings;
            }
            set
            {
                ///set the value of the property
                this.SetValue(XamDataGrid.ViewSettingsProperty, value);
            }
        } 
		#endregion ViewSettings

		#endregion //Public

		#region ShouldSerialize and Reset methods for top-level properties

		#region ViewSettings

		/// <summary>
		/// Indicates whether the property should be serialized.
		/// </summary>
		/// <returns>True when the property is not equal to its default value; otherwise false.</returns>
		/// <remarks>Intended for internal use.</remarks>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeViewSettings( )
		{
			// The registered default is null, so this returns true whenever ViewSettings is
			// non-null, which is always the case outside design mode.
			return this.ViewSettings != ( GridViewSettings )XamDataGrid.ViewSettingsProperty.DefaultMetadata.DefaultValue;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		/// <remarks>Intended for internal use.</remarks>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetViewSettings( )
		{
			// Assigns the null default; outside design mode the coerce callback turns it into a
			// fresh GridViewSettings.
			this.ViewSettings = ( GridViewSettings )XamDataGrid.ViewSettingsProperty.DefaultMetadata.DefaultValue;
		}
		#endregion ViewSettings
		#endregion ShouldSerialize and Reset methods for top-level properties

		#endregion //Public Properties
	}
}
