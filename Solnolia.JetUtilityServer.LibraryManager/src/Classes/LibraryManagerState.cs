/*
 * Loads the library settings from ConfigManager once, when the object is built: backup and
 * compression flags, the user library path and the highest supported library version. Defaults are
 * set first, and the version is never left below 1.0.
 */
namespace Solnolia.JetUtilityServer.LibraryManager.Classes
{
	#region Using Directives

	using System;
	using System.Linq;
	using System.Xml.Schema;
	using System.Diagnostics;

	#endregion

	internal sealed class LibraryManagerState
	{
		private static readonly Version MinVersion = new Version(1, 0);

		internal LibraryManagerState()
		{
			this.MaxSupportedLibraryVersion = MinVersion;
			this.UserLibraryPath = string.Empty;

			GetProperties();
		}

		private void GetProperties()
		{
			try
			{
				// These are assigned in order, so if one read throws, the values already read stay
				// and the later ones keep their defaults.
				this.BackupLibraries = ConfigManager.BackupLibraries;
				this.CompressLibraries = ConfigManager.CompressLibraries;
				this.UserLibraryPath = ConfigManager.UserLibraryPath;
				this.MaxSupportedLibraryVersion = ConfigManager.LibraryVersion;
			}
			catch (Exception ex)
			{
				LibraryManager.LibTracer.TraceEvent(TraceEventType.Information, 10, "Cannot load one or more Library properties from the ConfigFile."
																			+ Environment.NewLine + "Using default values!");
				LibraryManager.LibTracer.TraceEvent(TraceEventType.Information, 10, "Inner Exception!" + Environment.NewLine + ex);
			}
			finally
			{
				// Clamps the version: a null value or a configured 0.9 becomes 1.0, so the major
				// version is always at least 1.
				if (MaxSupportedLibraryVersion == null || MaxSupportedLibraryVersion.Major < 1)
				{
					this.MaxSupportedLibraryVersion = MinVersion;
				}
			}
		}

		internal bool BackupLibraries { get; private set; }

		internal bool CompressLibraries { get; private set; }

		internal string UserLibraryPath { get; private set; }

		internal Version MaxSupportedLibraryVersion { get; private set; }
	}
}
