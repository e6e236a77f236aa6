using System;

namespace CenterSpace.NMath.Core
{
	/// <exclude/>
	/// <summary>
	/// This class is part of the <see cref="CenterSpace.NMath.Core">Core Library</see>.  
	/// It is intended for internal use only.
	/// </summary>
	/// <remarks>
	/// <para> Class for reading doubles that were packed in columns into a
	/// rectangular array, as output by DoubleSymmetric2DFFT.ForwardArray(). These
	/// packed doubles represent a complex 2D spectrum.  This class handles two dims, 
	/// rows and cols. Rows includes 0, but not Nyquist.
	/// </para>
	/// </remarks>
	[Serializable]
	internal class DoubleSymmetric2DSignalArrayReader
		: DoubleSymmetric2DSignalReader, ICloneable
	{
		#region Public Constructors

		/// <summary>
		/// The array is held by reference, not copied, so later writes to it by the caller show
		/// through this reader.
		/// </summary>
		public
			DoubleSymmetric2DSignalArrayReader(
			int numRows,
			int numCols,
			ref double[,] data
			)
			: base(numRows, numCols)
		{
			data_ = data;
			// The indexer caches whether each dimension is even, so it must be built from the same
			// row and column counts passed to the base.
			indexer_ = new DoublePack2DArrayIndexer(numRows, numCols);
		}

		private
			DoubleSymmetric2DSignalArrayReader( DoubleSymmetric2DSignalArrayReader a )
			: base( a.Rows, a.Columns )
		{
			// A clone shares the same packed array; only the indexer is rebuilt.
			data_ = a.data_;
			indexer_ = new DoublePack2DArrayIndexer( a.indexer_ );
		}



		#endregion Public Constructors

        #region Public Properties and Indexers



		#endregion Public Properties and Indexers

        #region Public Methods
		public override DoubleComplex this[int row, int col]
		{
			get
			{
				// Bounds are checked against the logical spectrum size, not the packed array size,
				// so a valid index can still fail inside the indexer if the array is smaller than
				// the packing needs.
				if ((( row < 0 ) || ( col < 0 )) || (( row >= this.Rows ) || ( col >= this.Columns )))
				{
					throw new IndexOutOfRangeException(row,col); 
				}

				return indexer_.GetElement( row, col, data_ );
			}
		}

		#region ICloneable Members

		public Object Clone()
		{
			return new DoubleSymmetric2DSignalArrayReader( this );
		}

		#endregion ICloneable Members

		#endregion Public Methods

        #region Protected Methods

		#endregion Protected Methods

        #region Fields
		private DoublePack2DArrayIndexer indexer_;
		private Double[,] data_;

		#endregion Fields
	}

	/// <exclude/>
	/// <summary>
	/// This class is part of the <see cref="CenterSpace.NMath.Core">Core Library</see>.  
	/// It is intended for internal use only.
	/// </summary>
	/// <remarks>
	/// <para>Provides direct addressing for reading FFT output as stored in vectors
	/// and arrays by the following functions: DoubleFFT.ForwardPackedArray(),
	/// DoublePackedArray1DFFT.ForwardPackedArray() ,
	/// DoublePackedVector1DFFT.ForwardPackedArray(),
	/// DoublePackedArray1DFFT.ForwardArrayToArray() and DoublePackedVector1DFFT.ForwardArrayToArray().
	/// These functions produce output as packed complex rows.
	/// </para>
	/// <para> For a 2D FFT, all rows except the first and last are packed as complex
	/// pairs.  The first and last rows are packed as reals, where the even output
	/// indices are the real parts of the 0 and Nyquist frequency terms of the
	/// imaginary axis, and the odd output indices are the real parts of the 0 and
	/// Nyquist frequency terms of the real axis.
	/// </para>
	/// </remarks>
	[Serializable]
	internal struct DoublePack2DArrayIndexer 
	{
		#region Public Constructors
		/// <summary>
		/// Evenness decides whether a separate Nyquist line exists: for 8 columns, column 4 is
		/// Nyquist; for 7 columns there is none.
		/// </summary>
		public
			DoublePack2DArrayIndexer( int numRows, int numCols )
		{
			rows_ = numRows;
			cols_ = numCols;

			if ( cols_ % 2 == 0 )
			{
				colsEven_ = true;
			}
			else
			{
				colsEven_ = false;
			}

			if ( rows_ % 2 == 0 )
			{
				rowsEven_ = true;
			}
			else
			{
				rowsEven_ = false;
			}

		}

