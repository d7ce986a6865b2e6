/*
 * Checks that Build trims a name, spells umlauts and ß out, turns spaces and hyphens into
 * underscores and puts an underscore before a leading digit, and that blank input stays empty.
 */
using Solnolia.Common.Components.CompilerUtils;
using Xunit;

namespace Solnolia.Tests.Common
{
  public class StxConformTokenStringTests
  {
    [Fact]
    public void Build_turns_umlauts_spaces_and_leading_digits_into_an_identifier()
    {
      string stx;
      StxConformTokenString.Build(" Größe Tür-1 ", out stx);
      Assert.Equal("Groesse_Tuer_1", stx);
      StxConformTokenString.Build("1st", out stx);
      Assert.Equal("_1st", stx);
      // A leading hyphen becomes that one underscore itself, so "-Tür" gives "_Tuer" and not
      // "__Tuer".
      StxConformTokenString.Build("-Tür", out stx);
      Assert.Equal("_Tuer", stx);
      Assert.False(StxConformTokenString.IsStxConform("a b"));
    }

    [Fact]
    public void Build_leaves_an_empty_or_blank_name_empty()
    {
      string stx;
      StxConformTokenString.Build("   ", out stx);
      Assert.Equal("", stx);
      Assert.Equal("", new StxConformTokenString().Build(""));
    }
  }
}
