/*
 * Presents one row of a packed 2D float array as a full complex symmetric signal. CurrentRow
 * selects the row, starting at 0. Each indexed element is unpacked by an indexer chosen from the
 * processor type, which fixes the packing layout. The array is held by reference, not copied, so
 * reads see whatever the array holds at that moment.
 */
using System;



using CenterSpace.NMath.Core.Properties;

namespace CenterSpace.NMath.Core
{
  [Serializable]
  internal class FloatSymmetricSignalArrayReader : 
    FloatSymmetricSignalReader, ICloneable
  {
    // Constructor is designed for use by Forward1DRowArrayFFT. The
    // array argument is the same array used for the forward transform.
    public FloatSymmetricSignalArrayReader(int signallength, 
      ref float[,] data, ProcessorType type) :
      base(signallength)
    {
      data_   = data;
      type_   = type;
      // SingleThreaded uses the layout with element 0 alone in the first slot; every other
      // processor type uses the interleaved GPU layout.
      if ( type_ == ProcessorType.SingleThreaded )
      {
        indexer_ = new FloatPackArrayIndexer( signallength );
      }
      else
      {
        indexer_ = new FloatPackGPUArrayIndexer( signallength );
      }
    }

    // Copy constructor
    private FloatSymmetricSignalArrayReader(FloatSymmetricSignalArrayReader reader) :
      base(reader.Length)
    {
      if ( reader.type_ == ProcessorType.SingleThreaded )
      {
        indexer_ = new FloatPackArrayIndexer( reader.Length );
      }
      else
      {
        indexer_ = new FloatPackGPUArrayIndexer( reader.Length );
      }
      type_    = reader.type_;
      data_     = reader.data_;
      // The clone shares the same array and starts on the same row.
      currentrow_ = reader.currentrow_;
    }

    public override int CurrentRow
    {
      get { return currentrow_; }
      set{ currentrow_ = value; }
    }
    
    public override  FloatComplex this[int index]
    {
      get
      {
        if(index < 0 || index >= Length) 
          throw new IndexOutOfRangeException(index);
        return indexer_.UnpackComplex(index, CurrentRow, data_);
      }
    }

    #region ICloneable Members

    public object Clone()
    {
      return new FloatSymmetricSignalArrayReader(this);
    }

    #endregion

    #region Fields
    private float[,] data_;
    private PackArrayIndexer<float, FloatComplex> indexer_;
    private int currentrow_;
    private ProcessorType type_;
    #endregion
  }
}
