using System;

using CenterSpace.NMath.Core.Properties;

namespace CenterSpace.NMath.Core
{
  ///<summary>
  ///A base class for NMath Core C# readers of symmetric signals.
  ///</summary>
  ///<remarks>
  ///<para>A symmetric signal is an N element vector, <i>x<sub>n</sub></i> for which
  ///<i>x[k] = x[N-k]<sup>*</sup></i>,
  ///where <i>0 &lt; k &lt; N</i>, <i>*</i> denotes complex conjuagate, and 
  ///<i>N-k</i> should be interpreted cyclically so that <i>x[-k] = x[N-k]</i>.
  ///A <c>FloatSymmetricSignalReader</c> is a class allows indexing signals of 
  ///this type. Note that because of the symmetry, there is no need to store the 
  ///complete array. Only N/2+1 complex elements, x[0..N/2] need be given.</para>
  ///<para>Normally, you don't need to know about these readers, because 
  ///<c>FloatSymmetricForward1DFFT.FFT()</c> returns a symmetric signal reader and 
  ///<c>FloatSymmetricBackward1DFFT.FFT()</c> requires one. However, if you need 
  ///to, you can interpret the result of an FFT using the <c>UnpackFullToArray()</c> 
  ///method.</para></remarks>
  [Serializable]
  public abstract class FloatSymmetricSignalReader
  {
    private int signallength_;

    /// <summary>
    /// Length is the full signal length N, not the number of stored packed elements.
    /// </summary>
    public FloatSymmetricSignalReader(int length)
    {
      signallength_ = length;
    }

    public int Length
    {
      get{ return signallength_; }
    }

    public int HalfLength
    {
      // This is the count of stored complex elements, N/2+1 rounded down; for example, N = 8 gives
      // 5 and N = 7 gives 4.
      get{ return (int)(Math.Floor((double)Length/2) + 1); }
    }

    /// <summary>
    /// A single-signal reader has only row 0, so assignments to this property are ignored; array
    /// readers override it.
    /// </summary>
    public virtual int CurrentRow 
    {
      get { return 0; }
      set {}
    }

    /// <summary>
    /// Derived readers override this indexer; the base version only checks the bounds before the
    /// element is fetched.
    /// </summary>
    public virtual FloatComplex this[int index]
    {
      get
      {
        if(index < 0 || index >= Length) 
          throw new IndexOutOfRangeException(index);
        return this[index];
      }
    }

    public virtual FloatComplex[] UnpackFullToArray()
    {
      FloatComplex[] res = new FloatComplex[Length];
      // Indices at N/2 and above are rebuilt from the stored half by conjugate symmetry, so the
      // result holds all N elements.
      for(int i=0; i<Length; ++i)
        res[i] = this[i];
      return res;
    }

    public virtual FloatComplexVector UnpackFullToVector()
    {
      FloatComplexVector res = new FloatComplexVector(Length);
      for( int i = 0; i < Length; i++ )
        res[i] = this[i];
      return res;
    }

    public virtual FloatComplex[] UnpackSymmetricHalfToArray()
    {
      FloatComplex[] res = new FloatComplex[HalfLength];
      // Only the non-redundant elements 0..N/2 are copied; the rest follow from them by symmetry.
      for(int i=0; i<HalfLength; ++i)
        res[i] = this[i];
      return res;
    }

    public virtual FloatComplexVector UnpackSymmetricHalfToVector()
    {
      FloatComplexVector res = new FloatComplexVector(HalfLength);
      for( int i = 0; i < HalfLength; i++ )
        res[i] = this[i];
      return res;
    }
  }
}
