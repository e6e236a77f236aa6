namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A class representing a raw FFT signal containing symmetric (real) data.
  /// </summary>
  /// <remarks>
  /// FloatSymmetric2DSignalMatrixReader wraps a FloatMatrix. The
  /// matrix contains the nonredundant values of a real symmetric signal. This 
  /// class provides indexors/accessors for reading the wrapped matrix
  /// as though it were a truly full matrix.
  /// 
  /// For example, consider a 3 x 3 symmetric signal with the values:
  /// 
  /// (1.1,1.2)(2.1,2.2)(3.1,3.2)
  /// (1.1,-1.2)(2.1,-2.2)(3.1,-3.2)
  /// (1.1,-1.2)(2.1,-2.2)(3.1,-3.2)
  /// 
  /// This matrix contains only the nonredundant first two values in the first two
  /// columns.
  /// 
  /// ( 1.1,1.2)(2.1,2.2)
  /// ( 1.1,-1.2)(2.1,-2.2)
  /// 
  /// This class provides a means of accessing the nonredundant matrix with the
  /// indexor/accessors as though it were the full 3 x 3 matrix.
  /// 
  /// Class FloatForward2DFFT can create FloatSymmetric2DSignalReaders for 
  /// symmetric data in a FloatMatrix.
  /// 
  /// <seealso cref="FloatForward2DFFT"/>
  /// </remarks>
  [System.Serializable]
  internal class FloatSymmetric2DSignalMatrixReader : FloatSymmetric2DSignalReader, System.ICloneable
  {


    #region Constructors
    /// <summary>
    /// Constructs a FloatSymmetric2DSignalMatrixReader corresponding to the specified dimensions.
    /// </summary>
    /// <param name="rows">The number of rows in the hermitian FFT signal.</param>
    /// <param name="cols">The number of columns in the hermitian FFT signal.</param>
    /// <param name="hermitianmatrix">The matrix wrapped by this class containing the 
    /// nonredundant hermitian symmetric data.</param>
    public FloatSymmetric2DSignalMatrixReader( int rows, int cols, ref FloatMatrix hermitianmatrix )
      : base( rows, cols )
    {
      // The matrix is stored by reference, so reads come from the caller's current data.
      data_ = hermitianmatrix;
      // The indexer is built from the full signal shape, not from the packed storage size.
      indexer_ = new FloatPack2DArrayIndexer( rows, cols );
    }


    /// <summary>
    /// Copy Constructor
    /// </summary>
    /// <param name="hs2d">The reader to copy.</param>
    private FloatSymmetric2DSignalMatrixReader( FloatSymmetric2DSignalMatrixReader hs2d )
      : base( hs2d.Rows, hs2d.Columns )
    {
      // The copy shares the same data matrix and gets its own indexer.
      this.data_ = hs2d.data_;
      // The indexer is copied so the two readers do not share indexer state.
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
        // Indices are checked against the full signal shape, so the packed storage is never
        // indexed with out-of-range values.
        if ( row < 0 || col < 0 || ( row >= Rows || col >= Columns ) )
        {
          throw new IndexOutOfRangeException( row, col );
        }

        // The indexer maps a full-signal position to packed storage and returns the stored value
        // or its conjugate mirror.
        return indexer_.UnpackComplex( row, col, data_ );
      }
    }

    /// <summary>
    /// Clone Method
    /// </summary>
    public object Clone()
    {
      // The clone shares data_, so both readers reflect later changes to the matrix.
      return new FloatSymmetric2DSignalMatrixReader( this );
    }

    #endregion

    #region Data Members

    /// <summary>
    /// The indexer carries the packing rules for this rows by columns shape.
    /// </summary>
    FloatPack2DArrayIndexer indexer_;
    /// <summary>
    /// This field holds a reference to the caller's packed matrix, not a copy.
    /// </summary>
    FloatMatrix data_;
    #endregion



  }
}
