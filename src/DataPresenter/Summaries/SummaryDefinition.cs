using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Windows.DataPresenter.Calculations;
using Infragistics.Windows.Internal;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Defines a summary of the records of a <see cref="FieldLayout"/>: which field's values are summarized
	/// (<see cref="SourceFieldName"/>), how (<see cref="Calculator"/>) and under which field the result is shown
	/// (<see cref="PositionFieldName"/>).
	/// </summary>
	/// <remarks>
	/// <para class="body">Summary definitions are added to the <see cref="FieldLayout.SummaryDefinitions"/> of a field layout.
	/// Each record collection of the field layout then has one <see cref="SummaryResult"/> per definition in its
	/// <see cref="RecordCollection.SummaryResults"/>.</para>
	/// </remarks>
	/// <seealso cref="SummaryDefinitionCollection"/>
	/// <seealso cref="SummaryResult"/>
	/// <seealso cref="SummaryCalculator"/>
	public class SummaryDefinition : DependencyObject
	{
		#region Member Variables

		private SummaryDefinitionCollection _owner;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="SummaryDefinition"/>.
		/// </summary>
		public SummaryDefinition()
		{
		}

		#endregion //Constructor

		#region Properties

		#region CalculationSettings

		/// <summary>
		/// Identifies the <see cref="CalculationSettings"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CalculationSettingsProperty = DependencyProperty.Register("CalculationSettings",
			typeof(SummaryCalculationSettings), typeof(SummaryDefinition), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDefinitionPropertyChanged)));

		/// <summary>
		/// Returns or sets the settings that the data presenter's calculation adapter reads for this summary.
		/// </summary>
		/// <seealso cref="CalculationSettingsProperty"/>
		public SummaryCalculationSettings CalculationSettings
		{
			get { return (SummaryCalculationSettings)this.GetValue(SummaryDefinition.CalculationSettingsProperty); }
			set { this.SetValue(SummaryDefinition.CalculationSettingsProperty, value); }
		}

		#endregion //CalculationSettings

		#region Calculator

		/// <summary>
		/// Identifies the <see cref="Calculator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CalculatorProperty = DependencyProperty.Register("Calculator",
			typeof(SummaryCalculator), typeof(SummaryDefinition), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDefinitionPropertyChanged)));

		/// <summary>
		/// Returns or sets the calculator that calculates the value of the summary, e.g. <see cref="SummaryCalculator.Sum"/>.
		/// </summary>
		/// <seealso cref="CalculatorProperty"/>
		public SummaryCalculator Calculator
		{
			get { return (SummaryCalculator)this.GetValue(SummaryDefinition.CalculatorProperty); }
			set { this.SetValue(SummaryDefinition.CalculatorProperty, value); }
		}

		#endregion //Calculator

		#region IsVisible

		/// <summary>
		/// Identifies the <see cref="IsVisible"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible",
			typeof(bool), typeof(SummaryDefinition), new FrameworkPropertyMetadata(KnownBoxes.TrueBox, new PropertyChangedCallback(OnDefinitionPropertyChanged)));

		/// <summary>
		/// Returns or sets whether the results of the summary are displayed (default true).
		/// </summary>
		/// <seealso cref="IsVisibleProperty"/>
		public bool IsVisible
		{
			get { return (bool)this.GetValue(SummaryDefinition.IsVisibleProperty); }
			set { this.SetValue(SummaryDefinition.IsVisibleProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //IsVisible

		#region Key

		/// <summary>
		/// Identifies the <see cref="Key"/> dependency property
		/// </summary>
		public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key",
			typeof(string), typeof(SummaryDefinition), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDefinitionPropertyChanged)));

		/// <summary>
		/// Returns or sets a name that identifies the summary.
		/// </summary>
		/// <seealso cref="KeyProperty"/>
		public string Key
		{
			get { return (string)this.GetValue(SummaryDefinition.KeyProperty); }
			set { this.SetValue(SummaryDefinition.KeyProperty, value); }
		}

		#endregion //Key

		#region PositionFieldName

		/// <summary>
		/// Identifies the <see cref="PositionFieldName"/> dependency property
		/// </summary>
		public static readonly DependencyProperty PositionFieldNameProperty = DependencyProperty.Register("PositionFieldName",
			typeof(string), typeof(SummaryDefinition), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDefinitionPropertyChanged)));

		/// <summary>
		/// Returns or sets the name of the field under which the result is displayed; when not set, the result is
		/// displayed under the source field.
		/// </summary>
		/// <seealso cref="PositionFieldNameProperty"/>
		/// <seealso cref="SummaryResult.PositionFieldResolved"/>
		public string PositionFieldName
		{
			get { return (string)this.GetValue(SummaryDefinition.PositionFieldNameProperty); }
			set { this.SetValue(SummaryDefinition.PositionFieldNameProperty, value); }
		}

		#endregion //PositionFieldName

		#region SourceFieldName

		/// <summary>
		/// Identifies the <see cref="SourceFieldName"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SourceFieldNameProperty = DependencyProperty.Register("SourceFieldName",
			typeof(string), typeof(SummaryDefinition), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDefinitionPropertyChanged)));

		/// <summary>
		/// Returns or sets the name of the field whose cell values are summarized.
		/// </summary>
		/// <seealso cref="SourceFieldNameProperty"/>
		/// <seealso cref="SummaryResult.SourceField"/>
		public string SourceFieldName
		{
			get { return (string)this.GetValue(SummaryDefinition.SourceFieldNameProperty); }
			set { this.SetValue(SummaryDefinition.SourceFieldNameProperty, value); }
		}

		#endregion //SourceFieldName

		#region Owner

		// The collection the definition belongs to, or null.
		internal SummaryDefinitionCollection Owner
		{
			get { return this._owner; }
		}

		#endregion //Owner

		#endregion //Properties

		#region Methods

		#region InitializeOwner

		// Called by the collection when the definition is added to it (owner) or removed from it (null).
		internal void InitializeOwner(SummaryDefinitionCollection owner)
		{
			if (null != owner && null != this._owner && owner != this._owner)
				throw new InvalidOperationException("The summary definition already belongs to another field layout's summary definitions.");

			this._owner = owner;
		}

		#endregion //InitializeOwner

		#region OnDefinitionPropertyChanged

		private static void OnDefinitionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			SummaryDefinition definition = (SummaryDefinition)d;
			SummaryDefinitionCollection owner = definition._owner;

			if (null == owner)
				return;

			// which results are displayed and where changes with any property; the values change with what is
			// summarized and how
			owner.BumpSummariesVersion();

			if (e.Property == CalculatorProperty || e.Property == SourceFieldNameProperty)
				owner.BumpDataVersion();
		}

		#endregion //OnDefinitionPropertyChanged

		#region ToString

		/// <summary>
		/// Returns the calculator and the source field of the summary.
		/// </summary>
		public override string ToString()
		{
			SummaryCalculator calculator = this.Calculator;

			return string.Format("{0}({1})", null != calculator ? calculator.Name : string.Empty, this.SourceFieldName);
		}

		#endregion //ToString

		#endregion //Methods

		#region SerializationInfo

		// Saves and loads a summary definition with the customizations of the data presenter; the calculator is saved
		// by name and loaded from the registered calculators and those of the specified summaries.
		internal class SerializationInfo : ObjectSerializationInfo
		{
			private PropertySerializationInfo[] _props;
			private IEnumerable<SummaryDefinition> _knownDefinitions;

			internal SerializationInfo(IEnumerable<SummaryDefinition> knownDefinitions = null)
			{
				this._knownDefinitions = knownDefinitions;
			}

			public override IEnumerable<PropertySerializationInfo> SerializedProperties
			{
				get
				{
					if (null == this._props)
					{
						this._props = new PropertySerializationInfo[]
						{
							new PropertySerializationInfo( typeof( string ), "Key" ),
							new PropertySerializationInfo( typeof( string ), "SourceFieldName" ),
							new PropertySerializationInfo( typeof( string ), "PositionFieldName" ),
							new PropertySerializationInfo( typeof( string ), "Calculator" ),
							new PropertySerializationInfo( typeof( bool ), "IsVisible" ),
							new PropertySerializationInfo( typeof( SummaryCalculationSettings ), "CalculationSettings" ),
						};
					}

					return this._props;
				}
			}

			public override Dictionary<string, object> Serialize(object obj)
			{
				SummaryDefinition definition = (SummaryDefinition)obj;
				Dictionary<string, object> values = new Dictionary<string, object>();

				values["Key"] = definition.Key;
				values["SourceFieldName"] = definition.SourceFieldName;
				values["PositionFieldName"] = definition.PositionFieldName;

				if (null != definition.Calculator)
					values["Calculator"] = definition.Calculator.Name;

				values["IsVisible"] = definition.IsVisible;

				if (null != definition.CalculationSettings)
					values["CalculationSettings"] = definition.CalculationSettings;

				return values;
			}

			public override object Deserialize(Dictionary<string, object> values)
			{
				SummaryDefinition definition = new SummaryDefinition();
				object value;

				if (values.TryGetValue("Key", out value))
					definition.Key = (string)value;

				if (values.TryGetValue("SourceFieldName", out value))
					definition.SourceFieldName = (string)value;

				if (values.TryGetValue("PositionFieldName", out value))
					definition.PositionFieldName = (string)value;

				if (values.TryGetValue("Calculator", out value))
					definition.Calculator = SummaryCalculator.FromName(value as string, this._knownDefinitions);

				if (values.TryGetValue("IsVisible", out value) && value is bool)
					definition.IsVisible = (bool)value;

				if (values.TryGetValue("CalculationSettings", out value))
					definition.CalculationSettings = value as SummaryCalculationSettings;

				return definition;
			}
		}

		#endregion //SerializationInfo
	}
}
