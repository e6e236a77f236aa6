namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A class representing a raw FFT signal containing symmetric (real) data.
  /// </summary>
  /// <remarks>
  /// FloatSymmetric2DSignalArrayReader wraps a float array. The
  /// array contains the nonredundant values of a real symmetric signal. This 
  /// class provides indexors/accessors for reading the wrapped array
  /// as though it were a truly full array.
  /// 
  /// For example, consider a 3 x 3 symmetric signal with the values:
  /// 
  /// (1.1,1.2)(2.1,2.2)(3.1,3.2)
  /// (1.1,-1.2)(2.1,-2.2)(3.1,-3.2)
  /// (1.1,-1.2)(2.1,-2.2)(3.1,-3.2)
  /// 
  /// This array contains only the nonredundant first two values in the first two
  /// columns.
  /// 
  /// ( 1.1,1.2)(2.1,2.2)
  /// ( 1.1,-1.2)(2.1,-2.2)
  /// 
  /// This class provides a means of accessing the nonredundant array with the
  /// indexor/accessors as though it were the full 3 x 3 array.
  /// 
  /// Class FloatForward2DFFT can create FloatSymmetric2DSignalReaders for 
  /// symmetric data in a float array.
  /// 
  /// <seealso cref="FloatForward2DFFT"/>
  /// </remarks>
  [System.Serializable]
  internal class FloatSymmetric2DSignalArrayReader : FloatSymmetric2DSignalReader, System.ICloneable
  {
    #region Constructors
    /// <summary>
    /// Constructs a FloatSymmetric2DSignalArrayReader corresponding to the specified dimensions.
    /// </summary>
    /// <param name="rows">The number of rows in the hermitian FFT signal.</param>
    /// <param name="cols">The number of columns in the hermitian FFT signal.</param>
    /// <param name="hermitianarray">The array wrapped by this class containing the 
    /// nonredundant hermitian symmetric data.</param>
    public FloatSymmetric2DSignalArrayReader( int rows, int cols, ref float[,] hermitianarray )
      : base( rows, cols )
    {
      // The array is kept by reference, so values are read live from the caller's buffer.
      data_ = hermitianarray;
      // The indexer uses the full signal dimensions to map positions into the packed layout.
      indexer_ = new FloatPack2DArrayIndexer( rows, cols );
    }


    /// <summary>
    /// Copy Constructor
    /// </summary>
    /// <param name="hs2d">The reader to copy.</param>
    private FloatSymmetric2DSignalArrayReader( FloatSymmetric2DSignalArrayReader hs2d )
      : base( hs2d.Rows, hs2d.Columns )
    {
      // The copy shares the same backing array.
      this.data_ = hs2d.data_;
      // A fresh indexer copy keeps each reader's indexer independent.
      this.indexer_ = new FloatPack2DArrayIndexer( hs2d.indexer_ );
    }
    #endregion

    #region Methods


    /// <summary>
    /// Index or access into a reader that contains the nonredundant hermitian symmetric
    /// fully complex data.
    /// </summary>
    /// <param name="col">The column index.</param>
    /// <param name="row">The row index.</param>
    /// <returns>The value of the full hermitian signal at index<c>(row, col)</c>.</returns>
    public override FloatComplex this[ int row, int col ]
    {
      get
      {
        // The check uses >= against the full shape, so valid indices run from 0 to Rows-1 and from
        // 0 to Columns-1.
        if ( row < 0 || col < 0 || ( row >= Rows || col >= Columns ) )
        {
          throw new IndexOutOfRangeException( row, col );
        }

        // Elements in the redundant half are reconstructed from their stored mirror by the
        // indexer.
        return indexer_.UnpackComplex( row, col, data_ );
      }
    }

    /// <summary>
    /// Clone Method
    /// </summary>
    public object Clone()
    {
      // The clone still reads the same float array as this reader.
      return new FloatSymmetric2DSignalArrayReader( this );
    }

    #endregion

    #region Data Members

    /// <summary>
    /// The packing rules are fixed at construction from the rows and columns given then.
    /// </summary>
    FloatPack2DArrayIndexer indexer_;
    /// <summary>
    /// The reader does not own this array. It wraps the caller's array.
    /// </summary>
    float[,] data_;
    #endregion

  }
}
