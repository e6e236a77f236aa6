/*
 * Presents a packed 1D float array as a full-length complex symmetric signal, unpacking each
 * element on demand through an indexer whose layout depends on the processor type. Both public
 * constructors store the array by reference, so nothing is copied and reads follow later changes
 * to it. Clones share that same array.
 */
using System;



using CenterSpace.NMath.Core.Properties;

namespace CenterSpace.NMath.Core
{
  [Serializable]
  internal class FloatSymmetricSignalVectorReader : FloatSymmetricSignalReader, 
    ICloneable
  {
    // Constructor is designed for use by FFT1D. The vector
    // argument is the same vector used for the forward transform.
    public FloatSymmetricSignalVectorReader(int signallength, ref float[] data,
      ProcessorType type) : base(signallength)
    {
      data_ = data;
      type_   = type;
      // SingleThreaded selects the layout with element 0 alone in the first slot; any other
      // processor type selects the interleaved GPU layout.
      if ( type_ == ProcessorType.SingleThreaded )
      {
        indexer_ = new FloatPackVectorIndexer( signallength );
      }
      else
      {
        indexer_ = new FloatPackGPUVectorIndexer( signallength );
      }
    }

    // Constructor is designed for use by FFT1D. The vector
    // argument is the same vector used for the forward transform.
    public FloatSymmetricSignalVectorReader(int signallength, ref FloatVector data,
      ProcessorType type) : base(signallength)
    {
      // Only the vector's backing array is kept, and the indexer addresses it by raw element
      // position.
      data_ = data.DataBlock.Data;
      type_ = type;
      if ( type_ == ProcessorType.SingleThreaded )
      {
        indexer_ = new FloatPackVectorIndexer( signallength );
      }
      else
      {
        indexer_ = new FloatPackGPUVectorIndexer( signallength );
      }
    }

    // Copy constructor
    private FloatSymmetricSignalVectorReader(FloatSymmetricSignalVectorReader reader) :
      base( reader.Length )
    {
      if ( reader.type_ == ProcessorType.SingleThreaded )
      {
        indexer_ = new FloatPackVectorIndexer( reader.Length );
      }
      else
      {
        indexer_ = new FloatPackGPUVectorIndexer( reader.Length );
      }
      type_    = reader.type_;
      data_ = reader.data_;
    }

    public override  FloatComplex this[int index]
    {
      get
      {
        if(index < 0 || index >= Length) 
          throw new IndexOutOfRangeException(index);
        // Indices past N/2 are answered by conjugating the mirrored stored element, so any index
        // below Length can be read.
        return indexer_.UnpackComplex(index, data_);
      }
    }
    #region ICloneable Members

    public object Clone()
    {
      return new FloatSymmetricSignalVectorReader(this);
    }

    #endregion

    #region Fields
    private float[] data_;
    private PackVectorIndexer<float, FloatComplex> indexer_;
    private ProcessorType type_;
    #endregion
  }
}
