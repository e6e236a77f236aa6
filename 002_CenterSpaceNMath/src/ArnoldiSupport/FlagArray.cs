using System;
using System.Text;

namespace ArnoldiSupport {
  /// <summary>
  /// Fixed-length array of flags over indices 0..Length-1. Equality compares element by element,
  /// and copies made by Clone are independent of the source.
  /// </summary>
  internal class FlagArray : IEquatable<FlagArray>, ICloneable {
    #region Public Constructors

    /// <summary>
    /// Constructs a new mask of the given length, with the given initial
    /// value.
    /// </summary>
    ///
    /// <param name="length">length of mask.</param>
    /// <param name="initialValue">initial value.</param>
    ///
    /// <remarks>
    /// If <paramref name="initialValue"/> is true, the support
    /// is empty. Otherwise, the support will be the complete set of
    /// elements [0..length-1].
    /// </remarks>
    ///
    public FlagArray(int length, bool initialValue) {
      // Initialize with inverse
      _values = new bool[length];
      // Every element starts as the inverse of initialValue. So new FlagArray(4, true) gives
      // [F,F,F,F], and ToString prints "[ ]".
      for (int i = 0; i < length; i++) {
        _values[i] = !initialValue;
      }
    }


    /// <summary>
    /// Constructs a new mask of the given length, setting the given elements
    /// to <c>true</c>.
    /// </summary>
    ///
    /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
    /// <paramref name="indices"/> has index outside 0..<paramref name="length"/>.
    /// </exception>
    ///
    /// <param name="length">length of mask.</param>
    /// <param name="indices">indices.</param>
    ///
    /// <remarks>
    /// <paramref name="indices"/> sets the elements that will <c>true</c> in
    /// the mask. The elements that are not in <paramref name="indices"/> will
    /// be <c>false</c>.
    /// </remarks>
    ///
    public FlagArray(int length, int[] indices)
      : this(length, true) {

      // This checks only the count of indices, not whether they are distinct. For length 3, the
      // indices {1,1,1,1} are rejected even though they name only one element.
      if (indices.Length > length) {
        throw new CenterSpace.NMath.Core.InvalidArgumentException(
          String.Format("bool[{0}] mask, but supplied {1} indices.",
            length, indices.Length));
      }

      for (int k = 0; k < indices.Length; k++) {
        int i = indices[k];
        // Only the upper bound is checked. A negative index gets past this test and fails at the
        // array access instead.
        if (i >= length) {
          throw new CenterSpace.NMath.Core.InvalidArgumentException(
            String.Format("index={0} exceeds size of mask", i));
        }

        // Repeated indices are harmless, because setting an element that is already true leaves
        // the mask unchanged.
        _values[i] = true;
      }
    }


    /// <summary>
    /// Constructs a new mask with the given values.
    /// </summary>
    ///
    /// <param name="values">mask values.</param>
    public FlagArray(bool[] values) {
      // The caller's array is kept by reference, so later changes to it show through this mask.
      _values = values;
    }
    #endregion Constructors

    #region Public Methods

    /// <summary>
    /// The number of mask elements.
    /// </summary>
    public int Length {
      get { return _values.Length; }
    }

    /// <summary>
    /// Gets the mask value at the given index.
    /// </summary>
    ///
    /// <param name="i">index.</param>
    ///
    /// <returns><c>true</c> if mask at that index is set.</returns>
    ///
    /// <remarks>
    /// Returns <c>false</c> if index is out of range.
    /// </remarks>
    ///
    public bool Get(int i) {
      // Any index at or beyond Length reads as false and does not throw. A negative index still
      // throws from the array access.
      return i < _values.Length && _values[i];
    }


    /// <summary>
    /// Sets the mask value at the given index to true.
    /// </summary>
    ///
    /// <param name="i">index.</param>
    public void Set(int i) {
      // Writes past the end are rejected with a library exception rather than an index error.
      if (i >= _values.Length) {
        throw new CenterSpace.NMath.Core.InvalidArgumentException(String.Format(
          "invalid mask index {0}", i));
      }

      _values[i] = true;
    }


    /// <summary>
    /// Sets the mask value at the given index to false.
    /// </summary>
    ///
    /// <param name="i">index.</param>
    public void Clear(int i) {
      if (i >= _values.Length) {
        throw new CenterSpace.NMath.Core.InvalidArgumentException(String.Format(
          "invalid mask index {0}", i));
      }

      _values[i] = false;
    }


