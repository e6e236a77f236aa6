using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using CenterSpace.NMath.Core;
using System.Diagnostics.CodeAnalysis;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Base class for peak finders that locate and hold the peaks of a data vector.
  /// </summary>	
  [Serializable]
  public abstract class PeakFinderBase
  {
    /// <summary>
    /// Constructs a peak finder for the given data.
    /// </summary>
    protected PeakFinderBase( DoubleVector inputdata )
    {
      data_ = inputdata;
    }

    /// <summary>
    /// Order in which peaks are sorted by value.
    /// </summary>
    public enum PeakSortOrder
    {
      /// <summary>Smallest value first.</summary>
      Ascending,
      /// <summary>Largest value first.</summary>
      Descending
    }    

    #region Members

    /// <summary>
    /// Abscissae of the located peaks.
    /// </summary>
    protected List<Double> peakabscissae_ = new List<double>();
    /// <summary>
    /// Values of the located peaks.
    /// </summary>
    protected List<Double> peakvalues_ = new List<double>();

    /// <summary>
    /// Gets or sets the data to search. Setting the data clears the located peaks.
    /// </summary>
    public DoubleVector InputData
    {
      get { return data_; }
      set
      {
        data_ = value;
        // New lists replace the old ones, so peaks from the old data are dropped. Lists handed out
        // earlier keep their contents.
        peakabscissae_ = new List<double>();
        peakvalues_ = new List<double>();
      }
    }

    /// <summary>
    /// Gets the number of located peaks.
    /// </summary>
    public int NumberPeaks
    {
      get { return peakabscissae_.Count; }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Gets the peak at the given index.
    /// </summary>
    public Extrema this[ int i ]
    {
      // Abscissae and values are kept as parallel lists. Every removal or reorder must touch both
      // at the same index, or pairs fall out of step.
      get { return new Extrema( peakabscissae_[ i ], peakvalues_[ i ] ); }
    }

    #region Administration

    /// <summary>
    /// Returns all located peaks.
    /// </summary>
    public List< Extrema > GetAllPeaks()
    {
      List<Extrema> allpeaks = new List<Extrema>();

      int ii = 0;
      while ( ii < NumberPeaks )
      {
        allpeaks.Add( this[ ii ] );
        ii++;
      }

      return allpeaks;
    }

    /// <summary>
    /// Sorts the located peaks by value in the given order and returns them.
    /// </summary>
    public List<Extrema> ApplySortOrder( PeakSortOrder order )
    {
      List<Extrema> ExtremaPairs = GetAllPeaks();
      if ( order == PeakSortOrder.Ascending )
      {
        // List.Sort is not stable, so peaks with equal values may come back in any relative order.
        ExtremaPairs.Sort( ( x, y ) => x.Y.CompareTo( y.Y ) );

        // Both lists are rebuilt from the sorted pairs, so the stored order of the peaks changes
        // as well as the returned list.
        peakabscissae_.Clear();
        peakabscissae_.AddRange( ExtremaPairs.Select( tuple => tuple.X ) );
        peakvalues_.Clear();
        peakvalues_.AddRange( ExtremaPairs.Select( tuple => tuple.Y ) );
      }

      else
      {
        ExtremaPairs.Sort( ( x, y ) => y.Y.CompareTo( x.Y ) );

        peakabscissae_.Clear();
        peakabscissae_.AddRange( ExtremaPairs.Select( tuple => tuple.X ) );
        peakvalues_.Clear();
        peakvalues_.AddRange( ExtremaPairs.Select( tuple => tuple.Y ) );
      }

      return ExtremaPairs;
    }

    /// <summary>
    /// Returns the peaks that satisfy the given filter, in reverse order.
    /// </summary>
    public List<Extrema> SelectPeaks( Func<Extrema, Boolean> FilterDelegate )
    {
      List<Extrema> SelectedPeaks = new List<Extrema>();

      // The walk runs from the last peak to the first, so the result comes back in reverse of the
      // stored order.
      int ii = NumberPeaks - 1;

      while ( ii >= 0 )
      {
        if ( FilterDelegate(this[ii] ) )
          SelectedPeaks.Add( this[ii] );

        ii--;
      }

      return SelectedPeaks;
    }

    /// <summary>
    /// Keeps the inner peaks that satisfy the given filter applied to each peak and its neighbours,
    /// optionally dropping the first and last peaks.
    /// </summary>
    public void RetainPeaks( Func<Extrema, Extrema, Extrema, Boolean> FilterDelegate, bool DropEdgePeaks )
    {
      List<int> UnwantedPeaks = new List<int>();

      if( DropEdgePeaks )
      {
          // With no peaks these indices are 0 and -1. With one peak both refer to index 0, and
          // Contains handles the duplicate.
          UnwantedPeaks.Add( 0 );
          UnwantedPeaks.Add( NumberPeaks - 1 );
      }

      // Only peaks that have a neighbour on both sides are tested. The first and last are kept
      // unless DropEdgePeaks is set.
      int ii = NumberPeaks -2;

      while ( ii >= 1 )
      {
        // Each test sees the original neighbours, because nothing is removed until every peak has
        // been judged.
        if ( !( FilterDelegate( this[  ii - 1 ], this[ ii ], this[ ii + 1 ] ) ) )
          UnwantedPeaks.Add( ii );

        ii--;
      }

      // Removal runs from the highest index down, so earlier indices in UnwantedPeaks stay valid
      // as the lists shrink.
      ii = NumberPeaks - 1;

      while ( ii >= 0 )
      {
        if ( UnwantedPeaks.Contains( ii ) )
        {
          peakvalues_.RemoveAt( ii );
          peakabscissae_.RemoveAt( ii );
        }
        ii--;
      }
    }

    /// <summary>
    /// Keeps only the peaks that satisfy the given filter.
    /// </summary>
    public void RetainPeaks( Func<Extrema, Boolean> FilterDelegate )
    {
      // Walking backwards lets RemoveAt run inside the loop without skipping the element that
      // shifts into the removed slot.
      int ii = NumberPeaks - 1;

      while ( ii >= 0 )
      {
        if ( !( FilterDelegate( this[ ii ] ) ) )
        {
          peakvalues_.RemoveAt( ii );
          peakabscissae_.RemoveAt( ii );
        }
        ii--;
      }
    }

    /// <summary>
    /// Locates the indices of the peaks in the input data.
    /// </summary>
    public abstract List< Int32 > LocatePeakIndices();
    /// <summary>
    /// Locates the peaks in the input data.
    /// </summary>
    public abstract void LocatePeaks();
    #endregion

    #endregion

    #region members
    private DoubleVector data_;
    #endregion
  }

  /// <summary>
  /// A peak given by its abscissa and value.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible( false )]       
  [Serializable]
  public struct Extrema
  {
    /// <summary>
    /// Constructs a peak from its abscissa and value.
    /// </summary>
    public Extrema( double xin, double yin )
    {
      x_ = xin;
      y_ = yin;
    }

    #region members
    private double x_;
    private double y_;

    /// <summary>
    /// Gets the abscissa.
    /// </summary>
    public double X
    {
      get { return x_; }
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public double Y
    {
      get { return y_; }
    }

    #endregion
  }

}
