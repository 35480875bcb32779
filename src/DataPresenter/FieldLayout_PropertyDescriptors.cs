using System;

using System.Collections.Generic;

using System.ComponentModel;

using System.Data;

using Infragistics;

using Infragistics.Windows.Internal;

using System.Windows;

using System.Windows.Input;

using System.Windows.Threading;

namespace Infragistics.Windows.DataPresenter

{
	public partial class FieldLayout : DependencyObjectNotifier
	{

		#region LayoutPropertyDescriptorProvider class

		internal class LayoutPropertyDescriptorProvider
		{
			private FieldLayout _fieldLayout;
			private PropertyDescriptorProvider _provider;

			private FieldDescriptor[] _fieldDescriptors;
			private int _fieldDescriptorVersion;

			private string[] _unboundFieldsWithPropertyDescriptor;
			private Dictionary<string, Field> _unboundFieldsWithPropertyDescriptorMap;

			#region Constructor

			internal LayoutPropertyDescriptorProvider(FieldLayout fieldLayout, PropertyDescriptorProvider provider)
			{
				_fieldLayout = fieldLayout;
				_provider = provider;
			}

			#endregion //Constructor

			#region Properties

			internal FieldLayout FieldLayout
			{
				get
				{
					return _fieldLayout;
				}
			}

			internal PropertyDescriptorProvider Provider
			{
				get
				{
					return _provider;
				}
			}

			private FieldDescriptor[] FieldDescriptors
			{
				get
				{
					this.VerifyFieldDescriptors();
					return _fieldDescriptors;
				}
			}

			#endregion //Properties

			#region Methods

			// Invalidates the _fieldDescriptorVersion invalidating our collection of field descriptors'
			// cached state.
			//
			internal void Dirty()
			{
				// Right after a rebuild this equals fields.Version, so moving it by one makes the
				// next VerifyFieldDescriptors rebuild.
				_fieldDescriptorVersion--;
			}

			internal FieldDescriptor GetFieldDescriptor(Field field)
			{
				int index = field.Index;
				// A field that is not in this layout (negative index or another owner) gets null
				// rather than an index into a foreign array.
				if (index < 0 || field.Owner != _fieldLayout)
					return null;

				// The getter rebuilds first, so the index refers to the current array. The entry
				// is null when no property matched the field.
				return this.FieldDescriptors[index];
			}

			internal bool HasPropertyDescriptorFor(Field field)
			{
				this.VerifyFieldDescriptors();
				int index = field.Index;
				return
					_unboundFieldsWithPropertyDescriptor != null &&
					index >= 0 &&
					index < _unboundFieldsWithPropertyDescriptor.Length &&
					_unboundFieldsWithPropertyDescriptor[index] != null;
			}

			internal static bool HasPropertyDescriptorFor(UnboundCell cell)
			{
				Field field = cell.Field;
				DataRecord record = cell.Record;
				FieldLayout.LayoutPropertyDescriptorProvider provider = record != null ? record.PropertyDescriptorProvider : null;
				return provider != null && provider.HasPropertyDescriptorFor(field);
			}

			/// <summary>
			/// The record must not be null. Returns the unbound field whose binding path names this
			/// property, or null.
			/// </summary>
			internal static Field GetUnboundFieldWithPropertyDescriptor(DataRecord record, string propertyDescriptorName)
			{
				FieldLayout.LayoutPropertyDescriptorProvider provider = record.PropertyDescriptorProvider;
				if (provider != null)
				{
					provider.VerifyFieldDescriptors();
					Dictionary<string, Field> map = provider._unboundFieldsWithPropertyDescriptorMap;
					Field field;
					if (map != null && map.TryGetValue(propertyDescriptorName, out field))
						return field;
				}
					
				return null;
			}

			internal static bool HasUnboundFieldWithPropertyDescriptor(DataRecord record)
			{
				FieldLayout.LayoutPropertyDescriptorProvider provider = record.PropertyDescriptorProvider;
				if (provider != null)
				{
					provider.VerifyFieldDescriptors();
					Dictionary<string, Field> map = provider._unboundFieldsWithPropertyDescriptorMap;
					return map != null && map.Count > 0;
				}

				return false;
			}

			/// <summary>
			/// Only the first property with this exact name is checked. Returns false when there is
			/// no provider or no such property.
			/// </summary>
			internal bool HasComparablePropertyDescriptor(string name)
			{
				if (_provider != null)
				{
					foreach (PropertyDescriptor property in _provider.GetProperties())
					{
						if (property.Name == name)
							return typeof(System.IComparable).IsAssignableFrom(property.PropertyType);
					}
				}

				return false;
			}
			
			#region VerifyFieldDescriptors