    /// <summary>
    /// Generates a string representation of the mask.
    /// </summary>
    ///
    /// <returns>string representation of mask.</returns>
    public override string ToString() {
      // Lists only the indices whose flag is true. For example, [T,F,T] prints as "[ 0 2 ]".
      StringBuilder sb = new StringBuilder("[ ");
      for (int i = 0; i < _values.Length; i++) {
        if (_values[i]) {
          sb.Append(i);
          sb.Append(" ");
        }
      }
      sb.Append("]");
      return sb.ToString();
    }


    #region Equatable Members

    /// <summary>
    /// Equality test.
    /// </summary>
    ///
    /// <param name="other">other mask to compare this one to.</param>
    ///
    /// <returns>
    /// <c>true</c> if the masks are equal.
    /// </returns>
    public bool Equals(FlagArray other) {
      // Masks of different lengths are never equal, even when every flag is false.
      if ((object)other == null || _values.Length != other._values.Length)
        return false;
      for (int i = 0; i < _values.Length; i++) {
        if (_values[i] != other._values[i])
          return false;
      }
      return true;
    }


    /// <summary>
    /// Defines an equality operator for masks.
    /// </summary>
    ///
    /// <param name="lhs">mask to compare.</param>
    /// <param name="rhs">mask to compare.</param>
    ///
    /// <returns><c>true</c> if <paramref name="lhs"/> and
    /// <paramref name="rhs"/> are equal.</returns>
    public static bool operator ==(FlagArray lhs, FlagArray rhs) {
      // Checking for the same reference first makes two null operands compare equal without
      // calling Equals.
      if (ReferenceEquals(lhs, rhs))
        return true;
      if ((object)lhs == null || (object)rhs == null)
        return false;
      return lhs.Equals(rhs);
    }


    /// <summary>
    /// Defines an inequality operator for masks.
    /// </summary>
    ///
    /// <param name="lhs">mask to compare.</param>
    /// <param name="rhs">mask to compare.</param>
    ///
    /// <returns><c>true</c> if <paramref name="lhs"/> and
    /// <paramref name="rhs"/> are not equal.</returns>
    public static bool operator !=(FlagArray lhs, FlagArray rhs) {
      // Defined through == so that null handling stays the same in both operators.
      return !(lhs == rhs);
    }

    #endregion // Equatable Members

    #region IEquatable<bool[]> Members

    /// <summary>
    /// Produces a hash code for the mask/.
    /// </summary>
    ///
    /// <returns>hash code for mask.</returns>
    public override int GetHashCode() {
      // The hash comes from the array's contents, so two masks that Equals reports as equal
      // hash the same.
      unchecked {
        int hash = _values.Length;
        for (int i = 0; i < _values.Length; i++) {
          hash = hash * 31 + (_values[i] ? 1 : 0);
        }
        return hash;
      }
    }
    #endregion // IEquatable<bool[]>

    #region Object Overrides
    ///
    /// <summary>
    /// Equality test.
    /// </summary>
    ///
    /// <param name="obj">object to test for equality.</param>
    ///
    /// <returns>
    /// <c>true</c> if the masks are equal.
    /// </returns>
    ///
    public override bool Equals(object obj) {
      FlagArray
       otherMask = obj as FlagArray;
      if ((object)otherMask == null) {
        return false;
      }
      else {
        return Equals(otherMask);
      }
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Creates a deep copy of the mask.
    /// </summary>
    ///
    /// <returns>clone of mask.</returns>
    ///
    public object Clone() {
      // A null array is carried over into the clone as null rather than replaced by an empty
      // array.
      if (_values == null) {
        return new FlagArray(null
         as bool[]);
      }

      int length = _values.Length;
      bool[] newValues = new bool[length];
      // The clone gets its own array, so setting or clearing a flag in the clone does not affect
      // this mask.
      Array.Copy(_values, newValues, length);
      return new FlagArray(newValues);
    }

    #endregion // ICloneable Members
    #endregion // Public Methods

    #region Fields
    private bool[] _values;
    #endregion // Fields
  } // end of class FlagArray
} // end of namespace ArnoldiSupport
