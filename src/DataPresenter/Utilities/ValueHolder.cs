/*
 * Small general helpers. They are a value holder that raises PropertyChanged when its value
 * changes, a command built from delegates, and two object equality comparers. One comparer
 * compares by reference, and the other adapts a non-generic IEqualityComparer to the generic
 * interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Infragistics.Shared;

namespace Infragistics.Windows.DataPresenter
{
	#region SimpleValueHolder

	internal class SimpleValueHolder<T> : INotifyPropertyChanged
	{
		#region Member Vars

		private T _value;

		#endregion // Member Vars

		#region Constructor

		public SimpleValueHolder(T initialValue)
		{
			this._value = initialValue;
		}
		#endregion // Constructor

		#region Properties

		public T Value
		{
			get
			{
				return _value;
			}

			set
			{
				// Setting an equal value, judged by the default comparer for T, raises no event.
				if (EqualityComparer<T>.Default.Equals(_value, value))
					return;

				_value = value;

				// The handler is copied to a local first, so a listener removed between the null
				// check and the call cannot cause a null invocation.
				PropertyChangedEventHandler handler = this.PropertyChanged;
				if (handler != null)
					handler(this, new PropertyChangedEventArgs("Value"));
			}
		}

		#endregion // Properties

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
	}

	#endregion // SimpleValueHolder

	#region DelegateCommand

	internal class DelegateCommand : ICommand
	{
		#region Member Vars

		private Predicate<object> _canExecute;
		private Action<object> _execute;

		#endregion // Member Vars

		#region Constructor

		internal DelegateCommand(Action<object> execute, Predicate<object> canExecute)
		{
			// The execute delegate is required. canExecute may be null, which means the command
			// can always run.
			CoreUtilities.ValidateNotNull(execute, "execute");

			_execute = execute;
			_canExecute = canExecute;
		}

		internal DelegateCommand(Action<object> execute)
			: this(execute, null)
		{
		}
		#endregion // Constructor

		#region ICommand Members

		bool ICommand.CanExecute(object parameter)
		{
			return _canExecute == null || _canExecute(parameter);
		}

		event EventHandler ICommand.CanExecuteChanged
		{
			// The event is forwarded to CommandManager.RequerySuggested, so command sources check
			// CanExecute again whenever WPF suggests a requery, not on a signal from this object.
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		void ICommand.Execute(object parameter)
		{
			_execute(parameter);
		}

		#endregion // ICommand Members
	}

	#endregion // DelegateCommand

	#region ReferenceEqualityComparer

	internal class ReferenceEqualityComparer : IEqualityComparer<object>
	{
		#region Instance

		internal static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();

		#endregion // Instance

		#region Constructor

		public ReferenceEqualityComparer()
		{
		}
		#endregion // Constructor

		#region IEqualityComparer<object> Members

		bool IEqualityComparer<object>.Equals(object x, object y)
		{
			// Both parameters are typed as object, so == here is reference equality even if the
			// type overloads the operator.
			return x == y;
		}

		int IEqualityComparer<object>.GetHashCode(object obj)
		{
			// Null hashes to 0. Otherwise the object's own GetHashCode is used, which gives the
			// same hash for the same reference.
			return null != obj ? obj.GetHashCode() : 0;
		}

		#endregion // IEqualityComparer<object> Members
	}

	#endregion // ReferenceEqualityComparer

	#region EqualityComparerWrapper

	internal class EqualityComparerWrapper : IEqualityComparer<object>
	{
		#region Member Vars

		private IEqualityComparer _comparer;

		#endregion // Member Vars

		#region Constructor

		internal EqualityComparerWrapper(IEqualityComparer comparer)
		{
			// A null comparer is rejected here, so the two interface methods below can call it
			// without checking.
			CoreUtilities.ValidateNotNull(comparer, "comparer");

			_comparer = comparer;
		}
		#endregion // Constructor

		#region IEqualityComparer<object> Members

		bool IEqualityComparer<object>.Equals(object x, object y)
		{
			return _comparer.Equals(x, y);
		}

		int IEqualityComparer<object>.GetHashCode(object obj)
		{
			return _comparer.GetHashCode(obj);
		}

		#endregion // IEqualityComparer<object> Members
	}

	#endregion // EqualityComparerWrapper
}