			/// <summary>
			/// Rebuilds only when there is no cache or the field collection's version has moved
			/// since the last build; otherwise the cached arrays stand.
			/// </summary>
			internal void VerifyFieldDescriptors()
			{
				FieldCollection fields = _fieldLayout.Fields;

				if (_fieldDescriptors != null && _fieldDescriptorVersion == fields.Version)
				{
					return;
				}

				// The version is recorded before the rebuild, so any change to the fields during
				// it still differs on the next check.
				_fieldDescriptorVersion = fields.Version;
				int count = fields.Count;
				// Working copy of fields not yet paired with a property. Matched entries are
				// nulled so each field pairs with at most one property, and whatever is left is
				// tried below as an unbound field with a binding path.
				Field[] nonwireFields = new Field[count];
				((ICollection<Field>)fields).CopyTo(nonwireFields, 0);

				// The old array is indexed by field but is looked up here by property position, so
				// a descriptor is reused only when the field at that position still wraps the very
				// same PropertyDescriptor instance.
				FieldDescriptor[] oldFieldDescriptors = _fieldDescriptors;

				_fieldDescriptors = new FieldDescriptor[count];

                // Use a flag to track whether we newly matched any fields to property descriptors, so we know if we need to re-apply 
                // the customizations so they get applied to the newly generated fields.
                bool newlyMappedFieldsToPropertyDescriptor = false;

				PropertyDescriptorCollection propertyCollection = null;
				try
				{
					propertyCollection = _provider.GetProperties();
				}
				catch(System.Exception)
				{
					// Don't let an exception get thrown here. It will eventually be re-thrown as an XamlParseException and we want to avoid 
					// that when the user is doing ShowDesigner.
					propertyCollection = new PropertyDescriptorCollection(null);
				}

				for (int propertyIndex = 0; propertyIndex < propertyCollection.Count; propertyIndex++)
				{
					PropertyDescriptor prop = propertyCollection[propertyIndex];

					// First look in our old descriptor collection to ensure its not entirely
					// dirty. This is done so we can just clean up the list and replace the PD
					// if the number of fields didn't change and they the old had a match.
					//
					FieldDescriptor oldDescriptor = 
						oldFieldDescriptors != null && oldFieldDescriptors.Length > propertyIndex
						? oldFieldDescriptors[propertyIndex] : null;

					if (oldDescriptor != null &&
						oldDescriptor.PropertyDescriptor == prop &&
						oldDescriptor.Field != null && oldDescriptor.Field.Index >= 0)
					{
						FieldDescriptor newDescriptor = oldDescriptor;
						Field matchingField = newDescriptor.Field;
						nonwireFields[matchingField.Index] = null;
						// we can just copy over the old descriptor
						//
						_fieldDescriptors[matchingField.Index] = newDescriptor;
					}
					else
					{
						FieldDescriptor newDescriptor = null;
						Field matchingField = null;
						// Let's see if there is a corresponding field
						// for the current property.
						//
						for (int i = 0; i < count; i++)
						{
							Field field = nonwireFields[i];

							if (field != null)
							{
								if (field.DoesPropertyMatch(prop))
								{
									matchingField = field;
									nonwireFields[i] = null;
									break;
								}
							}
						}

						// If there is, create a FieldDescriptor that pairs the field
						// with its wire (PropertyDescriptor) counterpart
						//
						if (newDescriptor == null && matchingField != null)
						{
							newDescriptor = new FieldDescriptor(matchingField, prop, _provider);

                            // If the field layout is not ready to infer fields call this to
                            // initialize the field
							// Only do this if the layout is initialized - this way we don't try
							// to do this because the datasource got reconnected to the FL prior
							// to the FL itself being initialized (which can happen for ComboEditor).
							if (!_fieldLayout.AutoGenerateFieldsResolved &&
								_fieldLayout._fieldLayoutInitializedEventRaised)
							{
                                // Initialize only if the field is data bound and the field 
                                // is not already initialized.
                                //
								if (matchingField.BindingType == BindingType.Data &&
									matchingField.IsPropertyDescriptorInitialized == false)
								{
									// DataType is set before InitializePropertyDescriptor, which
									// is told to initialize from the descriptor.
									matchingField.DataType = prop.PropertyType;
									matchingField.InitializePropertyDescriptor(prop, true);

                                    // In rare cases, this will cause the field to be generated after the CustomizationsManager applied its 
                                    // customizations during initialization, so we need to remember we newly mapped field to its property descriptor.
                                    newlyMappedFieldsToPropertyDescriptor = true;
								}
							}

							// The default label is refreshed for every newly matched field,
							// whether or not it was initialized above.
							matchingField.InitializeDefaultLabel(_fieldLayout.GetLabelFromPropertyDescriptor(prop, this.Provider.Source));
						}

						// If there was a match, keep track of that information
						//
						if (newDescriptor != null)
							_fieldDescriptors[matchingField.Index] = newDescriptor;
					}
				}

				// Finally go through the unmatched fields and try to resolve them to the wire.
				// A match happens when a field is unbound but uses the binding path to map the
				// unbound field to a wire, that is to say the wire is a known wire at the onset.
				//
				_unboundFieldsWithPropertyDescriptor = null;
				_unboundFieldsWithPropertyDescriptorMap = null;

				for (int i = 0; i < count; i++)
				{
					Field field = nonwireFields[i];

					if (field != null && field.BindingType != BindingType.Data)
					{
						// Check binding path
						//
						PropertyPath path = field.GetValue(UnboundField.BindingPathProperty) as PropertyPath;
						if (path != null && field.AlternateBinding == null)
						{
							string pathString = path.Path;
							// The lookup is case-sensitive. A path naming a field already in the
							// layout is skipped below, and so is a path already claimed by an
							// earlier unbound field, so the first one wins.
							PropertyDescriptor prop = propertyCollection.Find(pathString, false);
								
							// Make sure the PD matches a known one and it does not map to an 
							// actual field from the collection, in which case the field is its own
							// wire and no additional data binding should be established between the
							// two.
							//
							// Also verify that the path is not already referenced by another unbound field.
							//
							if (prop != null &&
                                (_unboundFieldsWithPropertyDescriptorMap == null || !_unboundFieldsWithPropertyDescriptorMap.ContainsKey(pathString)) &&
								fields.IndexOf(pathString) < 0)
							{
								if (_unboundFieldsWithPropertyDescriptorMap == null)
								{
									// Both are created only on the first match and stay null when
									// nothing maps. Callers treat null as no mapping. The array is
									// indexed by field index and holds the path.
									_unboundFieldsWithPropertyDescriptor = new string[count];
									_unboundFieldsWithPropertyDescriptorMap = new Dictionary<string, Field>();
								}

								_unboundFieldsWithPropertyDescriptor[i] = pathString;
								_unboundFieldsWithPropertyDescriptorMap[pathString] = field;
							}
						}
					}
				}

                // In rare cases, fields may get generated after the CustomizationsManager applied its customizations during initialization, so we need 
                // to re-apply them to make sure all fields have all their customizations applied.
                if (newlyMappedFieldsToPropertyDescriptor)
                {
                    DataPresenterBase dp = _fieldLayout != null ? _fieldLayout.DataPresenter : null;
                    if (dp != null)
                    {
                        dp.CustomizationsManager.ApplyCustomizations();
                    }
                }
            }

