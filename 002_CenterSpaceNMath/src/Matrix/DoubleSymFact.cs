/*
 * Factors a symmetric matrix in packed storage with a pivoted symmetric kernel routine, then
 * reuses the stored factors and pivot array to solve linear systems, invert, compute the
 * determinant and estimate the condition number. Factor clones A and keeps the kernel's info code.
 * It records the one-norm when an estimate is requested and stores -1 as a marker otherwise. A
 * positive code marks the matrix singular and discards the factors, and every later operation
 * checks IsGood first, so Factor must have run before any of them.
 */
using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  [Serializable()]
  public class DoubleSymFact : ICloneable
  {
    #region Constructors

    
    internal DoubleSymFact()
    {
    }

    
    public DoubleSymFact( DoubleSymmetricMatrix A )
    {
      Factor( A ); 
    }

    
    public DoubleSymFact( DoubleSymmetricMatrix A, bool estimateConditionNumber )
    {
      Factor( A, estimateConditionNumber );
    }

    #endregion Constructors

    
    public int Rows
    {
      // The pivot array has one entry per row, so its length gives the order of the factored
      // matrix.
      get { return ipiv_.Length; }
    }

    
    public int Cols
    {
      get { return ipiv_.Length; }
    }

    
    public bool IsSingular
    {
      get
      {
        // A positive info_ from SymFact is read as singular, and in that case Factor has also set
        // factorization_ to null.
        if ( info_ > 0 )
        {
          return true;
        }
        return false;
      }
    }

    
    public bool IsGood
    {
      get { return !IsSingular; }
    }

    #region Methods

    
    public void Factor( DoubleSymmetricMatrix A )
    {
      Factor( A, false );
    }

    
    public DoubleMatrix Solve( DoubleMatrix B )
    {
      // The IsGood check must come first, because factorization_ is null for a singular matrix.
      if ( !IsGood )
      {
        throw new SingularMatrixException( "Can't solve using the \n" +
          "factorization because the matrix\n " +
          "was singular." );
      }
      if ( factorization_.Rows != B.Rows )
      {
        throw new MismatchedSizeException( "A and B must have the same " +
          "number of rows.", factorization_.Rows, B.Rows );
      }

      // The kernel writes the solution into the array it receives, so B is cloned to keep the
      // caller's right-hand side unchanged. X.Rows is passed as the leading dimension.
      DoubleMatrix X = (DoubleMatrix)B.Clone();
      int info =
        NMathKernel.MatrixKernel.SolveSymFromFact(
          factorization_.Order,
          B.Cols,
          factorization_.DataVector.DataBlock,
          ipiv_,
          X.DataBlock,
          X.Rows );
      if ( info < 0 )
      {
        throw new NMathException( String.Format(
          "{0}-th parameter had an invalid vaue!", -info_ ) );
      }
      return X;
    }

    
    public DoubleVector Solve( DoubleVector b )
    {
      // Wraps b as a one-column matrix so the matrix Solve does the checks and the kernel call.
      DoubleMatrix bColMatrix = new DoubleMatrix( b );
      DoubleMatrix x = Solve( bColMatrix );
      return x.Col( 0 );
    }

    
    public DoubleSymmetricMatrix Inverse()
    {
      if ( !IsGood )
      {
        throw new SingularMatrixException( "Cannot compute inverse because " +
          "the factored matrix was singular." );
      }

      // Inverting works on a clone so the stored factors stay available for Solve and Determinant.
      DoubleSymmetricMatrix result =
        (DoubleSymmetricMatrix)factorization_.Clone();
      int info = NMathKernel.MatrixKernel.InverseFromSymFact(
        result.Order,
        result.DataVector.DataBlock,
        ipiv_ );
      // Checked already if matrix is singular
      if ( info > 0 )
      {
        throw new SingularMatrixException();
      }
      if ( info < 0 )
      {
        throw new NMathException( String.Format(
          "{0}-th parameter had an illegal value!", -info_ ) );
      }
      return result;
    }

    
    /// <summary>
    /// Multiplies the 1×1 pivots and the determinants of the 2×2 pivot blocks, using ad - b² for
    /// each block. For example, a block [[2,1],[1,3]] contributes 6 - 1 = 5. A singular matrix
    /// returns 0.
    /// </summary>
    public double Determinant()
    {
      if ( !IsGood )
      {
        return 0.0;
      }

      double det = 1.0;
      for ( int i = 0; i < factorization_.Order; ++i )
      {
        if ( ipiv_[i] > 0 )
        {
          det *= factorization_[i, i];
        }
        else
        {
          // For 2x2 pivot: rows i and i+1 form the block, so the loop steps past row i+1. Two
          // adjacent blocks may carry the same negative pivot value.
          det *= factorization_[i, i] * factorization_[i + 1, i + 1] -
                 factorization_[i, i + 1] * factorization_[i, i + 1];
          ++i;
        }
      }
      return det;
    }

    
    public double ConditionNumber()
    {
      if ( !IsGood )
      {
        return 0.0;
      }
      else
      {
        // A negative oneNorm_ is the -1 marker set when Factor ran without
        // estimateConditionNumber, so the estimate needs a refactorization with that flag.
        if ( oneNorm_ < 0.0 )
        {
          throw new NotImplementedException(
            "Condition estimation not yet implemeted for indefinite matrices." );
        }
        double condNumber;
        condNumber = NMathKernel.MatrixKernel.CondNumberFromSymFact(
          factorization_.Order,
          factorization_.DataVector.DataBlock,
          ipiv_,
          oneNorm_ );
        // The kernel reports an argument error as a negative value rather than a separate code,
        // which is why a negative estimate is treated as an error.
        if ( condNumber < 0.0 )
        {
          throw new NMathException( String.Format(
                "{0}-th argument had an illegal value.", -condNumber ) );
        }
        return condNumber;
      }
    }

    
    public object Clone()
    {
      DoubleSymFact DoubleSymFact = new DoubleSymFact();

      // The null check is needed because a singular factorization leaves factorization_ null.
      DoubleSymFact.factorization_ = factorization_ == null ? null : (DoubleSymmetricMatrix)factorization_.Clone();
      DoubleSymFact.oneNorm_ = oneNorm_;
      DoubleSymFact.info_ = info_;
      DoubleSymFact.ipiv_ = new int[ipiv_.Length];
      Array.Copy( ipiv_, DoubleSymFact.ipiv_, ipiv_.Length );

      return DoubleSymFact;
    }

    public void Factor( DoubleSymmetricMatrix A, bool estimateConditionNumber )
    {
      // The one-norm has to be taken from the original A before factoring, since the condition
      // estimate combines it with the factored form.
      if ( estimateConditionNumber )
      {
        oneNorm_ = MatrixFunctions.OneNorm( A );
      }
      else
      {
        oneNorm_ = -1.0;
      }

      // Factoring works on a clone because the kernel writes the factors over the packed data it
      // receives.
      factorization_ = (DoubleSymmetricMatrix)A.Clone();
      ipiv_ = new int[factorization_.Order];

      info_ = NMathKernel.MatrixKernel.SymFact(
          factorization_.Order,
          factorization_.DataVector.DataBlock,
          ipiv_ );
      if ( info_ < 0 )
      {
        throw new NMathException(
          String.Format( "{0}-th argument had an illegal value.", -info_ ) );
      }
      if ( info_ > 0 )
      {
        // Discarding the factors after a singular result forces every later operation through the
        // IsGood check.
        factorization_ = null;
      }
    }

    #endregion Methods

    #region Data Members

    private DoubleSymmetricMatrix factorization_;
    private double oneNorm_;
    private int[] ipiv_;
    private int info_;

    #endregion Data Members

    #region Old Serialization

    // === Constants defining object serialization tags
    private const string infoTag_ = "Info";
    private const string oneNormTag_ = "OneNorm";
    private const string factorizationTag_ = "Factorization";
    private const string pivotsTag_ = "Pivots";

    #endregion Old Serialization
  }
}
