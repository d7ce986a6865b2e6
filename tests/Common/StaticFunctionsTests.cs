/*
 * Tests that StaticFunctions.Merge, given a null list by ref and true, returns true and hands back
 * a new list sorted as 1, 2, 3.
 */
using System.Collections.Generic;
using Solnolia.Common.Components.Generics;
using Xunit;

namespace Solnolia.Tests.Common
{
  public class StaticFunctionsTests
  {
    [Fact]
    public void Merge_into_a_missing_list_hands_the_new_sorted_list_to_the_caller()
    {
      List<int> list = null;
      Assert.True(StaticFunctions.Merge(ref list, new[] { 3, 1, 2 }, true));
      Assert.Equal(new[] { 1, 2, 3 }, list);
    }
  }
}
