using Solnolia.Common.DataTypes.JetViewSystem;
using System;
using System.Configuration.Assemblies;

namespace Solnolia.JVERProjectConverterDotNet
{
	public interface IJverProjectConverterDotNet
	{
		/// <summary>
		/// Compress the object pool
		/// </summary>
		/// <param name="strObjectPoolFullFileName"> </param>
		bool DoCompressObjectPool( string strObjectPoolFullFileName );


		bool DoConvert(bool bIsWorkspace, string strOldProjectFullFileName, ref string strNewWorkingDirectory,
		                  ConversionType eConversionType);


		/// <summary>
		/// Convert a (single) JVER project to STX
		/// </summary>
		bool DoConvertJVER2STX(string strProjectFullFileName, PlatformType newPlatform);


		/// <summary>
		/// Check if the file is up to date
		/// </summary>
		bool IsConversionNeeded(string strOldProjectFullFileName, out ConversionType eConversionType);


		/// <summary>
		/// Get string of given resource id
		/// </summary>
		string GetResourceString(string strResourceID);


		/// <summary>
		/// Get message counters
		/// </summary>
		void GetMessageCounters(out int nWarnings, out int nErrors, out int nExceptions);


	}
}
