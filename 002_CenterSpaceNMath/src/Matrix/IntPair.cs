using System;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// A (row, column) pair of indices: the key of a sparse matrix element.
  /// </summary>
  [Serializable]
  public struct IntPair
  {
    public int I;
    public int J;

    public IntPair( int i, int j )
    {
      I = i;
      J = j;
    }

    public override string ToString()
    {
      return "(" + I + "," + J + ")";
    }
  }
}
