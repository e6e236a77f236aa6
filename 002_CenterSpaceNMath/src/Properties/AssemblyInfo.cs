using System.Runtime.CompilerServices;

// The tests reach the internal pieces the jobs rest on (sparse kernels, timing models, licence).
[assembly: InternalsVisibleTo( "NMath.Tests" )]
