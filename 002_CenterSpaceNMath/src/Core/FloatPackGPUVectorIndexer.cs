/*
 * Reads complex element i from a packed float array: it returns stored real and imaginary pairs
 * for the lower half, and conjugates of mirrored pairs for the upper half.
 */
using System;

namespace CenterSpace.NMath.Core
{

    [
    Serializable
    ]
    internal class FloatPackGPUVectorIndexer : PackVectorIndexer<float, FloatComplex>
    {

        public FloatPackGPUVectorIndexer( int length )
            : base( length )
        {
        }


        public FloatPackGPUVectorIndexer( FloatPackGPUVectorIndexer indexer )
            : base( indexer )
        {
        }


        #region IIndexer<float,FloatComplex> Members

        public override FloatComplex UnpackComplex( int i, float[] data )
        {
            FloatComplex result;
            if ( 2 * i > length_ )
            {
                // k is 2*length_ - 2*i + 1; with length_ 8 and i 5, k is 7, so this returns the
                // conjugate of the pair at 6 and 7, which is element 3.
                int k = length_ - ( 2 * i - length_ ) + 1;
                result = new FloatComplex( data[ k - 1 ], (-1f) * data[ k ] );
            }
            else
            {
                result = new FloatComplex( data[ 2 * i ], data[ 2 * i + 1 ] );
            }
            return result;
        }

        #endregion
    }
}
