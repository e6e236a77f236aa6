namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// This class is the base class for FloatSymmetric2DSignalMatrixReader and
  /// FloatSymmetric2DSignalArrayReader. Users should not need to access
  /// this class directly.
  /// <seealso cref="FloatSymmetric2DSignalMatrixReader" />
  /// <seealso cref="FloatSymmetric2DSignalArrayReader" /></summary>
  [System.Serializable]
  public abstract class FloatSymmetric2DSignalReader
  {
    /// <summary>
    /// Rows and columns describe the full unpacked signal, not the packed storage.
    /// </summary>
    private int rows_;
    private int cols_;

    /// <summary>
    /// Constructs a FloatSymmetric2DSignalReader with the specified dimensions.
    /// </summary>
    /// <param name="rows">The number of rows in the hermitian signal.</param>
    /// <param name="columns">The number of columns in the hermitian signal.</param>
    public FloatSymmetric2DSignalReader( int rows, int columns )
    {
      // These sizes are fixed for the reader's lifetime, because there are no setters.
      rows_ = rows;
      cols_ = columns;
    }



    /// <summary>
    /// Property of a FloatSymmetric2DSignalReader object that represents the rows.
    /// </summary>
    /// <value>Number of rows in the 2D real Fourier signal.</value>
    public int Rows
    {
      get { return rows_; }
    }

    /// <summary>
    /// Property of a FloatSymmetric2DSignalReader object that represents the columns.
    /// </summary>
    /// <value>Number of columns in the 2D real Fourier signal.</value>
    public int Columns
    {
      get { return cols_; }
    }

    /// <summary>
    /// Property of a FloatSymmetric2DSignalReader object that represents half the rows.
    /// </summary>
    /// <value>Half of the rows in the hermitian 2D real Fourier signal.</value>
    public int HalfRows
    {
      // For even row counts, HalfRows is rows/2 + 1; for example, 4 rows give 3. For odd counts it
      // is (rows-1)/2 + 1; for example, 5 rows also give 3.
      get
      {
        // The two branches give the same result for every non-negative row count.
        if ( rows_ % 2 == 0 )
        {
          return rows_ / 2 + 1;
        }
        return ( rows_ - 1 ) / 2 + 1;
      }
    }

    /// <summary>
    /// Index or access into a reader that contains the nonredundant hermitian symmetric
    /// fully complex data.
    /// </summary>
    /// <param name="row">The row index.</param>
    /// <param name="col">The column index.</param>
    /// <returns>The value of the full hermitian signal at index<c>(row, col)</c>.</returns>
    public virtual FloatComplex this[ int row, int col ]
    {
      get
      {
        // In this base check the upper bounds use >, so an index equal to rows_ or cols_ passes.
        // The derived readers override this indexer with a strict check.
        if ( row < 0 || col < 0 || ( row > rows_ || col > cols_ ) )
        {
          throw new IndexOutOfRangeException( row, col );
        }
        return this[ row, col ];
      }
    }

    /// <summary>
    /// Unpack a full FFT into a 2D array of  complex data.
    /// </summary>
    /// <returns>Returns the unpacked array.</returns>
    public virtual FloatComplex[,] UnpackFullToArray()
    {
      // The full array is filled through the virtual indexer, so each element comes from the
      // derived reader's unpacking.
      FloatComplex[,] retarray = new FloatComplex[ rows_, cols_ ];
      // The loops run column by column. This order does not affect the result.
      for ( int j = 0; j < cols_; j++ )
      {
        for ( int i = 0; i < rows_; i++ )
        {
          retarray[ i, j ] = this[ i, j ];
        }
      }
      return retarray;
    }

    /// <summary>
    /// Unpack a full FFT into a FloatComplexMatrix.
    /// </summary>
    /// <returns>A FloatComplexMatrix with dimensions equal to the 2D signal.</returns>
    public virtual FloatComplexMatrix UnpackFullToMatrix()
    {
      // The result has the full signal shape, and every element is rebuilt from packed storage.
      FloatComplexMatrix retmatrix = new FloatComplexMatrix( rows_, cols_ );
      for ( int j = 0; j < cols_; j++ )
      {
        for ( int i = 0; i < rows_; i++ )
        {
          retmatrix[ i, j ] = this[ i, j ];
        }
      }
      return retmatrix;
    }

    /// <summary>
    /// Unpack the nonredundant symmetric portion of an FFT into a 2D array.
    /// </summary>
    /// <returns>A 2D complex array with dimensions equal to the nonredundant portion of
    /// FFT.</returns>
    public virtual FloatComplex[,] UnpackSymmetricHalfToArray() 
    {
      // Only HalfRows rows are produced. For example, a 6 by 4 signal gives a 4 by 4 result.
      FloatComplex[,] retarray = new FloatComplex[ ( HalfRows ), cols_ ];
      for ( int j = 0; j < cols_; j++ )
      {
        // HalfRows is recomputed on each test, and the value stays constant during the loop.
        for ( int i = 0; i < HalfRows; i++ )
        {
          retarray[ i, j ] = this[ i, j ];
        }
      }
      return retarray;
    }

    /// <summary>
    /// Unpack the nonredundant symmetric portion of an FFT into a FloatComplexMatrix.
    /// </summary>
    /// <returns>A FloatComplexMatrix with dimensions equal to the nonredundant portion of
    /// FFT</returns>
    public virtual FloatComplexMatrix UnpackSymmetricHalfToMatrix()
    {
      // The matrix form has the same HalfRows by columns shape as the array form.
      FloatComplexMatrix retmatrix = new FloatComplexMatrix( HalfRows, cols_ );
      for ( int j = 0; j < cols_; j++ )
      {
        for ( int i = 0; i < HalfRows; i++ )
        {
          retmatrix[ i, j ] = this[ i, j ];
        }
      }
      return retmatrix;
    }
  }
}