		/// <summary>
		/// Parity is recomputed from the copied counts rather than copied, which gives the same
		/// result.
		/// </summary>
		public
			DoublePack2DArrayIndexer( DoublePack2DArrayIndexer a )
		{
			rows_ = a.rows_;
			cols_ = a.cols_;

			if ( cols_ % 2 == 0 )
			{
				colsEven_ = true;
			}
			else
			{
				colsEven_ = false;
			}

			if ( rows_ % 2 == 0 )
			{
				rowsEven_ = true;
			}
			else
			{
				rowsEven_ = false;
			}

		}

		#endregion  Public Constructors

        #region Public methods

	
		/// Returns a value from the symmetric 2D FFT transform given the packed row
		/// and column values.
		public DoubleComplex GetElement( 
			int packRow, int packCol, Double[,] v )
		{
			// Columns 0 and Nyq are not packed, returns DoubleComplex of form
			// a + 0i

			if ( packCol == 0 || ((colsEven_) && (packCol == cols_/2)))
			{
				// Column 0 and the Nyquist column live in packed columns 0 and 2*packCol-1; for 8
				// columns the Nyquist column 4 is read from packed column 7.
				int i = 0; //col

				if ( packCol > 0 )
				{
					i = 2*packCol - 1;
				}

				if ( packRow == 0 )
				{
					return new DoubleComplex( v[0 , i], 0.0 );
				}

				if ( rowsEven_ )
				{
					int tmp = rows_/2;
					if ( packRow < tmp )
					{
						// Rows below the middle are stored as real and imaginary pairs down the
						// column; row 2 of 8 reads packed rows 3 and 4.
						return new DoubleComplex( v[packRow*2 - 1, i], v[packRow*2, i] );
					}
					else if ( packRow == tmp )
					{
						// The Nyquist row of an even row count is purely real and sits in the last
						// packed row, rows_-1.
						return new DoubleComplex( v[packRow*2 - 1, i], 0.0 );
						// index is rows_ - 1
					}
					else
					{
						// Rows past the middle are the conjugates of their mirror rows_-packRow;
						// row 6 of 8 reads rows 3 and 4 with the imaginary part negated.
						return new DoubleComplex( v[2*(rows_ - packRow) - 1, i], -1*v[2*(rows_ - packRow), i]);
					}
				}
				else
				{
					// With an odd row count there is no Nyquist row; for 7 rows, rows 1 to 3 are
					// stored directly and 4 to 6 are mirrored.
					int tmp = (rows_ - 1)/2;
					if ( packRow == 0 )
					{
						return new DoubleComplex( v[0 , i], 0.0 );
					}
					else if ( packRow <= tmp )
					{
						return new DoubleComplex( v[packRow*2 - 1, i], v[packRow*2, i] );
					}
					else
					{
						return new DoubleComplex( v[2*(rows_ - packRow) - 1, i], -1*v[2*(rows_ - packRow), i]);
					}
				}
			}
			else
			{
				if ( colsEven_ )
				{
					int tmp = cols_/2;
					if ( packCol <= tmp )
					{
						// Inner columns are packed as pairs along the row; column 2 reads packed
						// columns 3 and 4 of the same row.
						return new DoubleComplex( v[packRow, packCol*2 - 1], v[packRow, packCol*2] );
					}
					else
					{
						if ( packRow == 0 )
						{
							// Row 0 is its own mirror, so only the column is reflected.
							return new DoubleComplex( v[ 0, 2*(cols_ - packCol) - 1], -1*v[0, 2*(cols_ - packCol)]);
						}
						// Past the middle column the value is the conjugate of the element
						// reflected in both row and column, (rows_-packRow, cols_-packCol).
						return new DoubleComplex( v[ rows_ - packRow, 2*(cols_ - packCol) - 1],
							-1*v[ rows_ - packRow, 2*(cols_ - packCol)]);

					}
				}
				else
				{
					int tmp = ( cols_ - 1 )/2;

					if ( packCol <= tmp )
					{
						return new DoubleComplex( v[packRow, packCol*2 - 1], v[packRow, packCol*2] );
					}
					else
					{
						if ( packRow == 0 )
						{
							return new DoubleComplex( v[ 0, 2*(cols_ - packCol) - 1], -1*v[0, 2*(cols_ - packCol)]);
						}
						return new DoubleComplex( v[ rows_ - packRow, 2*(cols_ - packCol) - 1],
							-1*v[ rows_ - packRow, 2*(cols_ - packCol)]);

					}
				}
			} // end 2nd Else
		} // end of function

