/*
 * Takes a one-time snapshot of storage and RAM figures when constructed: free and total space of
 * the root file system, physical memory from GlobalMemoryStatus, and the space on up to two
 * storage-card folders found in the root directory. All the work happens in the constructor
 * through P/Invoke into CoreDll.dll, so callers read the public fields afterwards and must create
 * a new instance to get fresh numbers. Each figure is stored in bytes and also as whole kilobytes
 * and megabytes, both found by integer division.
 */
using System;
using System.IO;

namespace Common
{
	/// <summary>
	/// Summary description for Memory.
	/// </summary>
	class Memory
	{
		[System.Runtime.InteropServices.DllImport("CoreDll.dll")]
		static extern bool GetDiskFreeSpaceEx(string directoryName, ref long availableFreeSpace, ref long totalSize, ref long totalFreeSpace);

		/// <summary>
		/// Byte counts from GetDiskFreeSpaceEx plus their KB and MB forms, truncated; for example
		/// 5,000,000 bytes gives 4882 KB and 4 MB.
		/// </summary>
		public struct DRIVEINFO
		{
			public long AvailableFreeSpace;
			public long TotalSize;
			public long TotalFreeSpace;
			public long AvailableFreeSpaceKB;
			public long TotalSizeKB;
			public long TotalFreeSpaceKB;
			public long AvailableFreeSpaceMB;
			public long TotalSizeMB;
			public long TotalFreeSpaceMB;
		};

		/// <summary>
		/// Same fields as DRIVEINFO, filled from physical RAM rather than from a disk.
		/// </summary>
		public struct MEMINFO
		{
			public long AvailableFreeSpace;
			public long TotalSize;
			public long TotalFreeSpace;
			public long AvailableFreeSpaceKB;
			public long TotalSizeKB;
			public long TotalFreeSpaceKB;
			public long AvailableFreeSpaceMB;
			public long TotalSizeMB;
			public long TotalFreeSpaceMB;
		};

		public DRIVEINFO DriveInfo;
		public MEMINFO MemoryInfo;
		public DRIVEINFO StorageCard1;
		public DRIVEINFO StorageCard2;
		/// <summary>
		/// Full names of the first and second folders accepted as cards; they stay null when fewer
		/// cards are found.
		/// </summary>
		public string strStorageCard1;
		public string strStorageCard2;
		/// <summary>
		/// Counts every folder that passes the card test, even beyond the two that get DRIVEINFO
		/// slots.
		/// </summary>
		public int currentStorageCards;

		/// <summary>
		/// Managed mirror of the native memory status record; as a struct it is laid out in
		/// declaration order, so the field order must not change.
		/// </summary>
		private struct MEMORYSTATUS
		{
			public uint dwLength; 
			public uint dwMemoryLoad; 
			public uint dwTotalPhys; 
			public uint dwAvailPhys; 
			public uint dwTotalPageFile; 
			public uint dwAvailPageFile; 
			public uint dwTotalVirtual; 
			public uint dwAvailVirtual; 
		};
		
		[System.Runtime.InteropServices.DllImport("CoreDll.dll")]
		private static extern void  GlobalMemoryStatus
			(ref MEMORYSTATUS lpBuffer);

		[System.Runtime.InteropServices.DllImport("CoreDll.dll")]
		private static extern int GetSystemMemoryDivision(ref uint lpdwStorePages, ref uint lpdwRamPages, ref uint lpdwPageSize);
		
