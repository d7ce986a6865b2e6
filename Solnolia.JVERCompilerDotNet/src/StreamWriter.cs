/*
 * Extends BinaryWriter with a text record: a TextStart token, the character count, then the UTF-16
 * little-endian bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet
{
    [DebuggerDisplay("Position={BaseStream.Position}")]
    public class StreamWriter : BinaryWriter
    {
        public StreamWriter(Stream stream):base(stream)
        {
        }

        public void WriteText(string sText)
        {
            this.Write((int)SerializerToken.TextStart);

            // Null and empty text both give a zero count with no bytes after it.
            if(string.IsNullOrEmpty(sText))
            {
                this.Write(0);
                return;
            }

            // The count is in UTF-16 code units, so "AB" writes 2 followed by 4 bytes.
            this.Write(sText.Length);

            Byte[] buffer = UnicodeEncoding.Unicode.GetBytes(sText);
            this.Write(buffer);  
        }
    }
}