		/// <summary>
		/// Returns a value from the symmetric 2D FFT transform given the packed row
		/// and column values.
		/// </summary>
		public DoubleComplex GetElement( 
			int packRow, int col, DoubleMatrix v )
		{
			// Rows 0 and Nyq are not packed, returns DoubleComplex of form

			// a + 0i
			if ( packRow == 0 || ((rowsEven_) && (packRow == rows_/2)))
			{
				// This overload swaps the roles: row 0 and the Nyquist row are the unpacked lines,
				// read across the columns of packed row i.
				int i = 0; // col

				if ( packRow > 0 )
				{
					i = 2*packRow - 1;
				}

				if ( col == 0 )
				{
					return new DoubleComplex( v[i , 0], 0.0 );
				}

				if ( colsEven_ )
				{
					int tmp = cols_/2;
					if ( col < tmp )
					{
						return new DoubleComplex( v[ i, col*2 - 1], v[ i, col*2] );
					}
					else if ( col == tmp )
					{
						return new DoubleComplex( v[ i, col*2 - 1], 0.0 );
						// index is cols_ - 1
					}
					else
					{
						return new DoubleComplex( v[i,  2*(cols_ - col) - 1], -1*v[i, 2*(cols_ - col)]);
					}
				}
				else
				{
					int tmp = (cols_ - 1)/2;
					if ( col == 0)
					{
						return new DoubleComplex( v[i , 0], 0.0 );
					}
					else if ( col <= tmp )
					{
						return new DoubleComplex( v[ i, col*2 - 1], v[ i, col*2] );
					}
					else
					{
						return new DoubleComplex( v[ i, 2*(cols_ - col) - 1], -1*v[i,  2*(cols_ - col)]);
					}
				}
			}
			else
			{
				if ( rowsEven_ )
				{
					int tmp = rows_/2;
					if ( packRow <= tmp )
					{
						return new DoubleComplex( v[packRow*2 - 1, col], v[packRow*2, col] );
					}
					else
					{
						if ( col == 0 )
						{
							return new DoubleComplex( v[ 2*(rows_ - packRow) - 1, 0],
								-1*v[2*(rows_ - packRow), 0]);
						}
						// Here the column is mirrored as cols_-col directly, without the doubling
						// used for rows.
						return new DoubleComplex( v[ 2*(rows_ - packRow) - 1, cols_ - col ],
							-1*v[ 2*(rows_ - packRow), cols_ - col]);

					}
				}
				else
				{
					int tmp = ( rows_ - 1 )/2;

					if ( packRow <= tmp )
					{
						return new DoubleComplex( v[packRow*2 - 1, col], v[packRow*2, col] );
					}
					else
					{
						if ( col == 0 )
						{
							return new DoubleComplex( v[ 2*(rows_ - packRow) - 1, 0],
								-1*v[2*(rows_ - packRow), 0]);
						}
						return new DoubleComplex( v[ 2*(rows_ - packRow) - 1, cols_ - col],
							-1*v[ 2*(rows_ - packRow), cols_ - col]);

					}
				}
			} // end 2nd Else
		} // end of function

		#endregion Public methods

        #region Private Methods

		#endregion Private Methods

        #region Fields

		private int rows_;
		private int cols_;
		private bool rowsEven_;
		private bool colsEven_;
		#endregion Fields

	}
}