		public Memory()
		{
			string directoryName = "\\"; 
			currentStorageCards = 0;
			DriveInfo = new DRIVEINFO();

			// The three raw byte values arrive through ref fields of DriveInfo and are converted
			// to KB and MB below.
			GetDiskFreeSpaceEx(directoryName, ref DriveInfo.AvailableFreeSpace, ref DriveInfo.TotalSize, ref DriveInfo.TotalFreeSpace);
			DriveInfo.AvailableFreeSpaceKB = DriveInfo.AvailableFreeSpace/1024;
			DriveInfo.AvailableFreeSpaceMB = DriveInfo.AvailableFreeSpace/1024/1024;
			DriveInfo.TotalFreeSpaceKB = DriveInfo.TotalFreeSpace/1024;
			DriveInfo.TotalFreeSpaceMB = DriveInfo.TotalFreeSpace/1024/1024;
			DriveInfo.TotalSizeKB = DriveInfo.TotalSize/1024;
			DriveInfo.TotalSizeMB = DriveInfo.TotalSize/1024/1024;


			MemoryInfo = new MEMINFO();
			uint storepages = 0, ramPages = 0, pageSize = 0;  
			GetSystemMemoryDivision(ref storepages, ref ramPages, ref pageSize);	
			MEMORYSTATUS mStatus = new MEMORYSTATUS();
			GlobalMemoryStatus(ref mStatus);
			// Both free-space fields take the available physical RAM; the uint values widen to
			// long before the KB and MB division.
			MemoryInfo.TotalSize = mStatus.dwTotalPhys;
			MemoryInfo.AvailableFreeSpace = mStatus.dwAvailPhys;
			MemoryInfo.TotalFreeSpace = mStatus.dwAvailPhys;

			MemoryInfo.AvailableFreeSpaceKB = MemoryInfo.AvailableFreeSpace/1024;
			MemoryInfo.AvailableFreeSpaceMB = MemoryInfo.AvailableFreeSpace/1024/1024;
			MemoryInfo.TotalFreeSpaceKB = MemoryInfo.TotalFreeSpace/1024;
			MemoryInfo.TotalFreeSpaceMB = MemoryInfo.TotalFreeSpace/1024/1024;
			MemoryInfo.TotalSizeKB = MemoryInfo.TotalSize/1024;
			MemoryInfo.TotalSizeMB = MemoryInfo.TotalSize/1024/1024;

			StorageCard1 = new DRIVEINFO();
			StorageCard2 = new DRIVEINFO();

			//Check Root directory for the storage cards
			DirectoryInfo dir = new DirectoryInfo(DevicePath.Map(@"\"));
			//Determine a directory that is both Directory and Temporary in nature
			//We will check the names of these specific directories to determine if they are storage cards
			FileAttributes atts = FileAttributes.Directory | FileAttributes.Temporary;
			//Loop through the contents of the root directory

			foreach(FileSystemInfo fsi in dir.GetFileSystemInfos())
			{
				//Check for the attribute.  All other directories will fail the compare, so we will not include them.
				if((fsi.Attributes & atts) == atts)
				{
					//Here are the Hard coded checks for names of Non-memory card directories

					string netwk = "\\Network";
					string sramDisk = "\\SramDisk";
					string Temp = "\\Temp";

					// A folder counts as a card only if it has both the Directory and Temporary
					// attributes and its full name matches none of the three fixed system folders,
					// compared with String.CompareTo.
					if((fsi.FullName.CompareTo(netwk) != 0) &&
						(fsi.FullName.CompareTo(sramDisk) != 0) &&
						(fsi.FullName.CompareTo(Temp) != 0))
					{
						currentStorageCards = currentStorageCards + 1;

						// The first card fills StorageCard1; the second and any later card go to
						// StorageCard2, so a third card replaces the second card's figures.
						if(currentStorageCards == 1)
						{
							strStorageCard1 = fsi.FullName;
							GetDiskFreeSpaceEx(fsi.FullName,ref StorageCard1.AvailableFreeSpace, ref StorageCard1.TotalSize, ref StorageCard1.TotalFreeSpace);
							StorageCard1.AvailableFreeSpaceKB = StorageCard1.AvailableFreeSpace/1024;
							StorageCard1.AvailableFreeSpaceMB = StorageCard1.AvailableFreeSpace/1024/1024;
							StorageCard1.TotalFreeSpaceKB = StorageCard1.TotalFreeSpace/1024;
							StorageCard1.TotalFreeSpaceMB = StorageCard1.TotalFreeSpace/1024/1024;
							StorageCard1.TotalSizeKB = StorageCard1.TotalSize/1024;
							StorageCard1.TotalSizeMB = StorageCard1.TotalSize/1024/1024;
						}

						else
						{
							strStorageCard2 = fsi.FullName;
							GetDiskFreeSpaceEx(fsi.FullName,ref StorageCard2.AvailableFreeSpace, ref StorageCard2.TotalSize, ref StorageCard2.TotalFreeSpace);
							StorageCard2.AvailableFreeSpaceKB = StorageCard2.AvailableFreeSpace/1024;
							StorageCard2.AvailableFreeSpaceMB = StorageCard2.AvailableFreeSpace/1024/1024;
							StorageCard2.TotalFreeSpaceKB = StorageCard2.TotalFreeSpace/1024;
							StorageCard2.TotalFreeSpaceMB = StorageCard2.TotalFreeSpace/1024/1024;
							StorageCard2.TotalSizeKB = StorageCard2.TotalSize/1024;
							StorageCard2.TotalSizeMB = StorageCard2.TotalSize/1024/1024;
						}
					}
				}
			}
		}
	}
}
