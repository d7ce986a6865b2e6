/*
 * Orders platform templates by Name through the culture-sensitive string.CompareTo.
 */
using System;
using System.Collections.Generic;

namespace Solnolia.Common.JetViewSystem.Platforms
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class JVPlatformComparer : IComparer<JVPlatformTemplate>
    {
	    public int Compare(JVPlatformTemplate x, JVPlatformTemplate y)
	    {
		    return x.Name.CompareTo(y.Name);
	    }
    }
}
