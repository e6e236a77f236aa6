using System;


namespace CenterSpace.NMath.Core
{
	/// <exclude/>
	/// <summary>
	/// This class is part of the <see cref="CenterSpace.NMath.Core">Core Library</see>.  
	/// It is intended for internal use only.
	/// </summary>
	/// <remarks>
	/// Provides direct addressing for reading FFT output as stored in vectors and
	/// arrays by the following functions: DoubleFFT.ForwardPackedArray(),
	/// DoublePackedArray1DFFT.ForwardPackedArray() ,
	/// DoublePackedVector1DFFT.ForwardPackedArray(),
	/// DoublePackedArray1DFFT.ForwardArrayToArray() and
	/// DoublePackedVector1DFFT.ForwardArrayToArray(). These functions produce
	/// output as a conjugate positive frequency present representation of packed
	/// complex rows.
	///
	/// This routine provides the complex frequency spectrum at index
	/// position k (whose domain is 0 &lt;= k &lt; N) of the given row
	///
	/// # | Complex value | Index covers
	/// 0 | real -> a[0], imaginary = 0 | k == 0
	/// 1 | real -> a[N - 1], imaginary = 0 | 2k == N
	/// 2 | real -> a[2k - 1], imaginary -> a[2k] | 0 &lt; 2k &lt; N
	/// 3 | real -> a[2N - 1 - 2k], imaginary -> -1*a[2N - 2k] | 2k &gt; N
	///
	/// The utility of this class comes primarily from the fact that the output
	/// of NMath FFT routines is packed in this non-intuitive form.
	/// </remarks>
	[Serializable]
	internal class DoublePackArrayIndexer : PackArrayIndexer<Double, DoubleComplex>
	{
		#region Public Constructors
		public
			DoublePackArrayIndexer( int length )
			: base( length ) {}

		public
			DoublePackArrayIndexer( DoublePackArrayIndexer a )
			: base(a){}

		#endregion  Public Constructors

		#region Public members

		public override DoubleComplex UnpackComplex( int index, int row, double[,] v )
		{
			if ( index == 0 )
			{
				return new DoubleComplex( v[row, 0], 0.0 );
			}

			// For even lengths the Nyquist term is real and stored at the last packed index, N-1;
			// for length 8 that is index 7.
			if ( 2 * index == length_ )
			{
				return new DoubleComplex( v[row, length_ - 1], 0.0 );
			}

			if ( 2 * index > length_ )
			{
				// Upper indices are conjugates of their mirror N-k; for length 8, index 6 reads
				// packed 3 and 4 with the imaginary part negated.
				int tmp = Packed_1DIndex( index );
				return new DoubleComplex( v[row, tmp], -1*v[row, tmp+1] );
			}

			int tmparg = Packed_1DIndex( index );
			// Lower indices are stored as pairs starting at 2k-1; index 2 reads packed 3 and 4.
			return new DoubleComplex( v[row, tmparg], v[row, tmparg+1] );
		} // end of UnpackComplex();

		#endregion Public members

		#region Private members

		private int Packed_1DIndex( int source )
		{
			int tmp = source * 2;

			if ( tmp < length_ )
			{
				return ( tmp - 1 );
			}

			// For 2k greater than N this gives 2N-1-2k, which is the real slot of index N-k; for
			// length 8 and k 6 that is 3.
			return ( 2*length_ - 1 - tmp );

		} // end of function Packed_1DIndex();
		#endregion Private members

	}
}
