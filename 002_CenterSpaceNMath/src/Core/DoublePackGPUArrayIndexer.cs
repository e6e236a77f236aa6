using System;


namespace CenterSpace.NMath.Core
{
	/// <exclude/>
	/// <summary>
	/// This class is part of the <see cref="CenterSpace.NMath.Core">Core Library</see>.  
	/// It is intended for internal use only.
	/// </summary>
	[Serializable]
	internal class DoublePackGPUArrayIndexer : PackArrayIndexer<Double, DoubleComplex>
	{
		#region Public Constructors
		public
			DoublePackGPUArrayIndexer( int length )
			: base( length ) {}

		public
			DoublePackGPUArrayIndexer( DoublePackGPUArrayIndexer a )
			: base(a){}

		#endregion  Public Constructors

        #region Public members
       
		public override DoubleComplex UnpackComplex( int index, int row, double[,] v )
		{
			if ( 2 * index > length_ )
			{
				// Upper indices map back to the pair of N-k; for length 8, index 6 gives i 5 and
				// reads packed 4 and 5, the pair of index 2.
				int i = length_ - ( 2 * index - length_ ) + 1;
				return new DoubleComplex( v[row, i-1], -1*v[row, i] );
			}

			// This layout interleaves real and imaginary parts from index 0, so index k reads 2k
			// and 2k+1.
			return new DoubleComplex( v[row, 2*index], v[row, 2*index+1] );
		}
		#endregion Public members
	}
}
