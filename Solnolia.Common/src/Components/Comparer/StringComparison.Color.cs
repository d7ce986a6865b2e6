using System.Drawing;

namespace Solnolia.Common.Components.Comparer
{
  public static class ColorComparer
  {
    /// <summary>
    /// Compares the value of color instances.  
    /// </summary>
    /// <param name="c1">an instance of color.</param>
    /// <param name="c2">an instance of color.</param>
    /// <returns>
    ///   -1 if the value of c1 is greater than the value of c2, 0 if both are equal, 1 if the value of c1 is lower then the value of c2.
    /// </returns>
    public static int CompareColorByValue(Color c1, Color c2)
    {
      int c1Value = c1.R << 16 | c1.G << 8 | c1.B;
      int c2Value = c2.R << 16 | c2.G << 8 | c2.B;
      
      if (c1Value > c2Value)
        return -1;
      if (c1Value < c2Value)
        return 1;

      return 0;
    }

    /// <summary>
    /// Compares the hue of color instances.  
    /// </summary>
    /// <param name="c1">an instance of color.</param>
    /// <param name="c2">an instance of color.</param>
    /// <returns>
    ///   1 if the hue of c1 is greater than the hue of c2, 0 if both are equal, -1 if the hue of c1 is 
    /// lower then the hue of c2.
    /// </returns>
    public static int CompareColorByHue(Color c1, Color c2)
    {
      float c1Hue = c1.GetHue();
      float c2Hue = c2.GetHue();

      if (c1Hue < c2Hue)
        return -1;
      if (c1Hue > c2Hue)
        return 1;

      return 0;
    }

    /// <summary>
    /// Compares the brightness of color instances.  
    /// </summary>
    /// <param name="c1">an instance of color.</param>
    /// <param name="c2">an instance of color.</param>
    /// <returns>
    ///   1 if the brightness of c1 is greater than the brightness of c2, 0 if both are equal, -1  if the 
    /// brightness of c1 is lower then the brightness of c2.
    /// </returns>
    public static int CompareColorByBrightness(Color c1, Color c2)
    {
      float c1Brightn = c1.GetBrightness();
      float c2Brightn = c2.GetBrightness();

      if (c1Brightn < c2Brightn)
        return -1;
      if (c1Brightn > c2Brightn)
        return 1;

      return 0;
    }
  }
}
