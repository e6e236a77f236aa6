/*
 * Maps an element index of a length-N conjugate-symmetric signal to a packed 1D float array. Slot
 * 0 holds element 0, and each element k below N/2 keeps its real and imaginary parts at 2k-1 and
 * 2k. For even N, slot N-1 holds element N/2. Higher indices return the conjugate of element N-k.
 */
using System;

using CenterSpace.NMath.Core.Properties;

namespace CenterSpace.NMath.Core
{
  [Serializable]
  internal abstract class PackVectorIndexer<T,TResult>
  {
    protected int length_;

    // Constructors
    public PackVectorIndexer(int signallength)
    {
      length_ = signallength;
    }

    public PackVectorIndexer(PackVectorIndexer<T,TResult> indexer)
    {
      length_ = indexer.length_;
    }

    public int SignalLength
    {
      get{ return length_; }
    }

    public abstract TResult UnpackComplex(int index, T[] data);
  }
  [Serializable]
  internal class FloatPackVectorIndexer : PackVectorIndexer<float,FloatComplex>
  {
    // Constructors
    public FloatPackVectorIndexer(int signallength) : base(signallength) { }
    public FloatPackVectorIndexer(FloatPackVectorIndexer indexer) : base( indexer ) { }

    public override FloatComplex UnpackComplex(int index, float[] data)
    {
      if( index == 0 )
        return new FloatComplex( data[0], 0 );
      else if( 2 * index == length_ )
        return new FloatComplex( data[length_ - 1], 0 );
      else if( 2 * index > length_ )
      {
        // For N = 5 and index 3, calcIndex gives 10 - 1 - 6 = 3, so the result is (data[3],
        // -data[4]), the conjugate of element 2.
        int idx = calcIndex(index);
        return new FloatComplex( data[idx], -1 * data[idx + 1] );
      }
      else
      {
        int idx = calcIndex(index);
        return new FloatComplex( data[idx], data[idx + 1] );
      }
    }

    private int calcIndex(int index)
    {
      int idx = index * 2;
      if( idx < length_ )
        return idx - 1;
      else
        return 2 * length_ - 1 - idx;
    }
  }
}
