using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

using CenterSpace.NMath.Core; 

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// A class that holds sparse matrix data.
  /// </summary>
  /// <seealso cref="SparseMatrix{Storage,Type}"/>
  // This class exists, rather than having the SparseMatrix classes
  // just hold a Storage instance, so that we can avoid all the
  // matrix view sharing stuff. Keep it simple! In a Sparse Matrix,
  // a View is a new Matrix object that holds references to the same
  // Storage object as the original.
  [Serializable]
  [ComVisible( false )]
  public class SparseMatrixData< Storage, Type >
  where Storage : ISparseMatrixStorage< Type >, new()
  {
    // The matrix data is stored in a sparse storage scheme. The
    // storage classes implement the interface ISparseMatrixStorage,
    // which specifies the standard sparse storage methods.
    protected Storage data_;

    /// <summary>
    /// Constructs a sparse matrix data object.
    /// </summary>
    public SparseMatrixData()
    {
      // create new default data object
      data_ = new Storage();
    }

    /// <summary>
    /// Constructs a sparse matrix data object from a given instance of a
    /// class that implements <see cref="ISparseMatrixStorage{Type}"/>.
    /// </summary>
    /// <param name="data">The data object.</param>
    public SparseMatrixData( Storage data )
    {
      // The given storage instance is kept as is, so later changes made through either reference
      // are seen by both.
      data_ = data;
    }

    /// <summary>
    /// Constructs a <see cref="SparseMatrixData{Storage,Type}"/> object from a dictionary of
    /// (index pair, value) key/value pairs, and a specified
    /// number of columns. It is assumed that key/value pairs with
    /// implicit zero values have been omitted from the dictionary.
    /// The number of rows is one more than the largest row index among
    /// the keys. Because the number of columns cannot be decided from
    /// the keys, the user specifies it.
    /// </summary>
    /// <param name="values"> A dictionary with keys of type IntPair and a value
    /// of type Type. These key/value pairs specify the row, column, and
    /// value of the nonzero entries in the resulting matrix.
    /// Entries missing from the dictionary are zero.
    /// Coordinates are 0 based, i.e., the first row
    /// has coordinate 0, as does the first column.</param>
    /// <param name="numCols">An integer giving the number of columns.</param>
    public SparseMatrixData( IDictionary< IntPair, Type > values, int numCols )
    {
      // Starting at -1 makes an empty dictionary give zero rows.
      int maxRow = -1;
      foreach( IntPair point in values.Keys )
      {
        if( point.I > maxRow )
          maxRow = point.I;
      }
      // Keys (0,2) and (3,1) give maxRow 3, so 4 rows. All-zero rows below the largest row index
      // are not represented.
      int numRows = maxRow + 1;
      data_ = new Storage();
      // The column count comes only from the caller, because the keys cannot show trailing empty
      // columns.
      data_.InitializeData( values, numRows, numCols );
    }

    /// <summary>
    /// Constructs a <see cref="SparseMatrixData{Storage,Type}"/> object from a dictionary of
    /// (index pair, value) key/value pairs, and a specified
    /// number of rows and columns. It is assumed that key/value pairs with
    /// implicit zero values have been omitted from the dictionary.
    /// </summary>
    /// <param name="values"> A dictionary with keys of type IntPair and a value
    /// of type Type. These key/value pairs specify the row, column, and
    /// value of the nonzero entries in the resulting matrix.
    /// Entries missing from the dictionary are zero.
    /// Coordinates are 0 based, i.e., the first row
    /// has coordinate 0, as does the first column.
    /// </param>
    /// <param name="numRows">An integer giving the number of rows.</param>
    /// <param name="numCols">An integer giving the number of columns.</param>
    public SparseMatrixData( IDictionary< IntPair, Type > values,
      int numRows, int numCols )
    {
      data_ = new Storage();
      data_.InitializeData( values, numRows, numCols );
    }


    /// <summary>
    /// Gets the number of rows.
    /// </summary>
    public int Rows => Data.Rows;

    /// <summary>
    /// Gets the number of columns.
    /// </summary>
    public int Cols => Data.Cols;


    /// <summary>
    /// Gets and sets the storage data object.
    /// </summary>
    public Storage Data
    {
      get { return data_; }
      // Replacing the storage also changes Rows, Cols and the indexer, since all of them read
      // Data.
      set { data_ = value; }
    }


    /// <summary>
    /// Gets or sets the specified element of the matrix.
    /// </summary>
    /// <param name="row">Row number.</param>
    /// <param name="col">Column number.</param>
    /// <returns>The matrix element at the specified location.</returns>
    public virtual Type this[ int row, int col ]
    {
      get { return data_[row, col]; }
      set { data_[row, col] = value; }
    }


    /// <summary>
    /// Returns true if the storage data object considers the given
    /// object equal.
    /// </summary>
    /// <param name="obj">The other object.</param>
    /// <returns>true if equal.</returns>
    public override bool Equals( Object obj )
    {
      // Equality is decided entirely by the storage object's Equals, which receives the argument
      // exactly as passed.
      return data_.Equals( obj );
    }

    /// <summary>
    /// Returns the hash code for this object.
    /// </summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// Returns a string representation of the matrix.
    /// </summary>
    /// <returns>A <see cref="String"/> containing the
    /// row and column dimensionality followed by the elements stored in the
    /// <see cref="SparseMatrixData{Storage,Type}"/>. The elements are listed in row
    /// order separated by spaces.</returns>
    public override String ToString()
    {
      return ToString( null );
    }

    /// <summary>
    /// Returns a string representation of the matrix, using
    /// a standard numerical formatting string to format the
    /// individual matrix elements.
    /// </summary>
    /// <param name="formatString">Standard numerical format string.</param>
    /// <returns>A <see cref="String"/> containing the
    /// row and column dimensionality followed by the elements stored in the
    /// <see cref="SparseMatrixData{Storage,Type}"/> object. The elements are listed in row
    /// order separated by spaces.</returns>
    public String ToString( string formatString )
    {
      var sb = new StringBuilder();
      // The header comes first, then every element including implicit zeros, so the output is
      // dense.
      var dummy = sb.Append( string.Format( L._( "Rows: {0}, Cols: {1}" ),
        Rows, Cols ) );
      // Every position is visited through the indexer: a 1000 x 1000 matrix makes a million
      // lookups whatever its sparsity.
      for( int r = 0; r < Rows; r++ )
      {
        for( int c = 0; c < Cols; c++ )
        {
          var dumm = sb.Append( " " );
          // A format string is applied only for Double and DoubleComplex. Any other element type
          // ignores it and uses its default ToString.
          if( formatString != null
            && typeof( Type ) == typeof( Double ) )
          {
            // Going through Object is required because a generic Type value cannot be cast
            // straight to Double.
            sb.Append( ( (Double)(Object)this[ r, c ] ).ToString( formatString ) );
          }
          else if( formatString != null
            && typeof( Type ) == typeof( DoubleComplex ) )
          {
            sb.Append( ( (DoubleComplex)(Object)this[ r, c ] ).ToString( formatString ) );
          }
          else // No formatString
            sb.Append( (Object)this[ r, c ] );
          // The last element of the matrix is followed by ".", and each row end by an extra space.
          // A 2x2 [1 0; 0 3] gives "Rows: 2, Cols: 2 1 0  0 3.".
          if( c == Cols - 1 )
          {
            if( r == Rows - 1 )
              dumm = sb.Append( "." );
            else
              dumm = sb.Append( " " );
          }
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Returns a comma-separated representation (CSV format) of the
    /// matrix.
    /// </summary>
    /// <returns>A <see cref="String"/> containing the
    /// elements stored in the
    /// <see cref="SparseMatrixData{Storage,Type}"/> object. The elements are listed in row
    /// order with commas separating the elments between columns, and newlines
    /// notating row changes.</returns>
    public string ToCommaSeparated()
    {
      return ToCommaSeparated( null );
    }

    /// <summary>
    /// Returns a comma-separated representation (CSV format) of the
    /// matrix, using
    /// a standard numerical formatting string to format the
    /// individual matrix elements.
    /// </summary>
    /// <param name="formatString">Standard numerical format string.</param>
    /// <returns>A <see cref="String"/> containing the
    /// elements stored in the
    /// <see cref="SparseMatrixData{Storage,Type}"/> object. The elements are listed in row
    /// order with commas separating the elments between columns, and newlines
    /// notating row changes.</returns>
    public string ToCommaSeparated( string formatString )
    {
      var sb = new StringBuilder();
      for( int r = 0; r < Rows; r++ )
      {
        for( int c = 0; c < Cols; c++ )
        {
          if( formatString != null
            && typeof( Type ) == typeof( Double ) )
          {
            sb.Append( ( (Double)(Object)this[ r, c ] ).ToString( formatString ) );
          }
          else if( formatString != null
            && typeof( Type ) == typeof( DoubleComplex ) )
          {
            sb.Append( ( (DoubleComplex)(Object)this[ r, c ] ).ToString( formatString ) );
          }
          else // No formatString
            sb.Append( (Object)this[ r, c ] );
          // Every row ends in a newline, including the last, and there is no trailing comma. [1 0;
          // 0 3] gives "1,0\n0,3\n". A matrix with no rows gives an empty string.
          if( c == Cols - 1 )
            sb.Append( '\n' );
          else
            sb.Append( ',' );
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Returns a tab-delimited representation of the
    /// matrix.
    /// </summary>
    /// <returns>A <see cref="String"/> containing the
    /// elements stored in the
    /// <see cref="SparseMatrixData{Storage,Type}"/>. The elements are listed in row
    /// order, with tabs separating the number between columns, and newlines
    /// notating row changes.</returns>
    public String ToTabDelimited()
    {
      return ToTabDelimited( null );
    }

    /// <summary>
    /// Returns a tab-delimited representation of the
    /// matrix, using
    /// a standard numerical formatting string to format the
    /// individual matrix elements.
    /// </summary>
    /// <param name="formatString">Standard numerical format string.</param>
    /// <returns>A <see cref="String"/> containing the
    /// elements stored in the
    /// <see cref="SparseMatrixData{Storage,Type}"/>. The elements are listed in row
    /// order, with tabs separating the number between columns, and newlines
    /// notating row changes.</returns>
    public String ToTabDelimited( string formatString )
    {
      var sb = new StringBuilder();
      for( int r = 0; r < Rows; r++ )
      {
        for( int c = 0; c < Cols; c++ )
        {
          if( formatString != null
            && typeof( Type ) == typeof( Double ) )
          {
            sb.Append( ( (Double)(Object)this[ r, c ] ).ToString( formatString ) );
          }
          else if( formatString != null
            && typeof( Type ) == typeof( DoubleComplex ) )
          {
            sb.Append( ( (DoubleComplex)(Object)this[ r, c ] ).ToString( formatString ) );
          }
          else // No formatString
            sb.Append( (Object)this[ r, c ] );
          // This follows the same layout as the CSV form, with tabs between columns. [1 0; 0 3]
          // gives "1\t0\n0\t3\n".
          if( c == Cols - 1 )
            sb.Append( '\n' );
          else
            sb.Append( '\t' );
        }
      }
      return sb.ToString();
    }

  }
}
