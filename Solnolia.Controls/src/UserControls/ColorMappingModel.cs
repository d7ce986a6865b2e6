/*
 * Gives a tree view a flat, one-level list of color pairs, each pairing an ISO color table entry
 * with the color it is mapped to. The constructor pairs table entry i with the caller's color i.
 * GetChildren hands these pairs out as rows, IsLeaf stops them from expanding, and ColorMapping
 * reads the mapped colors back in the same order.
 */
using System.Collections;
using System.Collections.Generic;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Common.Components.ComponentModel;

namespace Solnolia.Controls.UserControls
{
	public class ColorMappingModel : ITreeModel
	{
		TreeViewAdv	_treeView;
		/// <summary>
		/// Holds the pairs in table index order, which is also the order GetChildren yields them as
		/// rows.
		/// </summary>
		List<ColorMappingData> _colorMapping;
		JetColorMappingAttribute.ColorMappingType _colorMappingType;

		/// <summary>
		/// Builds a new list on each read, so changing the returned list leaves the model
		/// unchanged.
		/// </summary>
		public List<JetColor> ColorMapping
		{
			get
			{
				List<JetColor> cMapping = new List<JetColor>();
				foreach (ColorMappingData i in _colorMapping)
				{
					cMapping.Add(i.ColorMapped);
				}
				return cMapping;
			}
		}

		public ColorMappingModel(TreeViewAdv treeView, JetColorMappingAttribute.ColorMappingType colorMappingType, List<JetColor> colorsMapped)
		{
			_treeView = treeView;
			_colorMapping = new List<ColorMappingData>(ISOColorTable.MaxColors);
			_colorMappingType = colorMappingType;

			// A list with the wrong number of colors throws here, so no model exists unless every
			// table entry has exactly one mapped color.
			if (colorsMapped.Count != ISOColorTable.MaxColors)
			{
				throw new System.ArgumentOutOfRangeException("colorsMaped.count", colorsMapped.Count, string.Format("the number of colors must be exactly {0}", ISOColorTable.MaxColors));
			}

			for (int i=0; i<ISOColorTable.MaxColors; i++)
			{
				_colorMapping.Add(new ColorMappingData(ISOColorTable.GetColor(i), colorsMapped[i]));
			}
		}

		/// <summary>
		/// The path is ignored and every call yields all pairs, so only IsLeaf keeps the rows from
		/// repeating below themselves.
		/// </summary>
		public IEnumerable GetChildren(TreePath treePath)
		{
			foreach (ColorMappingData cMapping in _colorMapping)
			{
				yield return cMapping;
			}
		}

		/// <summary>
		/// A null path stands for the root, which has children; any other path is a pair row and so
		/// a leaf.
		/// </summary>
		public bool IsLeaf(TreePath treePath)
		{
			if (treePath == null)
			{
				return false;
			}

			return true;
		}

		public TreeViewAdv TreeView
		{
			get { return _treeView; }
		}

		/// <summary>
		/// Each On method raises its event only when a handler is attached.
		/// </summary>
		public event System.EventHandler<TreeModelEventArgs> NodesChanged;
		public void OnNodesChanged(TreeModelEventArgs args)
		{
			if (NodesChanged != null)
			{
				NodesChanged(this, args);
			}
		}

		public event System.EventHandler<TreeModelEventArgs> NodesInserted;
		public void OnNodesInserted(TreeModelEventArgs args)
		{
			if (NodesInserted != null)
			{
				NodesInserted(this, args);
			}
		}

		public event System.EventHandler<TreeModelEventArgs> NodesRemoved;
		public void OnNodesRemoved(TreeModelEventArgs args)
		{
			if (NodesRemoved != null)
			{
				NodesRemoved(this, args);
			}
		}

		public event System.EventHandler<TreePathEventArgs> StructureChanged;
		public void OnStructureChanged(TreeModelEventArgs args)
		{
			if (StructureChanged != null)
			{
				StructureChanged(this, args);
			}
		}
	}
}
