/*
 * Holds the options for a complex eigenvalue decomposition and applies them to a new
 * DoubleComplexEigDecomp before factoring. Factor turns each eigenvector flag into 'V' or 'N' and
 * the BalanceOption into one character, sets these on the decomposition, and only then calls its
 * Factor. The server keeps no state beyond its three options, so one instance can factor many
 * matrices, each call returning a fresh decomposition. Clone copies the three options.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  [Serializable]public class DoubleComplexEigDecompServer : ICloneable
  {
    private const string Serialization_BalanceData = "balance";
    private const string Serialization_ComputeRightVectorsData =
      "computeRightVectors";
    private const string Serialization_ComputeLeftVectorsData =
      "computeLeftVectors";

    /// <summary>
    /// These defaults are what the parameterless constructor leaves in place: both balancing steps
    /// and both sets of eigenvectors.
    /// </summary>
    private BalanceOption balance_ = BalanceOption.Both;
    private bool computeRightVectors_ = true;
    private bool computeLeftVectors_ = true;

    #region Construction

    public DoubleComplexEigDecompServer()
    {
    }

    /// <summary>
    /// The left flag comes before the right flag, unlike the order the fields are declared in.
    /// </summary>
    public DoubleComplexEigDecompServer( bool computeLeftVectors,
      bool computeRightVectors, BalanceOption balance )
    {
      computeLeftVectors_ = computeLeftVectors;
      computeRightVectors_ = computeRightVectors;
      balance_ = balance;
    }

    #endregion Construction

    #region Public Properties

    public BalanceOption Balance
    {
      get
      {
        return balance_;
      }
      set
      {
        balance_ = value;
      }
    }

    public bool ComputeRightVectors
    {
      get
      {
        return computeRightVectors_;
      }
      set
      {
        computeRightVectors_ = value;
      }
    }

    public bool ComputeLeftVectors
    {
      get
      {
        return computeLeftVectors_;
      }
      set
      {
        computeLeftVectors_ = value;
      }
    }

    #endregion Public Properties

    #region Public Methods

    public DoubleComplexEigDecomp Factor( DoubleComplexMatrix A )
    {
      DoubleComplexEigDecomp decomp = new DoubleComplexEigDecomp();
      // A true flag becomes 'V' (compute these vectors) and a false flag becomes 'N' (skip them).
      if ( computeRightVectors_ )
      {
        decomp.Jobvr = 'V';
      }
      else
      {
        decomp.Jobvr = 'N';
      }
      if ( computeLeftVectors_ )
      {
        decomp.Jobvl = 'V';
      }
      else
      {
        decomp.Jobvl = 'N';
      }
      switch ( balance_ )
      {
      case BalanceOption.Both:
        decomp.Balance = 'B';
        break;
      case BalanceOption.Permute:
        decomp.Balance = 'P';
        break;
      case BalanceOption.Scale:
        decomp.Balance = 'S';
        break;
      case BalanceOption.None:
        decomp.Balance = 'N';
        break;
      // Any enum value outside the four named cases is treated like None.
      default:
        decomp.Balance = 'N';
        break;
      }
      // The job and balance codes must be set before this call, because the decomposition is
      // computed here.
      decomp.Factor( A );
      return decomp;
    }

    #endregion Public Methods

    #region ICloneable Implementation

    public Object Clone()
    {
      // All three fields are value types, so changing the clone's options does not affect this
      // instance.
      DoubleComplexEigDecompServer clone = new DoubleComplexEigDecompServer();
      clone.balance_ = balance_;
      clone.computeRightVectors_ = computeRightVectors_;
      clone.computeLeftVectors_ = computeLeftVectors_;

      return clone;
    }
    #endregion ICloneable Implementation
  }
}
