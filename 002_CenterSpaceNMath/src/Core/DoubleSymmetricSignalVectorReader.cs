/*
 * Reads complex values from a packed symmetric spectrum held in a one-dimensional double array. A
 * constructor stores the array and picks a packed vector indexer by processor type, and the
 * indexer turns each bounds-checked index into a DoubleComplex.
 */
using System;

namespace CenterSpace.NMath.Core
{

	/// <exclude/>
	/// <summary>
	/// This class is part of the <see cref="CenterSpace.NMath.Core">Core Library</see>.  
	/// It is intended for internal use only.
	/// </summary>
	[Serializable]
	internal class DoubleSymmetricSignalVectorReader
		: DoubleSymmetricSignalReader, ICloneable
	{
		#region Public Constructors
		public DoubleSymmetricSignalVectorReader( int length, ref Double[] data, ProcessorType type  )
			: base( length )
		{
			data_ = data;
			type_ = type;

			// Only UNMANAGED selects DoublePackVectorIndexer; every other processor type gets the
			// GPU indexer.
			if ( type_ == ProcessorType.UNMANAGED )
			{
				indexer_ = new DoublePackVectorIndexer( length );
			}
			else
			{
				indexer_ = new DoublePackGPUVectorIndexer( length );
			}
		}

		public
			DoubleSymmetricSignalVectorReader( int length, ref DoubleVector data, ProcessorType type  )
			: base( length )
		{
			// Only the vector's backing array is kept, not the vector object.
			data_ = data.DataBlock.Data;
			type_ = type;
			
			if ( type_ == ProcessorType.UNMANAGED )
			{
				indexer_ = new DoublePackVectorIndexer( length );
			}
			else
			{
				indexer_ = new DoublePackGPUVectorIndexer( length );
			}
		}

		private
			DoubleSymmetricSignalVectorReader( DoubleSymmetricSignalVectorReader a )
			: base( a.Length )
		{
			if ( a.type_ == ProcessorType.UNMANAGED )
			{
				indexer_ = new DoublePackVectorIndexer( a.Length );
			}
			else
			{
				indexer_ = new DoublePackGPUVectorIndexer( a.Length );
			}
			type_ = a.type_;

			// The clone shares the same data array, so writes to it show through both readers;
			// only the indexer is rebuilt from the length.
			data_ = a.data_;
		}
		#endregion Public Constructors

        #region Public Properties and Indexers

		#endregion Public Properties and Indexers

        #region Public Methods
		public override DoubleComplex this[int index]
		{
			get
			{
				// The bound is the full length N, not HalfLength, so indices 0 through N-1 are
				// readable.
				if ( ( index < 0 ) || ( index >= Length ) )
				{
					throw new IndexOutOfRangeException(index);
				}

				return indexer_.UnpackComplex( index, data_ );
			}
		}

		#region ICloneable Members

		public Object Clone()
		{
			return new DoubleSymmetricSignalVectorReader( this );
		}

		#endregion ICloneable Members

		#endregion Public Methods

        #region Fields
        Double[] data_;
		PackVectorIndexer<Double, DoubleComplex> indexer_;
        ProcessorType type_;

		#endregion Fields
	}
}
