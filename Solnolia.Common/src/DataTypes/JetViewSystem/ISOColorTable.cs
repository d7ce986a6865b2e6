using System.Collections.Generic;

namespace Solnolia.Common.DataTypes.JetViewSystem
{
    /// <summary>
    /// The standard colour palette of an ISO 11783-6 virtual terminal: 16 named colours, the
    /// 6x6x6 colour cube (steps of 0x33) at 16 to 231, and the indices 232 to 255 (black here).
    /// </summary>
    public static class ISOColorTable
    {
        public enum ColorType
        {
            ISOColors256,
            ISOColors16,
            ISOColorsMono,
            Colors16,
            Colors4
        }

        /// <summary>Number of colours of the full palette</summary>
        public const int MaxColors = 256;

        private static readonly byte[,] FirstColors =
        {
            { 0x00, 0x00, 0x00 }, { 0xFF, 0xFF, 0xFF }, { 0x00, 0x99, 0x00 }, { 0x00, 0x99, 0x99 },
            { 0x99, 0x00, 0x00 }, { 0x99, 0x00, 0x99 }, { 0x99, 0x99, 0x00 }, { 0xCC, 0xCC, 0xCC },
            { 0x99, 0x99, 0x99 }, { 0x00, 0x00, 0xFF }, { 0x00, 0xFF, 0x00 }, { 0x00, 0xFF, 0xFF },
            { 0xFF, 0x00, 0x00 }, { 0xFF, 0x00, 0xFF }, { 0xFF, 0xFF, 0x00 }, { 0x00, 0x00, 0x99 }
        };

        /// <summary>
        /// Colour of the palette index.
        /// </summary>
        public static JetColor GetColor(int index)
        {
            if (index < 16)
            {
                return new JetColor(FirstColors[index, 0], FirstColors[index, 1], FirstColors[index, 2]);
            }
            if (index < 232)
            {
                int cube = index - 16;
                return new JetColor((byte)(cube / 36 * 0x33), (byte)(cube / 6 % 6 * 0x33), (byte)(cube % 6 * 0x33));
            }
            return new JetColor(0, 0, 0);
        }

        /// <summary>
        /// The colours a display of the given colour depth offers: the whole palette, its first 16
        /// colours, black and white, or black, grey, silver and white.
        /// </summary>
        public static List<JetColor> GetISOColorTable(ColorType colorType)
        {
            int[] indices;
            switch (colorType)
            {
                case ColorType.ISOColorsMono:
                    indices = new[] { 0, 1 };
                    break;
                case ColorType.Colors4:
                    indices = new[] { 0, 8, 7, 1 };
                    break;
                case ColorType.ISOColors16:
                case ColorType.Colors16:
                    indices = new int[16];
                    break;
                default:
                    indices = new int[MaxColors];
                    break;
            }

            var colors = new List<JetColor>(indices.Length);
            for (int i = 0; i < indices.Length; i++)
            {
                colors.Add(GetColor(indices.Length > 4 ? i : indices[i]));
            }
            return colors;
        }
    }
}