			#endregion //VerifyFieldDescriptors	
    
			#endregion //Methods
		}

		#endregion //LayoutPropertyDescriptorProvider class

		#region FieldDescriptor class

		/// <summary>
		/// Pairs a field with its PropertyDescriptor and, for DataTable-backed sources, the
		/// underlying DataColumn.
		/// </summary>
		internal class FieldDescriptor
		{
			private Field					_field;
			private PropertyDescriptor		_propertyDescriptor;
			private DataColumn				_column;

			internal FieldDescriptor(Field field, PropertyDescriptor propertyDescriptor, PropertyDescriptorProvider provider)
			{
				_field					= field;
				_propertyDescriptor  = propertyDescriptor;

				// The column comes straight from a DataColumnPropertyDescriptor. Otherwise it is
				// looked up by name in the view's table, and it stays null for other sources.
				DataColumnPropertyDescriptor	columnPropertyDescriptor = _propertyDescriptor as DataColumnPropertyDescriptor;

				if (columnPropertyDescriptor != null)
					_column = columnPropertyDescriptor.Column;
				else
				{
					DataViewPropertyDescriptorProvider viewProvider = provider as DataViewPropertyDescriptorProvider;
		
					if (viewProvider != null && viewProvider.View != null && viewProvider.View.Table != null)
					{
						DataColumnCollection columns = viewProvider.View.Table.Columns;
						if (columns != null && columns.Contains(propertyDescriptor.Name))
							_column = columns[propertyDescriptor.Name];
					}
				}
			}

			internal DataColumn DataColumn
			{
				get { return _column; }
			}

			internal Field Field
			{
				get { return _field; }
			}

			internal PropertyDescriptor PropertyDescriptor
			{
				get { return _propertyDescriptor; }
			}
		}
		
		#endregion //FieldDescriptor class

		#region Private class LabelComparer

		/// <summary>
		/// Strings compare by value through string.Compare. Any other pair, or a string against a
		/// non-string, compares by reference, so two boxed equal values are not equal.
		/// </summary>
		private class LabelComparer : IEqualityComparer<object>
		{
			#region IEqualityComparer<object> Members

