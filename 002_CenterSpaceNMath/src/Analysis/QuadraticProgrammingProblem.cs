using System;
using System.Text;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Defines a quadratic programming (QP) problem for
    /// solving by a <see cref="IQuadraticProgrammingSolver" />.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// Quadratic programming solves constrained problems of the form:
    /// </para>
    /// <blockquote>
    /// &nbsp;&nbsp;&nbsp;&nbsp;<b>Minimize</b>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;0.5*x<super>T</super>*H*x + x<super>T</super>*c<br />
    /// &nbsp;&nbsp;&nbsp;&nbsp;<b>subject to</b>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;a &lt;= C*x &lt;= b,&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;l &lt;= x &lt;= up.
    /// </blockquote>
    /// <para>
    /// where x, c, b, l and up are vectors and H and C are matrices,
    /// and all of x is constrained to be within the region l &lt;= x &lt;= up.
    /// l and up can be infinite.  Any of the <c>Add...Constraint</c>s
    /// methods of <see cref="ConstrainedProblem" /> can be used to add constraints to the problem.
    /// When calling one of the <c>AddConstraint</c> methods, the caller must provide 
    /// a constraint function, C*x, a lower bound, a, and an upper bound b.  I.e., 
    /// the constraints are always 'double-sided' constraints.  An equality constraint, i,
    /// is imposed by setting <c>AddConstraint</c>[i] = b[i].  A 'one-sided' constraint
    /// can be imposed by setting the lower bound a to <c>Double.NegativeInfinity</c> or
    /// the upper bound to <c>Double.PositiveInfinity</c>.
    /// </para>
    /// <br />
    /// <para>
    /// A <c>QuadraticProgrammingProblem</c> is created by first calling a constructor
    /// inherited from <see cref="VariableBoundedProblem" />.  As described above, this
    /// constructor will create an unconstrained problem.  The H, c, C, b, l and up vectors can
    /// be set by assigning to properties.  If only a minimization of a quadratic form is desired,
    /// then the H and c elements suffice.  Alternatively, a constrained linear program can be
    /// solved using the C, b, l and up arguments, and setting the H matrix to zero.  The H and
    /// the c elements can be set using the <see cref="H" />, and <see cref="c" />
    /// properties.  Finally, the constraints can be specified using the
    /// <see cref="ConstrainedProblem.AddConstraint(DoubleVector, Double, Double)" />, <see cref="SymmetricBandMatrix{T}"/>, and related methods.
    /// </para>
    /// <para>
    /// <b>WARNING</b>: Be careful not to modify the underlying matrices or arrays after
    /// solving the system.  The <see cref="IQuadraticProgrammingSolver" /> object
    /// maintains pointers to them as part of its internal state.  The results it returns
    /// may not be valid after they've been modified.
    /// </para>
    /// </remarks>
    [Serializable]
    public class QuadraticProgrammingProblem : LinearConstrainedProblem, ICloneable
    {
        #region Construction

        /// <summary>
        /// Creates a new <see cref="QuadraticProgrammingProblem" /> instance with
        /// no constraints.
        /// </summary>
        public QuadraticProgrammingProblem()
        {
        }

        /// <summary>
        /// Creates a new <see cref="QuadraticProgrammingProblem" /> instance with
        /// quadratic cost function given by
        /// <c>0.5*x<super>T</super>*H*x + x<super>T</super>*c</c>.
        /// </summary>
        /// <param name="h">H</param>
        /// <param name="g">c</param>
        public QuadraticProgrammingProblem( DoubleMatrix h, DoubleVector g )
        {
            // H must have as many columns as c has entries. For example, a 3x3 H needs a c of
            // length 3. The row count of H is not checked.
            if ( h.Cols != g.Length )
                throw new MismatchedSizeException(
                    "Row length of H and length of g must be equal.", h.Cols, g.Length );
            H = h;
            c = g;
        }

        #endregion Construction
        #region Properties

        /// <summary>
        /// Gets or sets the value of the H matrix.  The matrix cannot contain
        /// any missing values or infinities.
        /// </summary>
        /// <value>The H matrix must be symmetric and positive definite. The length of H's columns must
        /// equal the number of variables (i.e., the length of x).</value>
        public DoubleMatrix H { get; set; }

        /// <summary>
        /// Gets or sets the value of the c vector.  The vector cannot contain
        /// any missing values or infinities.
        /// </summary>
        /// <value>The length of the c vector must equal the number of variables (i.e., the length of x).</value>
        public DoubleVector c { get; set; }

        #endregion Properties
        #region OptimizationProblem members

        /// <summary>
        /// Gets the number of variables (x's) in this problem.
        /// </summary>
        public override int NumVariables
        {
            get
            {
                // H takes precedence over c when counting variables. With neither set, the count
                // is zero.
                if ( H != null )
                    return H.Cols;
                else if ( c != null )
                    return c.Length;
                else
                    return 0;
            }
        }
        #endregion OptimizationProblem members

        #region ConstrainedProblem members

        /// <summary>
        /// Checks that the specified variable index is valid for this problem.
        /// </summary>
        /// <param name="variableIndex">The variable index to check.</param>
        protected override void CheckVariableIndex( int variableIndex )
        {
            if ( H == null )
            {
                if ( c == null )
                    throw new NMathException( "Internal error: Null objective function." );
            }

            // When H is null, the check above ensures c is non-null here.
            int maxVariables = H != null ? H.Cols : c.Length;
            if ( variableIndex < 0 || variableIndex >= maxVariables )
            {
                throw new InvalidArgumentException( String.Format( "variableIndex={0}", variableIndex ) );
            }
        }

        #endregion ConstrainedProblem Members

        #region Public Members

        /// <summary>
        /// Returns <see langword="true"/> if the objective function is linear
        /// (i.e., the H matrix is zero).
        /// </summary>
        public bool IsLinear()
        {
            if ( H.IsCompactStride )
            {
                // The scan starts at the block offset and covers Rows*Cols elements from there.
                for ( int i = H.DataBlock.Offset; i < H.DataBlock.Offset + H.Rows * H.Cols; i++ )
                {
                    if ( H.DataBlock.Data[i] != 0.0 )
                        return false;
                }
                return true;
            }

            for ( int row = 0; row < H.Rows; row++ )
            {
                for ( int col = 0; col < H.Cols; col++ )
                {
                    if ( H[row, col] != 0.0 )
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns a string representing the QP problem, suitable for
        /// debugging or output to the console;
        /// </summary>
        public override string ToString()
        {
            StringBuilder buf = new StringBuilder( "Quadratic Programming Problem" );
            buf.Append( Environment.NewLine );
            buf.Append( "H matrix:" ).Append( Environment.NewLine );
            buf.Append( H.ToTabDelimited() ).Append( Environment.NewLine );
            buf.Append( "c vector:" );
            buf.Append( c ).Append( Environment.NewLine );
            buf.Append( "Constraints:" ).Append( Environment.NewLine );
            // Variable bounds are printed before the general linear constraints.
            for ( int i = 0; i < variableBounds_.Count; i++ )
            {
                buf.Append( variableBounds_[i].ToString() ).Append( Environment.NewLine );
            }
            for ( int i = 0; i < constraints_.Count; i++ )
            {
                buf.Append( constraints_[i].ToString() ).Append( Environment.NewLine );
            }

            return buf.ToString();
        }

        #endregion Public Members
        #region ICloneable Members

        /// <summary>
        /// Creates a deep copy of this object.
        /// </summary>
        public Object Clone()
        {
            // The private copy constructor clones H and c, so the copy shares no matrix or vector
            // storage with this problem for these two members.
            return new QuadraticProgrammingProblem( this );
        }

        /// <summary>
        /// Returns a deep copy of this object.
        /// </summary>
        private QuadraticProgrammingProblem( QuadraticProgrammingProblem original )
            : base( original )
        {
            // Null is preserved as null rather than being replaced by an empty matrix or vector.
            H = original.H == null ? null : (DoubleMatrix)original.H.Clone();
            c = original.c == null ? null : (DoubleVector)original.c.Clone();
        }

        #endregion ICloneable Members        
    }
}
