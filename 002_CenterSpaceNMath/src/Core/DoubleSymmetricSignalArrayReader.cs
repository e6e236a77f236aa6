using System;

namespace CenterSpace.NMath.Core
{

	/// <exclude/>
	/// <summary>
	/// This class is part of the <see cref="CenterSpace.NMath.Core">Core Library</see>.  
	/// It is intended for internal use only.
	/// </summary>
	[Serializable]
	internal class DoubleSymmetricSignalArrayReader
		: DoubleSymmetricSignalReader, ICloneable
	{
		#region Public Constructors
		public DoubleSymmetricSignalArrayReader( int length, ref double[,] data, ProcessorType type )
			: base( length )
		{
			data_ = data;
			type_ = type;

			// The processor type decides the packing layout: unmanaged uses the layout with 0 and
			// Nyquist kept real, any other type uses plain interleaved pairs.
			if ( type_ == ProcessorType.UNMANAGED )
			{
				indexer_ = new DoublePackArrayIndexer( length );
			}
			else
			{
				indexer_ = new DoublePackGPUArrayIndexer( length );
			}
			
		}

		/// <summary>
		/// The indexer is recreated from the type and length instead of being shared with the
		/// source.
		/// </summary>
		private
			DoubleSymmetricSignalArrayReader( DoubleSymmetricSignalArrayReader a )
			: base( a.Length )
		{
			if ( a.type_ == ProcessorType.UNMANAGED )
			{
				indexer_ = new DoublePackArrayIndexer( a.Length );
			}
			else
			{
				indexer_ = new DoublePackGPUArrayIndexer( a.Length );
			}
			type_ = a.type_;
			data_ = a.data_;
			// A clone keeps its own copy of the current row, so moving the row in one does not
			// move the other.
			currentrow_ = a.currentrow_;
		}
		#endregion Public Constructors

        #region Public Properties and Indexers
		/// <summary>
		/// Current row
		/// </summary>
		/// <remarks>
		/// By default, this class assumes 1-D data. To use this
		/// class with 2-D data, set the row using this property.
		/// If this class is used with 1-D data and this property
		/// is set, it has no effect.
		/// </remarks>
		public override int CurrentRow
		{
			get
			{
				return currentrow_; 
			}
			set
			{
				currentrow_ = value;
			}
		}
		#endregion Public Properties and Indexers

        #region Public Methods
		public override DoubleComplex this[int index]
		{
			get
			{
				if ( ( index < 0 ) || ( index >= Length ) )
				{
					throw new IndexOutOfRangeException(index);
				}

				// The row decides which line of the 2D array is read; it is not range checked
				// here.
				return indexer_.UnpackComplex( index, this.CurrentRow, data_ );
			}
		}

		#region ICloneable Members

		public Object Clone()
		{
			return new DoubleSymmetricSignalArrayReader( this );
		}

		#endregion ICloneable Members

		#endregion Public Methods

		#region Fields
		private Double[,] data_;
		private PackArrayIndexer<Double, DoubleComplex> indexer_;
		private ProcessorType type_;
		private int currentrow_;
		#endregion Fields
	}
}
