/*
 * Tests KeywordSet expressions against a small tree of Node components. The expressions use AND,
 * OR, NOT, brackets, quotes and wildcards. GetMatchedDescendants returns the matching descendants
 * of the root, and a malformed expression is empty and returns the root's direct children.
 */
using System.Collections.Generic;
using System.Linq;
using Solnolia.Common.Components.Keywords;
using Xunit;

namespace Solnolia.Tests.Common
{
  public class KeywordSetTests
  {
    private sealed class Node : IComposite<Node>
    {
      private readonly List<Node> _children = new List<Node>();

      /// <summary>
      /// Each node's default keywords are its own name plus the extra keywords; user keywords start
      /// empty.
      /// </summary>
      public Node(string name, params string[] keywords)
      {
        Name = name;
        DefaultKeywords = new[] { name }.Concat(keywords).ToArray();
        UserKeywords = new string[0];
      }

      public string Name { get; private set; }
      public object Gate { get { return this; } }
      public IEnumerable<string> UserKeywords { get; private set; }
      public IEnumerable<string> DefaultKeywords { get; private set; }

      /// <summary>
      /// Only default keywords are checked.
      /// </summary>
      public bool ContainsKeyword(string keyword)
      {
        return DefaultKeywords.Contains(keyword);
      }

      public Node Add(Node child)
      {
        _children.Add(child);
        return this;
      }

      public IEnumerable<Node> GetEnumerableChildren()
      {
        return _children;
      }

      public IEnumerable<Node> GetEnumerableDescendants()
      {
        // Pre-order, depth-first: for Root this yields Drives, Motor pump, Hand pump, Valve,
        // Sensor, which sets the order of every result string.
        return _children.SelectMany(child => new[] { child }.Concat(child.GetEnumerableDescendants()));
      }
    }

    private static readonly Node Root = new Node("Library")
      .Add(new Node("Drives").Add(new Node("Motor pump", "motor", "pump")).Add(new Node("Hand pump", "pump")))
      .Add(new Node("Valve", "valve", "pump"))
      .Add(new Node("Sensor", "sensor"));

    private static string Match(string keyword)
    {
      // The matched nodes' names are joined with commas.
      return string.Join(",", new KeywordSet(keyword).GetMatchedDescendants(Root).Select(node => node.Name));
    }

    [Fact]
    public void Expressions_with_operators_brackets_and_wildcards_select_components_of_the_tree()
    {
      // Valve has the keyword pump but also valve, so NOT valve drops it; Drives has only its own
      // name and never matches "pump".
      Assert.Equal("Motor pump,Hand pump", Match("pump AND NOT valve"));
      Assert.Equal("Motor pump,Hand pump,Valve", Match("pump"));
      // "mot*" matches motor and "sens?r" matches sensor.
      Assert.Equal("Motor pump,Sensor", Match("mot* OR sens?r"));
      Assert.Equal("Motor pump,Valve", Match("pump AND (motor OR \"valve\")"));
      // The single-quoted term selects Drives alone.
      Assert.Equal("Drives", Match("'Dri+s'"));
    }

    [Fact]
    public void A_malformed_expression_is_empty_and_matches_every_child()
    {
      var set = new KeywordSet("pump AND OR valve");
      Assert.True(set.Empty);
      // Drives, Valve and Sensor are only the direct children of Root; nested nodes are not
      // returned.
      Assert.Equal("Drives,Valve,Sensor", string.Join(",", set.GetMatchedDescendants(Root).Select(node => node.Name)));
      // An unclosed double quote also makes the set empty.
      Assert.True(new KeywordSet("\"pump").Empty);
    }
  }
}
