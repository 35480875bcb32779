// Stand-in for the maker's Infragistics collections library: a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;

namespace Infragistics.Collections
{
	/// <summary>
	/// A dictionary whose keys and/or values can be referenced weakly: an entry whose weakly held key or value was
	/// garbage collected counts as removed (and is dropped by <see cref="Compact"/>).
	/// </summary>
	/// <typeparam name="TKey">The type of the keys.</typeparam>
	/// <typeparam name="TValue">The type of the values.</typeparam>
	public class WeakDictionary<TKey, TValue> where TKey : class where TValue : class
	{
		#region Nested Types

		private sealed class KeyHolder
		{
			internal readonly int _hashCode;
			private readonly object _key;

			internal KeyHolder(TKey key, int hashCode, bool isWeak)
			{
				this._hashCode = hashCode;
				this._key = isWeak ? (object)new WeakReference(key) : key;
			}

			internal TKey Key
			{
				get
				{
					WeakReference wr = this._key as WeakReference;

					return null != wr ? CoreUtilities.GetWeakReferenceTargetSafe(wr) as TKey : (TKey)this._key;
				}
			}
		}

		private sealed class KeyHolderComparer : IEqualityComparer<KeyHolder>
		{
			private IEqualityComparer<TKey> _comparer;

			internal KeyHolderComparer(IEqualityComparer<TKey> comparer)
			{
				this._comparer = comparer;
			}

			public bool Equals(KeyHolder x, KeyHolder y)
			{
				if (object.ReferenceEquals(x, y))
					return true;

				if (x._hashCode != y._hashCode)
					return false;

				TKey keyX = x.Key;
				TKey keyY = y.Key;

				// a collected key equals nothing but its own entry
				if (null == keyX || null == keyY)
					return false;

				return this._comparer.Equals(keyX, keyY);
			}

			public int GetHashCode(KeyHolder obj)
			{
				return obj._hashCode;
			}
		}

		#endregion //Nested Types

		#region Member Variables

		private bool _weakKeys;
		private bool _weakValues;
		private IEqualityComparer<TKey> _keyComparer;
		private Dictionary<KeyHolder, object> _table;

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Initializes a new empty dictionary that compares keys with their own Equals and GetHashCode.
		/// </summary>
		/// <param name="weakKeys">True to reference the keys weakly.</param>
		/// <param name="weakValues">True to reference the values weakly.</param>
		public WeakDictionary(bool weakKeys, bool weakValues)
			: this(weakKeys, weakValues, null)
		{
		}

		/// <summary>
		/// Initializes a new empty dictionary.
		/// </summary>
		/// <param name="weakKeys">True to reference the keys weakly.</param>
		/// <param name="weakValues">True to reference the values weakly.</param>
		/// <param name="keyComparer">Compares the keys; null for their own Equals and GetHashCode.</param>
		public WeakDictionary(bool weakKeys, bool weakValues, IEqualityComparer<TKey> keyComparer)
		{
			this._weakKeys = weakKeys;
			this._weakValues = weakValues;
			this._keyComparer = keyComparer ?? EqualityComparer<TKey>.Default;
			this._table = new Dictionary<KeyHolder, object>(new KeyHolderComparer(this._keyComparer));
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Returns the number of entries (entries whose key or value was collected count until <see cref="Compact"/> runs).
		/// </summary>
		public int Count
		{
			get { return this._table.Count; }
		}

		/// <summary>
		/// Returns the keys of the live entries.
		/// </summary>
		public ICollection<TKey> Keys
		{
			get
			{
				List<TKey> keys = new List<TKey>(this._table.Count);

				foreach (KeyValuePair<KeyHolder, object> entry in this._table)
				{
					TKey key = entry.Key.Key;
					TValue value;

					if (null != key && this.TryGetLiveValue(entry.Value, out value))
						keys.Add(key);
				}

				return keys;
			}
		}

		/// <summary>
		/// Returns the values of the live entries.
		/// </summary>
		public ICollection<TValue> Values
		{
			get
			{
				List<TValue> values = new List<TValue>(this._table.Count);

				foreach (KeyValuePair<KeyHolder, object> entry in this._table)
				{
					TValue value;

					if (null != entry.Key.Key && this.TryGetLiveValue(entry.Value, out value))
						values.Add(value);
				}

				return values;
			}
		}

		/// <summary>
		/// Returns the value of the key (throws <see cref="KeyNotFoundException"/> if there is no live entry for it), or
		/// sets it, adding or replacing the entry.
		/// </summary>
		public TValue this[TKey key]
		{
			get
			{
				TValue value;

				if (!this.TryGetValue(key, out value))
					throw new KeyNotFoundException();

				return value;
			}
			set
			{
				KeyHolder lookup = this.CreateLookupKey(key);

				this._table.Remove(lookup);
				this._table.Add(new KeyHolder(key, lookup._hashCode, this._weakKeys), this.CreateStoredValue(value));
			}
		}

		#endregion //Properties

		#region Methods

		#region Add

		/// <summary>
		/// Adds an entry; throws if a live entry with the key is already there.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			KeyHolder lookup = this.CreateLookupKey(key);
			object stored;

			if (this._table.TryGetValue(lookup, out stored))
			{
				TValue existing;

				if (this.TryGetLiveValue(stored, out existing))
					throw new ArgumentException("An entry with the same key already exists.", "key");

				this._table.Remove(lookup);
			}

			this._table.Add(new KeyHolder(key, lookup._hashCode, this._weakKeys), this.CreateStoredValue(value));
		}

