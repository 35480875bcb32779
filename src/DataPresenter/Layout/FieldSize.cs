/*
 * Pairs a double size with an ItemSizeType that says how the size was set, and uses NaN as the
 * marker for no value. Empty gives an AutoMode size with a NaN value. The predicates tell apart an
 * auto size that has a value, an explicit size that has a value, and auto types whatever their
 * value. Equality compares the type and then uses double.Equals, under which NaN equals NaN, so
 * two Empty sizes compare equal.
 */
using System;

namespace Infragistics.Windows.DataPresenter
{
    #region FieldSize struct
    internal struct FieldSize : IEquatable<FieldSize>
    {
        #region Member vars

        /// <summary>
        /// The value of the FieldSize
        /// </summary>
        public double Value;

        /// <summary>
        /// The ItemSizeType for the size.
        /// </summary>
        public ItemSizeType Type;
        #endregion // Member vars

        #region Construction

        /// <summary>
        /// A size given only a value is an AutoMode size.
        /// </summary>
        public FieldSize( double value )
            : this( value, ItemSizeType.AutoMode )
        {
        }

        public FieldSize( double value, ItemSizeType type )
        {
            this.Value = value;
            this.Type = type;
        }
        #endregion // Construction

        #region IEquatable<FieldSize> Members

        public override int GetHashCode()
        {
            // ORing the two hashes keeps equal sizes on equal hashes, because both parts come from
            // the compared fields.
            return this.Value.GetHashCode() | this.Type.GetHashCode();
        }

        public override bool Equals( object obj )
        {
            return obj is FieldSize && this.Equals( (FieldSize)obj );
        }

        public override string ToString()
        {
            return string.Format( "{0}: {1}", this.Type, this.Value );
        }
        #endregion // IEquatable<FieldSize> Members

        #region Properties

        public bool HasAutoModeSize
        {
            get
            {
                // True only for AutoMode with a real number. For example, new FieldSize(40) gives
                // true and Empty gives false.
                return ItemSizeType.AutoMode == this.Type && !double.IsNaN( this.Value );
            }
        }

        public bool HasExplicitSize
        {
            get
            {
                // Any non-AutoMode type with a real number counts, including ExplicitAutoSize. For
                // example, ExplicitAutoSize with 25 is explicit and also IsAuto.
                return ItemSizeType.AutoMode != this.Type && !double.IsNaN( this.Value );
            }
        }

        public bool IsAuto
        {
            get
            {
                // Ignores the value, so Empty is auto.
                return this.Type == ItemSizeType.AutoMode || this.Type == ItemSizeType.ExplicitAutoSize;
            }
        }

        #endregion // Properties

        #region Static Methods
        public static FieldSize Empty
        {
            get
            {
                return new FieldSize( double.NaN );
            }
        }

        public bool Equals(FieldSize other)
        {
            // double.Equals treats NaN as equal to NaN, unlike ==, so two Empty sizes are equal.
            return this.Type == other.Type && this.Value.Equals(other.Value);
        }

        #endregion // Static Methods

    }
    #endregion //FieldSize struct
}
