/*
 * Holds the tag reference of a dynamic. It is either a variable object ID, checked to exist in
 * ObjectCompiler, or a tag name resolved to a tag RID through the parent object. Only one of the
 * two is resolved: with a positive VarID the RID stays -1. Save writes the RID, then the VarID.
 */
using System;
using System.IO;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet
{	
public class DynTag
{
    #region protected Variables
	protected Object m_Parent;
	protected int    m_nRID   = -1;
	protected int    m_nVarID = -1;
	protected string m_sName  = "";
    #endregion
    #region Constructor
    public DynTag(string sTagName, string sVarID, Object parent)
    {
		Init(sTagName, sVarID, parent, true);
	}
	
    public DynTag(string sTagName, string sVarID, Object parent, bool bSetActive)
    {
		Init(sTagName, sVarID, parent, bSetActive);
	}
	
	protected void Init(string sTagName, string sVarID, Object parent, bool bAddToActiveTagList)
    {
		m_nVarID = Solnolia.Common.Components.Conversion.JVConvert.toInt(sVarID);
		if (m_nVarID > 0)
		{
			Object varObj = ObjectCompiler.This.GetObjectByID(m_nVarID);
			if (varObj == null)
			{
				// A missing variable object is logged against the parent's RID, but the ID is
				// still kept.
				ErrorLogger.Log(ErrorLogger.JVERError.VarObjectNotFound, parent.RID, m_nVarID, parent.RID);
			}
		}
						
		m_Parent = parent;
		m_sName  = sTagName;
		if (m_nVarID < 1)
		{
			// bAddToActiveTagList is passed on to GetTagRID; the three-argument constructor passes
			// true.
			m_nRID = m_Parent.GetTagRID(m_sName, bAddToActiveTagList);
		}
	}
    #endregion

    #region public Properties
    public string Name
    {
        get { return m_sName; }
    }

    public int RID
	{
		get { return m_nRID; }
	}

	// a variable object is referenced, the tag RID is not resolved then
	public int VarID
	{
		get { return m_nVarID; }
	}

    #endregion
    #region Save
    public void Save(StreamWriter writer)
    {
		writer.Write(m_nRID);
		writer.Write(m_nVarID);
	}
    #endregion
	#region SaveEmpty
	static public void SaveEmpty(StreamWriter writer)
	{
		// Same two-int layout as Save, with both values zero.
		writer.Write(0);
		writer.Write(0);
	}
	#endregion
}
}
