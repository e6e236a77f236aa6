/*
 * Unpack the complex value at index i from real-FFT output held in a double array, in two packing
 * layouts. Indices in the upper half are rebuilt as conjugates of their mirror in the lower half.
 */
using System;

namespace CenterSpace.NMath.Core {
  [Serializable]
  internal class DoublePackVectorIndexer : PackVectorIndexer<double, DoubleComplex> {
    public DoublePackVectorIndexer( int length ) : base( length ) { }

    public DoublePackVectorIndexer( DoublePackVectorIndexer vec ) : base( vec ) { }

    public override DoubleComplex UnpackComplex( int i, double[] data ) {
      if (i == 0) return new DoubleComplex( data[0], 0.0f );
      // With length_ 8, index 4 is real and read from data[7].
      if ((2 * i) == length_) return new DoubleComplex( data[length_ - 1], 0.0f );
      if ((2 * i) > length_) {
        int di = MirrorBase( i );
        // For length_ 8, i = 5 mirrors to data index 5, giving (data[5], -data[6]), the conjugate
        // of i = 3.
        return new DoubleComplex( data[di], -1 * data[di + 1] );
      } else {
        int di = MirrorBase( i );
        return new DoubleComplex( data[di], data[di + 1] );
      }
    }

    private int MirrorBase( int i ) {
      int st = i * 2;
      if (st < length_) return st - 1;
      return 2 * length_ - 1 - st;
    }
  }

  [Serializable]
  internal class DoublePackGPUVectorIndexer : PackVectorIndexer<double, DoubleComplex> {
    public DoublePackGPUVectorIndexer( int length ) : base( length ) { }

    public DoublePackGPUVectorIndexer( DoublePackGPUVectorIndexer vec ) : base( vec ) { }

    public override DoubleComplex UnpackComplex( int i, double[] data ) {
      if ((2 * i) > length_) {
        // Pairs are interleaved: with length_ 8, i = 3 reads data[6] and data[7], and i = 5 gets r
        // = 7 and the conjugate (data[6], -data[7]).
        int r = (length_ - ((2 * i) - length_)) + 1;
        return new DoubleComplex( data[r - 1], -1 * data[r] );
      } else return new DoubleComplex( data[(2 * i)], data[(2 * i) + 1] );
    }
  }
}
