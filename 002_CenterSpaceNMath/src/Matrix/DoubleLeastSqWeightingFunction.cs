using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Abstract base class for weighting functions used to compute 
  /// weighted least squares fits.
  /// </summary>
  [Serializable] public abstract class DoubleLeastSqWeightingFunction 
    : IDoubleLeastSqWeightingFunction, ICloneable
  {
    #region Embedded Types

    private const string AdjFactorKey = "AdjFactor";
    private const string RowsKey = "Rows";
    private const string ColsKey = "Cols";
    private const string TuningConstantKey = "TuningConstant";
    #endregion // Embedded types

    /// <summary>
    /// Construct a DoubleLeastSqWeightingFunction with the default tuning constant. 
    /// Note that a manually set adjFactor_ may be overwritten 
    /// by a call to initialize.
    /// </summary>
    public DoubleLeastSqWeightingFunction(){}

    /// <summary>
    /// Construct a DoubleLeastSqWeightingFunction with the given tuning constant 
    /// using an ordinary least squares fit to estimate parameters.
    /// </summary>
    /// <param name="tuningConstant">The tuning constant.</param>
    public DoubleLeastSqWeightingFunction( double tuningConstant )
      
    {
      tuningConstant_ = tuningConstant;
    }

    /// <summary>
    /// Estimate parameters using an ordinary least square fit, 
    /// and compute the adjustment factors for the residuals, given the 
    /// design matrix.  
    /// </summary>
    /// <param name="A">The design matrix <m>A</m>.</param>
    public DoubleLeastSqWeightingFunction( DoubleMatrix A )
    {
      // A virtual call from a constructor runs a derived override before the derived constructor
      // body has run.
      Initialize(A);
    }

    // copy constructor
    /// <param name="other">The other object.</param>
    protected DoubleLeastSqWeightingFunction( DoubleLeastSqWeightingFunction other )
    {
      rows_ = other.rows_;
      cols_ = other.cols_;
      tuningConstant_ = other.tuningConstant_;

      // adjFactor_ stays null until Initialize runs; AdjustedResiduals relies on that to skip
      // adjustment.
      if( other.adjFactor_ != null )
        adjFactor_ = (DoubleVector)other.adjFactor_.Clone();
    }

    #region Properties

    /// <include file='codedoc/comments.xml' path='comments/tuningConstant/*' />
    public double TuningConstant
    {
      get { return tuningConstant_; }
      set { tuningConstant_ = value; }
    }

    #endregion // Properties

    /// <summary>
    /// Compute an initial parameter fit and the adjustment factors 
    /// for the residuals
    /// given the design matrix.  
    /// </summary>
    /// <param name="A">The design matrix <m>A</m>.</param>
    public virtual void Initialize( DoubleMatrix A )
    {
      rows_ = A.Rows;
      cols_ = A.Cols;

      // Use an ordinary least-squares fit to calculate the element-wise 
      // variances and get the adjustment factors for the residuals.
      DoubleQRDecomp qr = new DoubleQRDecompServer { Pivoting = false }.GetDecomp( A );
      DoubleMatrix Q = qr.Q;
      // Each row sum of Q.*Q gives a leverage value h_i, the diagonal of the hat matrix Q*Q^T.
      DoubleVector element_wise_variance = NMathFunctions.Sum( (Q*Q).Transpose() );
     
      adjFactor_ = new DoubleVector( element_wise_variance.Length );
      for( int i=0; i<element_wise_variance.Length; i++ )
      {
        // The leverage is capped at VARIANCE_LIMIT so the term 1-h stays positive. Otherwise a
        // point with leverage 1 would divide by zero, with 1/sqrt(0.0001) = 100 as the largest
        // factor. For h=0.75 the factor is 1/sqrt(0.25) = 2.
        adjFactor_[i] = 1.0/Math.Sqrt( 1.0-
          Math.Min( VARIANCE_LIMIT, element_wise_variance[i] ) );
      }
    }
    /// <summary>
    /// Returns the adjusted residuals for the given vector of residuals 
    /// and the adjustment factors computed in Initialize, scaled according 
    /// to a scaling factor calculated from the adjusted residuals.
    /// </summary>
    public DoubleVector AdjustedResiduals( DoubleVector residuals )
    {
      if( adjFactor_ == null ) return residuals;

      // This is element-wise multiplication, so residuals must have the same length as the design
      // matrix has rows.
      DoubleVector adjusted_residuals = residuals * adjFactor_;

      double s = MedianAbsDeviation( adjusted_residuals );
      
      // A zero spread would make the scale factor zero; the raw residuals are returned instead of
      // dividing by it.
      if(s==0.0) return residuals;

      double scale_factor = s*tuningConstant_;
      for( int i=0; i<adjusted_residuals.Length; i++ )
      {
        adjusted_residuals[i] /= scale_factor;
      }
      return adjusted_residuals;
    }
    /// <summary>
    /// Computes and returns the median absolute deviation for the given 
    /// residuals.
    /// </summary>
    public double MedianAbsDeviation( DoubleVector residuals )
    {
      double median = NMathFunctions.Median( residuals );

      // form the absolute deviations
      DoubleVector absDeviations = new DoubleVector( residuals.Length );
      for( int i=0; i<residuals.Length; i++ )
      {
        absDeviations[i] = Math.Abs( residuals[i]-median );
      }

      // sort deviations
      Array.Sort( absDeviations.DataBlock.Data );
      // After sorting, the smallest cols_-1 deviations are skipped. A fit with p parameters can
      // drive about p-1 residuals to zero, which would pull the median toward zero. With no design
      // matrix known, all deviations are used.
      Range range = ( cols_>0 ) ?
        new Range( cols_-1, Position.End  ) :
        Range.All;
      
      // return median absolute deviation
      double s = NMathFunctions.Median( absDeviations[range]/0.6745 );
      if(s!=0.0) return s;

      // if median is zero, calculate mean
      return 0.5 * NMathFunctions.Mean( absDeviations );
    }

    #region ICloneable

    /// <include file='codedoc/cloneable.xml' path='cloneable/object/*' />
    public abstract object Clone();

    #endregion

    public abstract void GetWeights( DoubleVector residuals, 
      ref DoubleVector weights );
    
    #region Protected members

    /// <summary>
    /// The adjustment factors for the residuals.
    /// </summary>
    protected DoubleVector adjFactor_;
    
    /// <summary>
    /// The number of rows in the design matrix.
    /// </summary>
    protected int rows_;

    /// <summary>
    /// The number of columns in the design matrix.
    /// </summary>
    protected int cols_;

    /// <summary>
    /// The tuning constant used for fit parameter estimation.
    /// </summary>
    protected double tuningConstant_ = 1.0 ;

    /// <summary>
    /// This value keeps 1-h at or above 0.0001 in Initialize.
    /// </summary>
    private const double VARIANCE_LIMIT = 0.9999;
    #endregion  // Protected members
  }

}
