/*
 * Builds a small tree of Node items, whose search string is their name, and drives
 * JvTextFragmentSearcher's asynchronous next-match search. Each search reports through the
 * TextFragmentSearchDone event, which the test turns into a signal it waits on. The two directions
 * are checked in turn, ascending from no start item and descending from a given one.
 */
using System.Collections.Generic;
using System.Threading;
using Solnolia.Common.Components.Generics;
using Xunit;

namespace Solnolia.Tests.Common
{
  public class TextFragmentSearcherTests
  {
    private sealed class Node : IJvTextFragmentComposite<Node>
    {
      private readonly string _name;
      private readonly List<Node> _children = new List<Node>();

      public Node(string name, params Node[] children)
      {
        _name = name;
        _children.AddRange(children);
      }

      public List<Node> Children { get { return _children; } }

      public string GetSearchString() { return _name; }
    }

    [Fact]
    public void The_next_match_is_searched_from_the_start_item_up_and_down_as_the_tag_view_asks()
    {
      Node axis = new Node("Axis"), speed = new Node("Speed"), temperature = new Node("Temperature");
      using (var searcher = new JvTextFragmentSearcher<Node>(1000, new Node("root", axis, speed, temperature), 3, false))
      {
        Node found = null;
        // AutoResetEvent clears itself after each successful WaitOne, so the second wait needs a
        // new signal from the second search.
        var done = new AutoResetEvent(false);
        searcher.TextFragmentSearchDone += (sender, e) => { found = e.Items[0]; done.Set(); };

        Assert.True(searcher.SearchNextItemAsync("*", null, SearchNextMatchDirection.Ascending, true, false, "view", null));
        Assert.True(done.WaitOne(5000));
        Assert.Same(axis, found);
        Assert.True(searcher.SearchNextItemAsync("*", speed, SearchNextMatchDirection.Descending, true, false, "view", null));
        Assert.True(done.WaitOne(5000));
        Assert.Same(axis, found);
      }
    }
  }
}
