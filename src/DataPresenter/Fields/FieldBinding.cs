using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A limited binding class with a DataContext source to work with the <see cref="Field"/>, <see cref="FieldLayout"/> and 
	/// <see cref="FieldLayoutSettings"/> styles. It allows for relative binding expressions with a limited set of statically
	/// resolvable features. It uses a <see cref="System.Windows.Data.Binding"/> to provide the result.
	/// </summary>	
	/// <remarks>
	/// This class is effectively a wrapper around the <see cref="System.Windows.Data.Binding"/> which constructs and returns 
	/// a <see cref="System.Windows.Data.Binding"/> object it as the value of the markup. 
	/// 
	/// <para class="body">Using a <see cref="FieldBinding"/> in the place of a direct binding using the <see 
	/// cref="System.Windows.Data.Binding"/> expression markup allows for a simpler binding due to the known starting binding 
	/// contents. Once the binding has been provided, the properties of the <see cref="FieldBinding"/> can no longer be changed.
	/// </para>
	/// </remarks>
    /// <seealso cref="System.Windows.Data.Binding"/>
	[MarkupExtensionReturnType(typeof(object))]
    [Localizability( LocalizationCategory.None, Modifiability = Modifiability.Unmodifiable, Readability = Readability.Unreadable )]
	public class FieldBinding : MarkupExtension
	{
		#region Member variables
        /// <summary>
        /// Built on the first ProvideValue call with a target, then reused for every later call, so
        /// the path and defaults chosen for the first target apply to all later ones.
        /// </summary>
        private Binding _binding;
        private IValueConverter _converter;
        private System.Globalization.CultureInfo _converterCulture;
        private object _converterParameter;
        private BindingMode _bindingMode = BindingMode.Default;
        private bool _notifyOnSourceUpdated;
        private bool _notifyOnTargetUpdated;
        private bool _notifyOnValidationError;
        private string _path;
        private string _stringFormat;
        private object _targetNullValue;
        private UpdateSourceTrigger _updateSourceTrigger;
        /// <summary>
        /// Set once the Binding has been built. After that every setter throws through
        /// CheckIsSealed.
        /// </summary>
        private bool _isSealed;
		#endregion // Member variables

		#region Constructor
		/// <summary>
		/// Creates a new, unintialized instance of the <see cref="FieldBinding"/> class.
		/// </summary>
		public FieldBinding()
		{
		}


        /// <summary>
        /// Creates a new instance of the <see cref="FieldBinding"/> class with the specified path.
        /// </summary>
        /// <param name="path">The path to which the path will refer</param>
        /// <seealso cref="Path"/>
        /// <seealso cref="PropertyPath"/>
        public FieldBinding( string path )
        {
            this._path = path;
        }

		#endregion // Constructor

		#region Base class overrides

        #region ProvideValue

        /// <summary>
        /// Returns a object containing binding information provided from the constructor and the bindable properties of the <see cref="System.Windows.Data.Binding"/> object
        /// </summary>
        /// <param name="serviceProvider">information about the target of the binding type.</param>
        /// <returns>The value provided by the <see cref="System.Windows.Data.Binding"/> constructed for the target</returns>
        /// <exception cref="XamlParseException"><para class="body"><see cref="XamlParseException"/> 1) Is thrown if the <see cref="FieldBinding"/> is directly set to a property that has a type of <see cref="System.Windows.Data.BindingBase"/>, 
        ///  2) If the TargetObject is not a <see cref="Field"/>, <see cref="FieldLayout"/>, <see cref="FieldLayoutSettings"/> or <see cref="FieldSettings"/></para></exception>
        public override object ProvideValue( IServiceProvider serviceProvider )
        {
            // Without a service provider or a target service there is nothing to bind to. The
            // extension itself is returned and stays unsealed.
            if ( serviceProvider != null )
            {
                IProvideValueTarget pvt = serviceProvider.GetService( typeof( IProvideValueTarget ) ) as IProvideValueTarget;

                if ( pvt != null )
                {
                    object targetObject = pvt.TargetObject;
                    object targetProperty = pvt.TargetProperty;

                    // Used only to build the exception messages below.
                    string propName;
                    Type propType = null;
                    bool dataContextProperty = false;
                    object propDefaultValue = null;

                    if ( null == targetProperty )
                    {
                        propName = null;
                    }
                    else
                    {
                        DependencyProperty dp = targetProperty as DependencyProperty;

                        if ( dp != null )
                        {
                            propName = dp.Name;
                            propType = dp.PropertyType;
                            // The default comes from the metadata registered for the target's
                            // runtime type, so an OverrideMetadata on a derived type is honoured.
                            PropertyMetadata pm = targetObject != null ? dp.GetMetadata( targetObject.GetType() ) : null;
                            propDefaultValue = pm != null ? pm.DefaultValue : null;

                            // The marker must never reach the Binding as a TargetNullValue, so it
                            // is treated as having no default.
                            if ( propDefaultValue == (object)Field.DefaultValueMarker.Instance )
                                propDefaultValue = null;

                            // A binding on DataContext itself can't use Self's DataContext as its
                            // source, since that is the value being set. The path below starts
                            // from the DataPresenter instead.
                            dataContextProperty = dp == Field.DataContextProperty;
                        }
                        else
                        {
                            PropertyInfo propInfo = targetProperty as PropertyInfo;

                            if ( propInfo != null )
                            {
                                propName = propInfo.Name;
                                propType = propInfo.PropertyType;
                            }
                            else
                            {
                                // Neither a dependency property nor a CLR property, so the type
                                // name stands in for the name in error messages and propType stays
                                // null.
                                propName = targetProperty.GetType().Name;
                            }
                        }
                    }

                    if ((null != propType ) && typeof (BindingBase).IsAssignableFrom( propType ))
                    {
                        // we don't want the binding itself to be bound, we want it bound to the
                        // value. if it has a value converter, etc.
                        string exMessage = DataPresenterBase.GetString("LE_FieldBinding_InvalidUse_ToBinding", propName);

                        throw new XamlParseException( exMessage );
                    }

                    // The flags below are set on every call that reaches this point, including
                    // calls that reuse a Binding that has already been built.
                    if (targetObject is Field || 
                        targetObject is FieldLayout || 
                        targetObject is FieldLayoutSettings ||
                        targetObject is FieldSettings)
                    {
                        FieldSettings targetfieldSettings = targetObject as FieldSettings;

                        if ( null != targetfieldSettings )
                        {
                            targetfieldSettings.HasFieldBinding = true;
                        }
                        else
                        {
                            FieldLayoutSettings fieldLayoutSettings = targetObject as FieldLayoutSettings;

                            if ( null != fieldLayoutSettings )
                            {
                                fieldLayoutSettings.HasFieldBinding = true;
                            }
                        }

                        if ( null == this._binding )
                        {
                            this._binding = new Binding();

                            // Every path starts at the target object itself. "(0)" is the first
                            // path parameter, FrameworkElement.DataContextProperty, given on the
                            // PropertyPath below.
                            this._binding.RelativeSource = RelativeSource.Self;
                            
                            StringBuilder str = new StringBuilder();

                            if ( dataContextProperty )
                            {
                                // A Field reaches the DataPresenter through its owner layout,
                                // while a FieldLayout reaches it directly. Settings objects have
                                // no such route, so a DataContext binding on them throws.
                                if ( targetObject is Field )
                                    str.Append( "Owner.DataPresenter.(0)" );
                                else if ( targetObject is FieldLayout )
                                    str.Append( "DataPresenter.(0)" );
                                else
                                {
                                    string exMessage = DataPresenterBase.GetString("LE_FieldBinding_InvalidUse_ToBinding", propName);

                                    throw new XamlParseException( exMessage );
                                }
                            }
                            else str.Append( "(0)" );

                            // Example: Path "Name" on a Field's DataContext gives
                            // "Owner.DataPresenter.(0).Name". On any other property it gives
                            // "(0).Name". An empty path binds to the DataContext itself.
                            if ( !string.IsNullOrEmpty( this._path ) )
                            {
                                str.Append( "." );
                                str.Append( this._path );
                            }

                            this._binding.Path = new PropertyPath( str.ToString(), FrameworkElement.DataContextProperty );
                            
                            this._binding.Mode = this._bindingMode;
                            this._binding.Converter = this._converter;
                            this._binding.ConverterCulture = this._converterCulture;
                            this._binding.ConverterParameter = this._converterParameter;
                            this._binding.NotifyOnSourceUpdated = this._notifyOnSourceUpdated;
                            this._binding.NotifyOnTargetUpdated = this._notifyOnTargetUpdated;
                            this._binding.NotifyOnValidationError = this._notifyOnValidationError;
                            this._binding.StringFormat = this._stringFormat;

                            // An explicit TargetNullValue wins. A null one falls back to the
                            // target property's default, so a null source still yields that
                            // default. If neither exists the Binding's own TargetNullValue is left
                            // untouched.
                            if ( _targetNullValue != null )
                                this._binding.TargetNullValue = this._targetNullValue;
                            else if ( propDefaultValue != null )
                                this._binding.TargetNullValue = propDefaultValue;

                            this._binding.UpdateSourceTrigger = this._updateSourceTrigger;

                            // Sealed only after every setting has been copied into the Binding.
                            // Later changes to this extension could not reach the Binding anyway.
                            this._isSealed = true;
                        }

                        // The inner Binding produces the actual value, such as a
                        // BindingExpression, for this target.
                        return this._binding.ProvideValue(serviceProvider);
                    }

                    // Reached for any target other than a Field, FieldLayout, FieldLayoutSettings
                    // or FieldSettings. The type check runs first, so it wins over this message.
                    string exMessage2 = DataPresenterBase.GetString("LE_FieldBinding_InvalidUse", propName);

                    throw new XamlParseException(exMessage2);
                }
                
            }

            return this;
        } 
        #endregion //ProvideValue

		#endregion // Base class overrides

		#region Properties

		#region Public Properties

        #region Converter

        /// <summary>
        /// Gets or sets the value converter used to update the values transferred between the source and the target.
        /// </summary>
        /// <value>A <see cref="System.Windows.Data.IValueConverter"/> that converts the source and the target of the binding.</value>
        [DefaultValue( null )]
        public IValueConverter Converter
        {
            get
            {
                return this._converter;
            }

            set
            {
                this.CheckIsSealed();
                this._converter = value;
            }
        } 
        #endregion //Converter

        #region ConverterCulture

        /// <summary>
        /// Gets or sets a <see cref="System.Globalization.CultureInfo"/> object that defines the conversion culture for the value converter.
        /// </summary>
        /// <value>The CultureInfo object that defines the culture to use in the value conversion process.</value>
        [DefaultValue( null )]
        [TypeConverter( typeof( CultureInfoIetfLanguageTagConverter ) )]
        public System.Globalization.CultureInfo ConverterCulture
        {
            get
            {
                return this._converterCulture;
            }

            set
            {
                this.CheckIsSealed();
                this._converterCulture = value;
            }
        } 
        #endregion //ConverterCulture

        #region ConverterParameter

        /// <summary>
        /// Gets or sets a parameter to use in user-defined binding logic.
        /// </summary>
        /// <value>The converter parameter to use in converting values from the source to the target or from the target to the source.</value>
        [DefaultValue( null )]
        public object ConverterParameter
        {
            get
            {
                return this._converterParameter;
            }

            set
            {
                this.CheckIsSealed();
                this._converterParameter = value;
            }
        } 
        #endregion //ConverterParameter

        #region Mode

		/// <summary>
		/// Gets or sets a value indicating the direction of the data flow of this binding.     
		/// </summary>
		/// <value>
		/// One of the <see cref="System.Windows.Data.BindingMode"/> values. Possible
		/// values are <b>TwoWay</b>, <b>OneWay</b>, <b>OneTime</b>, <b>OneWayToSource</b> and <b>Default</b>.
		/// </value>
        [DefaultValue( BindingMode.OneWay )]
		public BindingMode Mode
		{
			get
			{
				return this._bindingMode;
			}

			set
			{
				this.CheckIsSealed();
				this._bindingMode = value;
			}
		} 
		#endregion //Mode

		#region NotifyOnSourceUpdated

        /// <summary>
        /// Gets or sets a value that indicates whether a <see cref="System.Windows.Data.Binding.SourceUpdated"/> event should be raised when 
		/// the value is transferred from target to source.
        /// </summary>
        /// <value><c>True</c> if updates to source should raise the event. <c>False</c> if no events should be raised.</value>
        [DefaultValue( false )]
        public bool NotifyOnSourceUpdated
        {
            get
            {
                return this._notifyOnSourceUpdated;
            }

            set
            {
                this.CheckIsSealed();
                this._notifyOnSourceUpdated = value;
            }
        } 
		#endregion //NotifyOnSourceUpdated
		
		#region NotifyOnTargetUpdated

        /// <summary>
        /// Gets or sets a value that indicates whether a <see cref="System.Windows.Data.Binding.TargetUpdated"/> event should be raised when a source value is transferred to the target.
        /// </summary>
        /// <value><c>True</c> if updates from the source to the target should raise the <b>TargetUpdated</b> event; <c>False</c> if no events should be raised.</value>
        [DefaultValue( false )]
        public bool NotifyOnTargetUpdated
        {
            get
            {
                return this._notifyOnTargetUpdated;
            }

            set
            {
                this.CheckIsSealed();
                this._notifyOnTargetUpdated = value;
            }
        } 
        #endregion //NotifyOnTargetUpdated
		
		#region NotifyOnValidationError

        /// <summary>
        /// Gets or sets a value that indicates whether a <see cref="System.Windows.Controls.Validation.ErrorEvent"/> should be raised on the bound element if a validation error occurs when updating the source.
		/// </summary>
        /// <value><c>True</c> if the event should be raised if a validation error occurs. <c>False</c> if a validation error should be ignored</value>
        [DefaultValue( false )]
        public bool NotifyOnValidationError
        {
            get
            {
                return this._notifyOnValidationError;
            }

            set
            {
                this.CheckIsSealed();
                this._notifyOnValidationError = value;
            }
        } 
		#endregion //NotifyOnValidationError

		#region Path

        /// <summary>
        /// Indicates the path to the bound property.
        /// </summary>
        public string Path
        {
            get { return this._path; }

            set
            {
                this.CheckIsSealed();
                this._path = value;
            }
        }
        #endregion //Path

        #region StringFormat

        /// <summary>
        /// Gets or sets a string that specifies how to format the binding if it displays the bound value as a string.
        /// </summary>
        /// <example>A bank account balance cell style can set "${0:N0}" because they want the output number formatted to a currency with whole numbers for this particular field. </example>
        [DefaultValue( null )]
        public string StringFormat
        {
            get
            {
                return this._stringFormat;
            }

            set
            {
                this.CheckIsSealed();
                this._stringFormat = value;
            }
        } 
        #endregion //StringFormat

        #region TargetNullValue

        /// <summary>
        /// Indicates an object to use in the target when the source is <c>null</c>.
        /// </summary>
        public object TargetNullValue
        {
            get
            {
                return this._targetNullValue;
            }

            set
            {
                this.CheckIsSealed();
                this._targetNullValue = value;
            }
        } 
        #endregion //TargetNullValue

        #region UpdateSourceTrigger

        /// <summary>
		/// Gets or sets a value that determines the timing of binding source updates. possible values are: 
        /// <b>Default</b>, <b>PropertyChanged</b>, <b>LostFocus</b>, and <b>Explicit</b>. 
		/// </summary>
        /// <value>One of the <see cref="System.Windows.Data.UpdateSourceTrigger"/>values.</value>
        [DefaultValue( UpdateSourceTrigger.Default )]
        public UpdateSourceTrigger UpdateSourceTrigger
        {
            get
            {
                return this._updateSourceTrigger;
            }

            set
            {
                this.CheckIsSealed();
                this._updateSourceTrigger = value;
            }
        } 
        #endregion //UpdateSourceTrigger 

		#endregion // Public Properties

		#endregion // Properties

        /// <summary>
        /// Called by every public setter, so settings can only change before the first ProvideValue
        /// with a target.
        /// </summary>
        private void CheckIsSealed()
        {
            if ( this._isSealed )
                throw new InvalidOperationException("LE_FieldBinding_IsSealed");
        }

	}
}