			bool IEqualityComparer<object>.Equals(object x, object y)
			{
				string strX = x as string;
				string strY = y as string;
				if (strX != null)
				{
					if (strY == null)
						return false;

					return 0 == string.Compare(strX, strY);
				}

				return x == y;
			}

			int IEqualityComparer<object>.GetHashCode(object obj)
			{
				return obj.GetHashCode();
			}

			#endregion
		} 
		#endregion //Private class LabelComparer	
    
		#region Methods
    
		#region ShowCustomFilterSelectionControl

		private void ShowCustomFilterSelectionControlImpl(RecordFilter recordFilter, RecordManager recordManager)
		{
			// A filter must belong to a field of this layout, otherwise ArgumentException. A null
			// filter opens the control for the whole layout.
			if (recordFilter != null && false == this.Fields.Contains(recordFilter.Field))
			{
				throw new ArgumentException(DataPresenterBase.GetString(
					"LE_MismatchedFieldLayoutInRecordFilter", 
					recordFilter.Field.Name));
			}

			if (recordManager == null)
				recordManager = this.DataPresenter.RecordManager;

			CustomFilterSelectionControl filterControl = recordFilter != null 
				? new CustomFilterSelectionControl(recordFilter, recordManager) 
				: new CustomFilterSelectionControl(this, recordManager);

			Events.CustomFilterSelectionControlOpeningEventArgs openingArgs = new Events.CustomFilterSelectionControlOpeningEventArgs(
				recordFilter, filterControl, filterControl.FilterType,
				this, recordManager);
			// Handlers can cancel before any window is created.
			this.DataPresenter.RaiseCustomFilterSelectionControlOpening(openingArgs);

			if (openingArgs.Cancel)
				return;

			Infragistics.Windows.Controls.ToolWindow filterWindow = new Infragistics.Windows.Controls.ToolWindow();
			

			FrameworkElement owner = this.DataPresenter;
			filterWindow.Content = filterControl;
			filterWindow.ResizeMode = ResizeMode.CanResizeWithGrip;
			filterWindow.Height = 380;
			filterWindow.SetBinding(Infragistics.Windows.Controls.ToolWindow.TitleProperty,
				Utilities.CreateBindingObject(Infragistics.Windows.DataPresenter.CustomFilterSelectionControl.TitleDescriptionProperty, System.Windows.Data.BindingMode.OneWay, filterControl));
			// The window shares the presenter's resources, so the presenter's styles and templates
			// also resolve in the dialog.
			filterWindow.Resources = this.DataPresenter.Resources;
			filterWindow.WindowStartupLocation = Infragistics.Windows.Controls.ToolWindowStartupLocation.CenterOwner;
			filterWindow.Loaded += delegate(object sender, RoutedEventArgs e)
			{
				DispatcherOperationCallback action = new DispatcherOperationCallback(delegate(object param)
				{
					Infragistics.Windows.Controls.ToolWindow toolWindow = (Infragistics.Windows.Controls.ToolWindow)param;
					toolWindow.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
					return null;
				});

				if (sender is Infragistics.Windows.Controls.ToolWindow)
				{
					((Infragistics.Windows.Controls.ToolWindow)sender).Dispatcher.BeginInvoke(DispatcherPriority.Loaded, action, sender);
					((Infragistics.Windows.Controls.ToolWindow)sender).Width = ((Infragistics.Windows.Controls.ToolWindow)sender).ActualWidth;
					((Infragistics.Windows.Controls.ToolWindow)sender).Height = ((Infragistics.Windows.Controls.ToolWindow)sender).ActualHeight;
				}
			};
			filterWindow.Closing += delegate(object sender, System.ComponentModel.CancelEventArgs e)
			{
				Infragistics.Windows.Controls.ToolWindow window = (Infragistics.Windows.Controls.ToolWindow)sender;
				CustomFilterSelectionControl control = filterWindow.Content as CustomFilterSelectionControl;

				// Prompts only when the window closes without an explicit DialogResult, for
				// example through its close button, and the control has unsaved changes. Answering
				// No keeps the window open.
				if (false == window.DialogResult.HasValue &&
					control != null)
				{
					// if the dialogresult wasn't explicitly set and the control is dirty then we need to optionally prompt
					if (control.IsDirty)
					{
						MessageBoxResult result = Utilities.ShowMessageBox(this, control.CancelMessageText, control.CancelMessageTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning);
						if (MessageBoxResult.No == result)
							e.Cancel = true;
					}
				}
			};

			// OnCustomFilterDialogClosed runs when the dialog closes.
			filterWindow.ShowDialog(owner, this.OnCustomFilterDialogClosed);
		}
		#endregion //ShowCustomFilterSelectionControl	

		#endregion //Methods
	}
}
