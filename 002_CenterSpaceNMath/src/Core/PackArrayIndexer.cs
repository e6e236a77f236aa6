/*
 * Maps an element index of a length-N conjugate-symmetric signal to the floats that hold it in one
 * row of a packed 2D array. The single-threaded layout keeps element 0 alone in slot 0, followed
 * by real and imaginary pairs. The GPU layout stores each element up to N/2 as an interleaved pair
 * starting at slot 0. Both return the conjugate of element N-k for indices above N/2.
 */
using System;

using CenterSpace.NMath.Core.Properties;

namespace CenterSpace.NMath.Core
{
  [Serializable]
  internal abstract class PackArrayIndexer<T,TResult>
  {
    protected int length_;

    // Constructors
    public PackArrayIndexer(int signallength)
    {
      length_ = signallength;
    }

    public PackArrayIndexer(PackArrayIndexer<T,TResult> indexer)
    {
      length_ = indexer.length_;
    }

    public int SignalLength
    {
      get{ return length_; }
    }

    public abstract TResult UnpackComplex(int index, int rowindex, T[,] data);
  }
  [Serializable]
  internal class FloatPackArrayIndexer : PackArrayIndexer<float, FloatComplex>
  {
    // Constructors
    public FloatPackArrayIndexer(int signallength) : base(signallength) { }
    public FloatPackArrayIndexer(FloatPackArrayIndexer indexer)
      : base( indexer) { }

    public override FloatComplex UnpackComplex(int index, int rowindex, float[,] data)
    {
      // Element 0, and for even N element N/2, are purely real, so each takes a single float slot:
      // the first and the last.
      if( index == 0 )
        return new FloatComplex( data[rowindex, 0], 0);
      else if( 2 * index == length_ )
        return new FloatComplex( data[rowindex, length_ - 1], 0);
      else if( 2 * index > length_)
      {
        // For N = 8 and index 5, calcIndex gives 16 - 1 - 10 = 5, the real slot of element 3, so
        // the result is (data[5], -data[6]).
        int idx = calcIndex(index);
        return new FloatComplex( data[rowindex, idx],
          -1 * data[rowindex, idx + 1] );
      }
      else
      {
        int idx = calcIndex(index);
        return new FloatComplex( data[rowindex, idx],
          data[rowindex, idx + 1] );
      }
    }

    private int calcIndex(int index)
    {
      int idx = index * 2;
      if( idx < length_)
        return idx - 1;
      else
        return 2 * length_ - 1 - idx;
    }
  }
  [Serializable]
  internal class FloatPackGPUArrayIndexer : PackArrayIndexer<float,FloatComplex>
  {
    public FloatPackGPUArrayIndexer(int signallength)
      : base(signallength) {}

    public FloatPackGPUArrayIndexer(FloatPackGPUArrayIndexer indexer)
      : base(indexer) {}

    public override FloatComplex UnpackComplex(int index, int rowindex, float[,] data)
    {
      if(2 * index > length_) 
      {
        // idx equals 2(N-k)+1, the imaginary slot of element N-k; for N = 8 and index 5 it is 7,
        // so the read is data[6] and -data[7].
        int idx = length_ - ( 2 * index  - length_ ) + 1;
        return new FloatComplex( data[rowindex, idx - 1],
          -1 * data[rowindex, idx] );
      }
      // For even N, index N/2 reads slots N and N+1.
      return new FloatComplex( data[rowindex, 2 * index],
        data[rowindex, 2 * index + 1] );
    }
  }
}
