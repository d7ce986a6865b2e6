/*
 * Wraps a single file or stream in a simple container: the marker string, stored as one byte per
 * character, followed by GZip data. Zip writes the marker and then either GZip-compresses the
 * source or, when the source already starts with the marker, copies the rest unchanged. Unzip
 * checks for the marker and then either decompresses the input or copies it as it stands. Both
 * rely on IsCompressed, which leaves a marked stream just past the marker and puts any other
 * stream back where it was. The path-based methods open the files, write exceptions to Trace and
 * report failure as a false result instead of throwing.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Diagnostics;
using Solnolia.Common.Components.Extensions;

namespace Solnolia.Common.Components.Zip
{
	public static class SingleFileZip
	{
		/// <summary>
		/// Every container begins with these characters, and IsCompressed compares them with the
		/// first bytes of a stream; changing the string makes earlier containers look like plain
		/// data, which is then copied raw.
		/// </summary>
		private const string CompressionId = "JetViewSoft-Zip";
		private static readonly byte[] CompressionIdArray;
		private const int BufferLength = 4096;

		static SingleFileZip()
		{
			// Each character becomes one byte holding its low 8 bits, so the array has exactly as
			// many bytes as the string has characters.
			CompressionIdArray = new byte[CompressionId.Length];
			for (var i = 0; i < CompressionId.Length; i++)
				CompressionIdArray[i] = (byte)CompressionId[i];
		}

		public static bool IsFileCompressed(string filePathName)
		{
			using (var stream = new FileStream(filePathName, FileMode.Open, FileAccess.Read, FileShare.Read))
				return IsCompressed(stream);
		}

		/// <summary>
		/// Reads from position 0 whatever the current position is, so the marker counts only at the
		/// very start of the stream.
		/// </summary>
		private static bool IsCompressed(Stream stream)
		{
			// Seeking is needed to jump to the start and back; inside Zip and Unzip this exception
			// is caught and becomes a false result.
			if (!stream.CanSeek)
				throw new FileZipException("Failed to check compression status of the stream!");

			// A stream shorter than the marker returns here with its position untouched.
			if (stream.Length < CompressionIdArray.Length)
				return false;

			var oldStreamPos = stream.Position;
			stream.Position = 0;
			var firstBytes = new byte[CompressionIdArray.Length];
			// On a match the method returns without restoring the position, leaving the stream
			// just past the marker; Zip and Unzip rely on this to copy or decompress only the data
			// behind it.
			if (stream.Read(firstBytes, 0, CompressionIdArray.Length) == CompressionIdArray.Length)
				if (CompressionIdArray.All((arrByte, index) => firstBytes[index] == arrByte))
					return true;

			// A mismatch or short read puts the stream back where the caller had it, so all
			// content from there on is treated as plain data.
			stream.Position = oldStreamPos;
			return false;
		}

		/// <summary>
		/// The stream Zip catches its own exceptions, so its false result is turned into a
		/// FileZipException here for the caller's catch; FileMode.Create overwrites an existing
		/// destination, so the override check must come before this call.
		/// </summary>
		private static void Compress(ref string sourceFilepath, ref string destinationFilepath)
		{
			using (var sourceStream = new FileStream(sourceFilepath, FileMode.Open, FileAccess.Read, FileShare.Read, BufferLength, FileOptions.SequentialScan))
			using (var destinationStream = new FileStream(destinationFilepath, FileMode.Create, FileAccess.Write, FileShare.None, BufferLength, FileOptions.SequentialScan))
				if (!Zip(sourceStream, destinationStream))
					throw new FileZipException(sourceFilepath, destinationFilepath, CompressionMode.Compress, "Compression failed!");
		}

		private static void Decompress(ref string sourceFilepath, ref string destinationFilepath)
		{
			using (var sourceStream = new FileStream(sourceFilepath, FileMode.Open, FileAccess.Read, FileShare.Read, BufferLength, FileOptions.SequentialScan))
			using (var destinationStream = new FileStream(destinationFilepath, FileMode.Create, FileAccess.Write, FileShare.None, BufferLength, FileOptions.SequentialScan))
				if (!Unzip(sourceStream, destinationStream))
					throw new FileZipException(sourceFilepath, destinationFilepath, CompressionMode.Decompress, "Decompression failed!");
		}

		public static bool Zip(string fileToZipFilePathName, string zippedFilePathName, bool overrideOutFile)
		{
            try
            {
                // With overrideOutFile false an existing target is left alone: the exception is
                // caught below and the call returns false.
                if (!overrideOutFile && File.Exists(zippedFilePathName))
                    throw new FileZipException(fileToZipFilePathName, zippedFilePathName, CompressionMode.Compress, "Cannot override outputfile!");
                Compress(ref fileToZipFilePathName, ref zippedFilePathName);
                return true;
            }
            catch (Exception ex)
            {
                // Every failure, including a missing source file and the FileZipException from
                // Compress, ends here as a trace line and a false result.
                Trace.WriteLine(ex.ToString());
            }

            return false;
		}

		public static bool Unzip(string fileToUnzipFilePathName, string unZippedFilePathName, bool overrideOutFile)
		{
            try
            {
                if (!overrideOutFile && File.Exists(unZippedFilePathName))
                    throw new FileZipException(fileToUnzipFilePathName, unZippedFilePathName, CompressionMode.Decompress, "Cannot override outputfile!");
                Decompress(ref fileToUnzipFilePathName, ref unZippedFilePathName);
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            return false;
		}

		/// <summary>
		/// Unlike the path-based Zip, this overload defaults to overwriting; the target is checked
		/// before it is opened because FileMode.Create would truncate it.
		/// </summary>
		public static bool ZipToFile(this Stream toCompress, string targetFilePathName, bool overrideOutFile = true)
		{
			if (!overrideOutFile && File.Exists(targetFilePathName))
			{
				Trace.WriteLine("TargetfilePathName is invalid or " + Environment.NewLine
				                + "targetfile exit and should not be overridden!" + Environment.NewLine
				                + "Set overrideOutFile to true!!!");
				return false;
			}

		    try
		    {
		        using (var zippedStream = new FileStream(targetFilePathName, FileMode.Create, FileAccess.Write, FileShare.None, BufferLength, FileOptions.SequentialScan))
		            return Zip(toCompress, zippedStream);
		    }
		    catch (Exception ex)
		    {
		        Trace.WriteLine(ex.ToString());
		        return false;
		    }
		}


		public static bool Zip(this Stream toZip, Stream zipped)
		{
		    // Nothing is written and no exception is raised when the target is null or cannot be
		    // written.
		    if (zipped == null || !zipped.CanWrite)
		        return false;

			//Safe stream state 
			long oldStreamPos = -1;
			// The position is saved only for seekable targets; -1 means there is nothing to
			// restore.
			if (zipped.CanSeek)
			    oldStreamPos = zipped.Position;

			try
			{
				// This check decides between re-marking existing GZip data and compressing plain
				// data; in both branches the output starts with exactly one marker.
				if (IsCompressed(toZip))
				{
					//Just copy it!!! The header has already been read from the source
					zipped.Write(CompressionIdArray, 0, CompressionIdArray.Length);
					toZip.CopyTo(zipped, BufferLength);
				}
				else
				{
					zipped.Write(CompressionIdArray, 0, CompressionIdArray.Length);
					// Flushing puts the marker on the target before the GZipStream writes to it;
					// leaveOpen true keeps the target open when the GZipStream is disposed, and
					// that disposal writes the remaining compressed data before the final flush.
					zipped.Flush();
					using (var targetStream = new GZipStream(zipped, CompressionMode.Compress, true))
						toZip.CopyTo(targetStream, BufferLength);
				}
				
				zipped.Flush();
				return true;
			}
            catch (Exception ex)
			{
				//Reset old stream pos 
                if (oldStreamPos >= 0)
                    zipped.Position = oldStreamPos;

                Trace.WriteLine(ex.ToString());
			}

            return false;
		}

		/// <summary>
		/// Input without the marker is copied unchanged from the caller's position, while marked
		/// input is decompressed starting just past the marker.
		/// </summary>
		public static bool Unzip(this Stream toUnzip, Stream unzippedStream)
		{
			if (unzippedStream == null || !unzippedStream.CanWrite)
				return false;

			//Safe stream state 
			long oldStreamPos = -1;
			if (unzippedStream.CanSeek)
				oldStreamPos = unzippedStream.Position;
		    
            try
			{
				if (IsCompressed(toUnzip))
				{
					// leaveOpen true keeps the caller's source stream open after decompression.
					using (var unzipStream = new GZipStream(toUnzip, CompressionMode.Decompress, true))
						unzipStream.CopyTo(unzippedStream, BufferLength);
				}
				else
				{
					toUnzip.CopyTo(unzippedStream, BufferLength);
				}

				unzippedStream.Flush();
				return true;
			}
			catch (Exception ex)
			{
				//Reset old stream pos 
                if (oldStreamPos >= 0)
                    unzippedStream.Position = oldStreamPos;

			    Trace.WriteLine(ex.ToString());
			}

			return false;
		}

		#region Nested type: FileZipException

		public class FileZipException : ApplicationException
		{
			public FileZipException()
			{
			}

			public FileZipException(string message) : base(message)
			{
			}

			public FileZipException(string message, Exception innerException) : base(message, innerException)
			{
			}

			/// <summary>
			/// The message reads, for example, "Cannot compress File: " with the input path, then
			/// "to Location: " with the output path, then the given message, each on its own line.
			/// </summary>
			public FileZipException(string inFilePathName, string outFilePathName, CompressionMode mode, string message)
				: base("Cannot " + mode.ToString().ToLower() + " File: " + inFilePathName + Environment.NewLine + "to Location: " + outFilePathName + Environment.NewLine + message)
			{
			}
		}

		#endregion
	}
}