		#endregion //Add

		#region Clear

		/// <summary>
		/// Removes all entries.
		/// </summary>
		public void Clear()
		{
			this._table.Clear();
		}

		#endregion //Clear

		#region Compact

		/// <summary>
		/// Removes the entries whose key or value was collected.
		/// </summary>
		/// <param name="trimExcess">True to also release the storage that the removed entries used.</param>
		public void Compact(bool trimExcess)
		{
			List<KeyHolder> dead = null;

			foreach (KeyValuePair<KeyHolder, object> entry in this._table)
			{
				TValue value;

				if (null == entry.Key.Key || !this.TryGetLiveValue(entry.Value, out value))
				{
					if (null == dead)
						dead = new List<KeyHolder>();

					dead.Add(entry.Key);
				}
			}

			if (null != dead)
			{
				foreach (KeyHolder holder in dead)
					this._table.Remove(holder);
			}

			if (trimExcess)
				this._table = new Dictionary<KeyHolder, object>(this._table, new KeyHolderComparer(this._keyComparer));
		}

		#endregion //Compact

		#region ContainsKey

		/// <summary>
		/// Returns true if there is a live entry for the key.
		/// </summary>
		public bool ContainsKey(TKey key)
		{
			TValue value;

			return this.TryGetValue(key, out value);
		}

		#endregion //ContainsKey

		#region CreateStoredValue

		private object CreateStoredValue(TValue value)
		{
			return this._weakValues && null != value ? (object)new WeakReference(value) : value;
		}

		#endregion //CreateStoredValue

		#region CreateLookupKey

		private KeyHolder CreateLookupKey(TKey key)
		{
			if (null == key)
				throw new ArgumentNullException("key");

			return new KeyHolder(key, this._keyComparer.GetHashCode(key), false);
		}

		#endregion //CreateLookupKey

		#region Remove

		/// <summary>
		/// Removes the entry of the key; returns false if there was none.
		/// </summary>
		public bool Remove(TKey key)
		{
			return this._table.Remove(this.CreateLookupKey(key));
		}

		#endregion //Remove

		#region TryGetLiveValue

		private bool TryGetLiveValue(object stored, out TValue value)
		{
			WeakReference wr = this._weakValues ? stored as WeakReference : null;

			if (null == wr)
			{
				value = (TValue)stored;
				return true;
			}

			value = CoreUtilities.GetWeakReferenceTargetSafe(wr) as TValue;
			return null != value;
		}

		#endregion //TryGetLiveValue

		#region TryGetValue

		/// <summary>
		/// Gets the value of the key; returns false if there is no live entry for it.
		/// </summary>
		public bool TryGetValue(TKey key, out TValue value)
		{
			object stored;

			if (this._table.TryGetValue(this.CreateLookupKey(key), out stored) && this.TryGetLiveValue(stored, out value))
				return true;

			value = null;
			return false;
		}

		#endregion //TryGetValue

		#endregion //Methods
	}
}
