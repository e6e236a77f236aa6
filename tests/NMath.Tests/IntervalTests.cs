/*
 * Checks that each NMath interval type includes or excludes its ends as its brackets say, and that
 * a closed-open interval prints as [0, 1).
 */
using CenterSpace.NMath.Core;
using Xunit;

namespace NMath.Tests
{
  public class IntervalTests
  {
    [Fact]
    public void IntervalsIncludeTheirEndsAsTheirTypeSays()
    {
      Assert.True( new ClosedInterval( 0, 1 ).IsIn( 1 ) );
      Assert.False( new OpenInterval( 0, 1 ).IsIn( 1 ) );
      Assert.True( new ClosedOpenInterval( 0, 1 ).IsIn( 0 ) );
      Assert.False( new OpenClosedInterval( 0, 1 ).IsIn( 0 ) );
      Assert.Equal( "[0, 1)", new ClosedOpenInterval( 0, 1 ).ToString() );
    }
  }
}
