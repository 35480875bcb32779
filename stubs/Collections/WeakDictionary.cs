// Stand-in for the maker's Infragistics collections library: a small working replacement written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Collections
{
	/// <summary>
	/// A dictionary whose keys are referenced weakly: an entry whose key is garbage collected is dropped.
	/// </summary>
	/// <typeparam name="TKey">The type of the keys.</typeparam>
	/// <typeparam name="TValue">The type of the values.</typeparam>
	public class WeakDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>> where TKey : class
	{
		#region Nested Types

		private abstract class KeyHolder
		{
			internal readonly int _hashCode;

			protected KeyHolder(int hashCode)
			{
				this._hashCode = hashCode;
			}

			internal abstract TKey Key { get; }
		}

		private sealed class WeakKeyHolder : KeyHolder
		{
			private WeakReference _key;

			internal WeakKeyHolder(TKey key, int hashCode)
				: base(hashCode)
			{
				this._key = new WeakReference(key);
			}

			internal override TKey Key
			{
				get { return CoreUtilities.GetWeakReferenceTargetSafe(this._key) as TKey; }
			}
		}

		private sealed class LookupKeyHolder : KeyHolder
		{
			private TKey _key;

			internal LookupKeyHolder(TKey key, int hashCode)
				: base(hashCode)
			{
				this._key = key;
			}

			internal override TKey Key
			{
				get { return this._key; }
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

		private IEqualityComparer<TKey> _keyComparer;
		private Dictionary<KeyHolder, TValue> _table;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new empty <see cref="WeakDictionary{TKey, TValue}"/> that compares keys with the default comparer.
		/// </summary>
		public WeakDictionary()
		{
			this._keyComparer = EqualityComparer<TKey>.Default;
			this._table = new Dictionary<KeyHolder, TValue>(new KeyHolderComparer(this._keyComparer));
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the number of entries (entries whose key was collected count until <see cref="Compact"/> runs).
		/// </summary>
		public int Count
		{
			get { return this._table.Count; }
		}

		/// <summary>
		/// Returns the keys that are alive.
		/// </summary>
		public ICollection<TKey> Keys
		{
			get
			{
				List<TKey> keys = new List<TKey>(this._table.Count);

				foreach (KeyHolder holder in this._table.Keys)
				{
					TKey key = holder.Key;

					if (null != key)
						keys.Add(key);
				}

				return keys;
			}
		}

		/// <summary>
		/// Returns the values of the entries whose key is alive.
		/// </summary>
		public ICollection<TValue> Values
		{
			get
			{
				List<TValue> values = new List<TValue>(this._table.Count);

				foreach (KeyValuePair<KeyHolder, TValue> entry in this._table)
				{
					if (null != entry.Key.Key)
						values.Add(entry.Value);
				}

				return values;
			}
		}

		#endregion //Properties

		#region Methods

		#region Add

		/// <summary>
		/// Adds an entry; throws if the key is already there.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			KeyHolder lookup = this.CreateLookupKey(key);

			if (this._table.ContainsKey(lookup))
				throw new ArgumentException("An entry with the same key already exists.", "key");

			this._table.Add(new WeakKeyHolder(key, lookup._hashCode), value);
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
		/// Removes the entries whose key was collected.
		/// </summary>
		/// <param name="trimExcess">True to also release the storage that the removed entries used.</param>
		public void Compact(bool trimExcess)
		{
			List<KeyHolder> collected = null;

			foreach (KeyHolder holder in this._table.Keys)
			{
				if (null == holder.Key)
				{
					if (null == collected)
						collected = new List<KeyHolder>();

					collected.Add(holder);
				}
			}

			if (null != collected)
			{
				foreach (KeyHolder holder in collected)
					this._table.Remove(holder);
			}

			if (trimExcess)
				this._table = new Dictionary<KeyHolder, TValue>(this._table, new KeyHolderComparer(this._keyComparer));
		}

		#endregion //Compact

		#region ContainsKey

		/// <summary>
		/// Returns true if there is an entry for the key.
		/// </summary>
		public bool ContainsKey(TKey key)
		{
			return this._table.ContainsKey(this.CreateLookupKey(key));
		}

		#endregion //ContainsKey

		#region CreateLookupKey

		private KeyHolder CreateLookupKey(TKey key)
		{
			if (null == key)
				throw new ArgumentNullException("key");

			return new LookupKeyHolder(key, this._keyComparer.GetHashCode(key));
		}

		#endregion //CreateLookupKey

		#region GetEnumerator

		/// <summary>
		/// Enumerates the entries whose key is alive.
		/// </summary>
		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			List<KeyValuePair<TKey, TValue>> entries = new List<KeyValuePair<TKey, TValue>>(this._table.Count);

			foreach (KeyValuePair<KeyHolder, TValue> entry in this._table)
			{
				TKey key = entry.Key.Key;

				if (null != key)
					entries.Add(new KeyValuePair<TKey, TValue>(key, entry.Value));
			}

			return entries.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion //GetEnumerator

		#region Remove

		/// <summary>
		/// Removes the entry of the key; returns false if there was none.
		/// </summary>
		public bool Remove(TKey key)
		{
			return this._table.Remove(this.CreateLookupKey(key));
		}

		#endregion //Remove

		#region TryGetValue

		/// <summary>
		/// Gets the value of the key; returns false if there is no entry for it.
		/// </summary>
		public bool TryGetValue(TKey key, out TValue value)
		{
			return this._table.TryGetValue(this.CreateLookupKey(key), out value);
		}

		#endregion //TryGetValue

		#endregion //Methods
	}
}
