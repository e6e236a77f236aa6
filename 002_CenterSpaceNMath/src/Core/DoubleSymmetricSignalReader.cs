using System;

namespace CenterSpace.NMath.Core
{

	/// <exclude/>
	/// <summary>
	/// This class is part of the <see cref="CenterSpace.NMath.Core">Core Library</see>.  
	/// It is intended for internal use only.
	/// </summary>
	/// <remarks>
	/// Base class for several specialized classes in NMath.
	/// </remarks>
	[Serializable]
	public abstract class DoubleSymmetricSignalReader
	{
		#region Public Constructors
		/// <summary>
		/// Constructs a DoubleSymmetricSignalReader
		/// </summary>
		/// <param name="length">Length of the complex signal, i.e., Hermitian part</param>
		public DoubleSymmetricSignalReader(int length)
		{
			// Length counts the whole complex spectrum, not the packed storage.
			signallength_ = length;
		}
		#endregion Public Constructors

		#region Properties
		/// <summary>
		/// Length of the complex signal
		/// </summary>
		public int Length
		{
			get { return signallength_; }
		}

		/// <summary>
		/// N/2+1 where N is the signal length
		/// </summary>
		public int HalfLength
		{
			// Number of unique values in a Hermitian spectrum: length 8 gives 5 and length 7 gives
			// 4.
			get { return (int) (Math.Floor( Length/2.0 ) + 1 ); }
		}

		/// <summary>
		/// Current row in a 2-D array of packed symmetric data.
		/// </summary>
		/// <remarks>
		/// By default, this class assumes 1-D data. To use this
		/// class with 2-D data, set the row using this property.
		/// If this class is used with 1-D data and this property
		/// is set, it has no effect.
		/// </remarks>
		public virtual int CurrentRow
		{
			// The base reader is one-dimensional, so the row is always 0 and setting it is
			// ignored.
			get { return 0; }
			set { }
		}
		#endregion Properties

		#region Single element access

		/// <summary>
		/// Returns a value from the packed symmetric spectrum data.
		/// </summary>
		/// <param name="index"> Index of value to access.</param>
		public virtual DoubleComplex this[int index]
		{
			get
			{
				if ( ( index < 0 ) || ( index >= Length ) )
				{
					throw new IndexOutOfRangeException(index);
				}

				// This calls the same indexer again, so the base class relies on subclasses
				// overriding it.
				return this[index];
			}
		}
		#endregion Single element access

		#region Unpacking and array creation methods

		/// <summary>
		/// Unpacks the full spectrum from a packed symmetric format to an array of DoubleComplex values.
		/// </summary>
		/// <returns> An array of unpacked values.</returns>
		public virtual DoubleComplex[] UnpackFullToArray()
		{
			// Each element is unpacked one at a time through the indexer, including the conjugate
			// mirror half.
			DoubleComplex[] a = new DoubleComplex[Length];
			
			for (int i = 0; i < Length; i++)
			{
				a[i] = this[i]; 
			}
			
			return a;
		}

		/// <summary>
		/// Unpacks the full spectrum from a packed symmetric format to a DoubleComplexVector object
		/// </summary>
		/// <returns> A vector of unpacked values.</returns>
		public virtual DoubleComplexVector UnpackFullToVector()
		{
			DoubleComplexVector a = new DoubleComplexVector(Length);
			
			for (int i = 0; i < Length; i++)
			{
				a[i] = this[i]; 
			}
			
			return a;
		}

		/// <summary>
		/// Unpacks the symmetric half-spectrum from a packed symetric format to an
		/// array of DoubleComplex values.
		/// </summary>
		/// <returns> An array of unpacked values.</returns>
		public virtual DoubleComplex[] UnpackSymmetricHalfToArray()
		{
			// Only indices 0 to HalfLength-1 are read, which is enough to rebuild the rest by
			// conjugate symmetry.
			DoubleComplex[] a = new DoubleComplex[HalfLength];

			for ( int i = 0; i < HalfLength; i++ )
			{
				a[ i ] = this[ i ];
			}

			return a;
		}

		/// <summary>
		/// Unpacks the symmetric half-spectrum from a packed symmetric format to a
		/// DoubleComplexVector object.
		/// </summary>
		/// <returns> A vector of unpacked values.</returns>
		public virtual DoubleComplexVector UnpackSymmetricHalfToVector()
		{
			DoubleComplexVector a = new DoubleComplexVector( HalfLength );

			for ( int i = 0; i < HalfLength; i++ )
			{
				a[ i ] = this[ i ];
			}

			return a;
		}
		#endregion Unpacking and array creation methods

		private int signallength_;
	}
}
