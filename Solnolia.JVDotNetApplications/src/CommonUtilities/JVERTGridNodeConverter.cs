/*
 * Rewrites a grid layout XML fragment so that dynamics covering several cells are spread onto
 * every cell they cover. Convert parses the Dynamic entries into m_dictDynNodes, numbered from 1,
 * and the CellRangeItem entries into GridCellRangeItem objects. CreateVirtualGrid then has each
 * item place one GridCell per covered cell into m_dictVirtualGrid, keyed by
 * JVConvert.MakeLong(row, col). AdjustDynamics copies every multi-cell IO, color and visibility
 * dynamic to the other cells of its range and links them by new or shared keys. CreateOutput then
 * regroups equal cells column by column into new CellRangeItem and Dynamics XML. The private steps
 * share the converter's fields, so they only work when Convert runs them in this order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;

using System.Diagnostics;

using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;


namespace Solnolia.JVDotNetApplications.CommonUtilities
{
	/// <summary>
	/// Der JVERTGridNodeConverter verwandelt eine traditionelle JVERTGrid.xml in das neue Format
	/// Die traditionellen CellRange-Einträge besitzen nur Schlüssel auf die dynamischen Items.
	/// Die passenden dynamischen Items werden aus einer vkp extrahiert. Daraus wird die GridCellRangeItem-Collection erstellt.
	/// Anschliessend wird die GridCellRangeItem-Collection in eine virtuelle Grid-Struktur (m_dictVirtualGrid) konvertiert.
	/// Die Grid-Struktur wird zurueck in eine normale GridCellRangeItem-Collection konvertiert, die direkt als xml zurueckgegeben werden kann.
	/// </summary>
	[Guid("1AF5AABD-3DAC-4b1a-BC9D-51028EBDA810")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class JVERTGridNodeConverter : IJVERTGridNodeConverter
    {
        /// <summary>
        /// Dynamic lists keyed by link number: key n holds the n-th Dynamic of the input, and
        /// AdjustDynamics adds keys above the highest one. The link IDs stored in a cell's keys
        /// (positions 13, 14 and 15) are looked up here.
        /// </summary>
        protected Dictionary<int, List<XmlNode>> m_dictDynNodes = new Dictionary<int, List<XmlNode>>();
        /// <summary>
        /// Parsed CellRangeItem entries keyed by their position in the input, starting at 1.
        /// </summary>
        protected Dictionary<int, GridCellRangeItem> m_dictRangeItems = new Dictionary<int, GridCellRangeItem>();
        /// <summary>
        /// One GridCell per covered grid position, keyed by JVConvert.MakeLong(row, col); positions
        /// no range item covers have no entry.
        /// </summary>
        protected Dictionary<int, GridCell> m_dictVirtualGrid= new Dictionary<int,GridCell>();

        #region IJVERTGridNodeConvert

        /// <summary>
        /// gibt das Gridlayout im neuen Format zurueck.
		/// Im Rueckgabestring steht das neue GridLayout.
        /// </summary>
        /// <param name="sNodeXml">das Gridlayout im alten Format z.B.: &lt;Data&gt;...&lt;/Data&gt;</param>
        public string Convert(string sNodeXml)
        {
            //eigentlich sind die DynIOItems als fragment vorhanden, ich muss aber validen xml konvertieren.
            //ohne rootnode ist das xml nicht valid.

            m_dictDynNodes.Clear();
            // All shared state is reset first, so one converter instance can be reused and a later
            // call never sees dictionaries, sizes or new link keys left over from an earlier call.
            m_dictRangeItems.Clear();
            m_dictVirtualGrid.Clear();
            m_nRowCount = 0;
            m_nColCount = 0;

            // The input is wrapped in RootNode because it may hold several top-level elements.
            // Malformed input makes LoadXml throw, and nothing in this method catches the
            // exception.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml("<?xml version=\"1.0\"?>"
                          + "<RootNode>"
                          + sNodeXml
                          + "</RootNode>");

            if (xmlDoc.DocumentElement==null)
                return "";

            // The position of each Dynamic in this list, counted from 1, becomes its key. This
            // numbering is what the link IDs in the cell keys refer to, so the order must follow
            // the document.
            XmlNodeList xmlNodeDynamics = xmlDoc.DocumentElement.SelectNodes("Data/Dynamics/Dynamic");
            if (xmlNodeDynamics.Count < 1)
                return "";

            //DynamikIOItems speichern
            int nCounter = 1;
            foreach (XmlNode xmlNodeDynamic in xmlNodeDynamics)
            {
                XmlNodeList xmlNodeDynamicItems = xmlNodeDynamic.SelectNodes("DynIOItems/DynIOItem");
                List<XmlNode> listDynNodes = new List<XmlNode>();
                // For a Type "1" dynamic only its DynIOItem children are stored, each as its own
                // node. Any other dynamic is stored whole as a one-node list. A Type "1" dynamic
                // without items gets an empty list, which AdjustDynamics ignores.
                if (xmlNodeDynamic.Attributes["Type"] != null && xmlNodeDynamic.Attributes["Type"].InnerText == "1")
                {
                    foreach (XmlNode xmlNodeDynamicItem in xmlNodeDynamicItems)
                    {
                        listDynNodes.Add(xmlNodeDynamicItem);
                    }
                }
                else
                {
                    listDynNodes.Add(xmlNodeDynamic);
                }

                // The key is assigned even for an empty list, so later dynamics keep their
                // positional numbers.
                m_dictDynNodes[nCounter++] = listDynNodes;
            }


            //die altertraditionelle CellRangeItems 
            XmlNodeList xmlNodeOldRangeItems = xmlDoc.DocumentElement.SelectNodes("Data/CellRangeItems/CellRangeItem");
            // Range items are numbered from 1 in document order; only their parsed ranges and keys
            // are used from here on.
            nCounter = 1;
            foreach (XmlNode xmlNodeOldRangeItem in xmlNodeOldRangeItems)
            {
                GridCellRangeItem gridCellRangeItem = new GridCellRangeItem(xmlNodeOldRangeItem);
                m_dictRangeItems[nCounter++] = gridCellRangeItem;
            }


            //Grid virtuell aufbauen
			CreateVirtualGrid();

            //Dynamik-Links des virtuellen Gridss anpassen
			AdjustDynamics();

            
            //output erzeugen und in die xml-Node eintragen.
            string sGridRangeItems;
            string sDynamics;
            // Both strings are complete XML fragments that start with their own CellRangeItems and
            // Dynamics root elements.
            CreateOutput(out sGridRangeItems, out sDynamics);

            if (string.IsNullOrEmpty(sGridRangeItems) || string.IsNullOrEmpty(sDynamics))
                return "";

            XmlDocument xmlDoc2 = new XmlDocument();
            xmlDoc2.LoadXml("<Root>" + sGridRangeItems + sDynamics + "</Root>");
            // The new nodes are built in a separate document and must be imported before they can
            // be appended to xmlDoc.
            XmlNode xmlNodeNewRangeItems = xmlDoc.ImportNode(xmlDoc2.DocumentElement.SelectSingleNode("CellRangeItems"), true);
            XmlNode xmlNodeNewDynamics = xmlDoc.ImportNode(xmlDoc2.DocumentElement.SelectSingleNode("Dynamics"), true);
            

            XmlNode xmlNodeDataNode = xmlDoc.DocumentElement.SelectSingleNode("Data");

            //alten CellRangeItem loeschen und mit dem neuen einfuegen
            XmlNode xmlNodeOldCellRangeItemsNode = xmlDoc.DocumentElement.SelectSingleNode("Data/CellRangeItems");
            // The replacement nodes are appended, so in the result CellRangeItems and Dynamics
            // become the last children of Data, with CellRangeItems before Dynamics.
            xmlNodeDataNode.RemoveChild(xmlNodeOldCellRangeItemsNode);
            xmlNodeDataNode.AppendChild(xmlNodeNewRangeItems);

			//alten Dynamics-Node loeschen und mit dem neuen einfuegen
			XmlNode xmlNodeOldDynamicsNode = xmlDoc.DocumentElement.SelectSingleNode("Data/Dynamics");
			xmlNodeDataNode.RemoveChild(xmlNodeOldDynamicsNode);
			xmlNodeDataNode.AppendChild(xmlNodeNewDynamics);
			
			

            // The returned string still includes the RootNode wrapper added above.
            return xmlDoc.DocumentElement.OuterXml;
        }
        #endregion IJVERTGridNodeConvert

        /// <summary>
        /// Exposes the live dictionary, so callers that change it change the converter's state.
        /// </summary>
        public Dictionary<int, List<XmlNode>> DynNodes
        {
            get { return m_dictDynNodes; }
        }

        /// <summary>
        /// Exposes the live grid; GridCellRangeItem.CreateGridCells writes its cells through this
        /// property.
        /// </summary>
        public Dictionary<int, GridCell> VirtualGrid
        {
            get { return m_dictVirtualGrid; }
        }

        protected int m_nRowCount;
        /// <summary>
        /// Number of rows in the virtual grid: the highest row index any cell uses, plus one.
        /// CreateGridCells only ever raises it.
        /// </summary>
        public int RowCount { get { return m_nRowCount; } set { m_nRowCount = value; } }

        
        protected int m_nColCount;
        /// <summary>
        /// Number of columns, kept the same way as RowCount: the highest column index plus one.
        /// </summary>
        public int ColCount { get { return m_nColCount; } set { m_nColCount = value; } }


        /// <summary>
        /// Lets every range item place its cells. A position covered by more than one item keeps
        /// the GridCell of whichever item writes it last, because CreateGridCells overwrites
        /// existing entries.
        /// </summary>
        private void CreateVirtualGrid()
        {
			foreach (int nKey in m_dictRangeItems.Keys)
			{
				GridCellRangeItem gridCellRangeItem = m_dictRangeItems[nKey];
				gridCellRangeItem.CreateGridCells(this);
			}
		}

		/// <summary>
		/// For each cell that is the master of a multi-cell dynamic, links every other cell in that
		/// dynamic's range to a copy of it. Copies get the invalid range "-1,-1,-1,-1", so when the
		/// loop later reaches those cells the copies are not spread a second time. Cells are
		/// visited row by row, so a master near the top left is handled before the cells of its
		/// range.
		/// </summary>
		private void AdjustDynamics()
		{
			//VirtualGrid wird durchlaufen. Die dynamischen Items der Ranges werden auf die
			//einzelnen Zellen des Ranges verteilt.

			for (int r = 0; r < m_nRowCount; r++)
			{
				for (int c = 0; c < m_nColCount; c++)
				{
					// Positions inside RowCount x ColCount that no range item covers are traced
					// and skipped.
					if (!m_dictVirtualGrid.ContainsKey(JVConvert.MakeLong(r, c)))
					{
						Trace.TraceError("AdjustDynamics() => Invalid Cell: (" + r + "/" + c + ")\n");
						continue;
					}
					
					GridCell cell = m_dictVirtualGrid[JVConvert.MakeLong(r, c)];

					//--------------------------------------------------------------
					//DynIO-LinkID

					//hat die Zelle ein DynIO-Item?
					if (cell.DynIOLinkID > 0)
					{
						//alle dynamischen DynIO-Items holen
						List<XmlNode> dynNodes = null;
						// A link ID with no matching Dynamic is only traced; the cell then
						// contributes no IO copies.
						if (!m_dictDynNodes.ContainsKey(cell.DynIOLinkID))
						{
							Trace.TraceError("AdjustDynamics() => Invalid DynIOLinkID: " + cell.DynIOLinkID + "\n");
						}
						else
							dynNodes = m_dictDynNodes[cell.DynIOLinkID];

						if (dynNodes != null && dynNodes.Count > 0)
						{
							//alle dynamischen DynIO-Items durchlaufen
							int nCounter = 0;
							// The loop runs over a snapshot of the list because clientNodes below
							// can be this same list when the client cell shares the master's link
							// ID. Appending to the list being enumerated would make the foreach
							// throw.
							foreach (XmlNode dynNode in dynNodes.ToList())
							{
								//sein Range holen
								Range range = new Range(dynNode);

								//ist Range gueltig und gilt er fuer mehr als eine Zelle?
								if (range.IsValid && !range.IsSingleCell)
								{
									//durchlaufe alle Zellen im range
									for (int nColBound = range.StartCol; nColBound <= range.EndCol; nColBound++)
									{
										for (int nRowBound = range.StartRow; nRowBound <= range.EndRow; nRowBound++)
										{
											//die aktuelle Zelle bleibt wie sie ist
											if (nRowBound == r && nColBound == c)
												continue;

											// A range can reach outside the cells the range items
											// created; such positions are traced and skipped.
											if (!m_dictVirtualGrid.ContainsKey(JVConvert.MakeLong(nRowBound, nColBound)))
											{
												Trace.TraceError("AdjustDynamics() => Invalid ClientCell:  (" + nRowBound + "/" + nColBound + ")\n");
												continue;
											}

											GridCell clientCell = m_dictVirtualGrid[JVConvert.MakeLong(nRowBound, nColBound)];

											//hat die angebundene Zelle bereits ein DynIOItem
											//dann fuege das neue, dynamische Master-DynIOItem ein.
											if (clientCell.DynIOLinkID > 0)
											{
												// A client cell with a dangling IO link is traced
												// and gets no copy.
												if (!m_dictDynNodes.ContainsKey(clientCell.DynIOLinkID))
												{
													Trace.TraceError("AdjustDynamics() => Invalid DynamikLink (" + clientCell.DynIOLinkID + ") for ClientCell:  (" + nRowBound + "/" + nColBound + ")\n");
													continue;
												}

												List<XmlNode> clientNodes = m_dictDynNodes[clientCell.DynIOLinkID];
												// A client that already has IO items gets a deep
												// copy appended to its own list. RangeMaster "1|r,c"
												// points the copy back to the master cell;
												// RangeMaster can read it back as sub item 1 and
												// master cell (r, c).
												XmlNode clientNode = dynNode.CloneNode(true);
												XmlUtils.SetPropertyValue(clientNode, "Range", "-1,-1,-1,-1", false);
												XmlUtils.SetPropertyValue(clientNode, "RangeMaster", "1|" + r + "," + c, false);
												// ID and Name continue the numbering of the client's
												// list: for a list of 2 items the copy becomes ID 3
												// and Name DynIO3.
												XmlUtils.WriteAttribute(clientNode, "ID", (clientNodes.Count + 1).ToString());
												XmlUtils.WriteAttribute(clientNode, "Name", "DynIO" + (clientNodes.Count + 1));

												clientNodes.Add(clientNode);
											}
											//Neues DynIOItem erzeugen und dinsprechend aendern
											else
											{
												//das aktuelle dynIOItem erzeugt eine neue Instanz
												XmlNode clientNode = dynNode.CloneNode(true);
												XmlUtils.SetPropertyValue(clientNode, "Range", "-1,-1,-1,-1", false);
												XmlUtils.SetPropertyValue(clientNode, "RangeMaster", "1|" + r + "," + c, false);

                                                // Kann ja nichts mehr gelöscht werden
												int nMax = 1;
												// New key is the highest existing key plus one (at
												// least 1). For keys 1, 2 and 3, nMax ends at 4, so
												// keys stay contiguous, which CreateOutput relies on
												// when it walks keys from 1 upward.
												foreach (int key in m_dictDynNodes.Keys)
												{
													if (nMax <= key)
														nMax = key + 1;
												}


												List<XmlNode> listDynNodes = new List<XmlNode>();
												listDynNodes.Add(clientNode);

												// Each client without IO items gets its own new key,
												// even when several clients copy the same master.
												m_dictDynNodes[nMax] = listDynNodes;

												clientCell.DynIOLinkID = nMax;
											}
										}
									}
								}

								nCounter++;
							}
						}
					}
					//--------------------------------------------------------------
					//DynColor-LinkID
                    if (cell.DynColorChangeLinkID > 0)
                    {
                        //alle dynamischen DynIO-Items holen
                        List<XmlNode> dynNodes = null;
                        // Color dynamics are whole Dynamic nodes; only the first node of the list
                        // is spread, and its range comes from the node's Range attribute.
                        if (!m_dictDynNodes.ContainsKey(cell.DynColorChangeLinkID))
                        {
                            Trace.TraceError("AdjustDynamics() => Invalid DynColorChangeLinkID: " + cell.DynColorChangeLinkID + "\n");
                        }
                        else
                            dynNodes = m_dictDynNodes[cell.DynColorChangeLinkID];

                        if (dynNodes != null && dynNodes.Count > 0)
                        {
                            //Color-DynIO-Items sind im Gegensatz zu IO-Items immer als DynamicXml-Node ohne weiter-
                            //führende subnodes vorhanden. Dadurch besitzt ein color-dynItem auch genau einen Eintrag in dem JVMap.
                            XmlNode dynNode = dynNodes[0];

                            //sein Range holen
                            Range range = new Range(dynNode);

                            //ist Range gueltig und gilt er fuer mehr als eine Zelle?
                            if (range.IsValid && !range.IsSingleCell)
                            {
                                //durchlaufe alle Zellen im range
                                for (int nColBound = range.StartCol; nColBound <= range.EndCol; nColBound++)
                                {
                                    for (int nRowBound = range.StartRow; nRowBound <= range.EndRow; nRowBound++)
                                    {
                                        //die aktuelle Zelle bleibt wie sie ist
                                        if (nRowBound == r && nColBound == c)
                                            continue;

                                        if (!m_dictVirtualGrid.ContainsKey(JVConvert.MakeLong(nRowBound, nColBound)))
                                        {
                                            Trace.TraceError("AdjustDynamics() => Invalid ClientCell:  (" + nRowBound + "/" + nColBound + ")\n");
                                            continue;
                                        }

                                        GridCell clientCell = m_dictVirtualGrid[JVConvert.MakeLong(nRowBound, nColBound)];

										// Client cells that already have a color link keep it;
										// only unlinked cells are linked to a copy.
										if (clientCell.DynColorChangeLinkID == 0)
										{
											//das aktuelle dynIOItem erzeugt eine neue Instanz
											XmlNode clientNode = dynNode.CloneNode(true);
                                            // The copy keeps the master's position in
                                            // FirstCellOfRange. All clients of one master
                                            // therefore produce identical XML, and FindSameDynNode
                                            // lets them share one key instead of one key per cell.
                                            XmlUtils.WriteAttribute(clientNode, "Range", "-1,-1,-1,-1");
                                            XmlUtils.WriteAttribute(clientNode, "FirstCellOfRange", r + "," + c);
                                            // Example: for a range "0,0,0,2" with master (0,0),
                                            // cell (0,1) finds no match and creates key N; cell
                                            // (0,2) then finds the copy under N and reuses it.
                                            int result = FindSameDynNode(clientNode);
                                            if (result < 0)
                                            {
												// Kann ja nichts mehr gelöscht werden
                                                foreach (int key in m_dictDynNodes.Keys)
                                                {
                                                    // result starts at -1, so this yields the highest
                                                    // key plus one; the master's own key is always
                                                    // present, so the dictionary is never empty here.
                                                    if (result <= key)
                                                        result = key + 1;
                                                }


                                                List<XmlNode> listDynNodes = new List<XmlNode>();
                                                listDynNodes.Add(clientNode);

                                                m_dictDynNodes[result] = listDynNodes;
                                            }

                                            // The client gets either the shared existing key or
                                            // the new one.
                                            clientCell.DynColorChangeLinkID = result;
                                        }
                                    }
                                }
                            }
                        }
                    }
					//--------------------------------------------------------------
					//DynVisibility-LinkID
                    if (cell.DynVisibilityLinkID > 0)
                    {
                        //alle dynamischen DynIO-Items holen
                        List<XmlNode> dynNodes = null;
                        if (!m_dictDynNodes.ContainsKey(cell.DynVisibilityLinkID))
                        {
                            Trace.TraceError("AdjustDynamics() => Invalid DynVisibilityLinkID: " + cell.DynVisibilityLinkID + "\n");
                        }
                        else
                            dynNodes = m_dictDynNodes[cell.DynVisibilityLinkID];

                        if (dynNodes != null && dynNodes.Count > 0)
                        {
                            //Visibility-DynIO-Items sind im Gegensatz zu IO-Items immer als DynamicXml-Node ohne weiter-
                            //führende subnodes vorhanden. Dadurch besitzt ein Visiblity-dynItem auch genau einen Eintrag in dem JVMap.
                            foreach (XmlNode dynNode in dynNodes)
                            {
                                //sein Range holen
                                Range range = new Range(dynNode);

                                //ist Range gueltig und gilt er fuer mehr als eine Zelle?
                                if (range.IsValid && !range.IsSingleCell)
                                {
                                    //durchlaufe alle Zellen im range
                                    for (int nColBound = range.StartCol; nColBound <= range.EndCol; nColBound++)
                                    {
                                        for (int nRowBound = range.StartRow; nRowBound <= range.EndRow; nRowBound++)
                                        {
                                            //die aktuelle Zelle bleibt wie sie ist
                                            if (nRowBound == r && nColBound == c)
                                                continue;

                                            if (!m_dictVirtualGrid.ContainsKey(JVConvert.MakeLong(nRowBound, nColBound)))
                                            {
                                                Trace.TraceError("AdjustDynamics() => Invalid ClientCell:  (" + nRowBound + "/" + nColBound + ")\n");
                                                continue;
                                            }

                                            GridCell clientCell = m_dictVirtualGrid[JVConvert.MakeLong(nRowBound, nColBound)];

											// Visibility works like color, except that every node
											// of the linked list is spread, not only the first
											// one. A client already linked keeps its link, so
											// after the first node links it, later nodes leave it
											// alone.
											if (clientCell.DynVisibilityLinkID == 0)
											{
												//das aktuelle dynIOItem erzeugt eine neue Instanz
												XmlNode clientNode = dynNode.CloneNode(true);
                                                XmlUtils.WriteAttribute(clientNode, "Range", "-1,-1,-1,-1");
                                                XmlUtils.WriteAttribute(clientNode, "FirstCellOfRange", r + "," + c);

                                                // Identical copies share one key, as for color.
                                                int result = FindSameDynNode(clientNode);
                                                if (result < 0)
                                                {
                                                    foreach (int key in m_dictDynNodes.Keys)
                                                    {
                                                        if (result <= key)
                                                            result = key + 1;
                                                    }


                                                    List<XmlNode> listDynNodes = new List<XmlNode>();
                                                    listDynNodes.Add(clientNode);

                                                    m_dictDynNodes[result] = listDynNodes;
                                                }

                                                clientCell.DynVisibilityLinkID = result;

                                            }
                                        }
                                    }
                                }

                            }//foreach
                        }
                    }
				}
			}
		}

        /// <summary>
        /// Returns the first key whose list holds exactly one node with the same OuterXml as
        /// newDynNode, or -1 if none does. Lists with several nodes are Type "1" IO lists and are
        /// never matched. An original input dynamic with identical XML would match too.
        /// </summary>
        private int FindSameDynNode(XmlNode newDynNode)
        {
            foreach (int key in m_dictDynNodes.Keys)
            {
                // The comparison is on exact serialized text, so any difference in attribute order
                // or whitespace prevents a match.
                List<XmlNode> dynList = m_dictDynNodes[key];

                // es kann nur eine Node in der Liste sein, sonst ist es schon eine neue codierte Dynamic
	            if (dynList.Count == 1)
                {
                    XmlNode orgDynNode = dynList[0];
                    if (orgDynNode.OuterXml == newDynNode.OuterXml)
                        return key;
                }
            }

            return -1;
        }

		/// <summary>
		/// Builds the output XML from the adjusted grid and dictionary. Each column is scanned top
		/// to bottom, and vertically consecutive cells with equal RangeData are merged into one
		/// single-column range. Example: column 0 with rows 0 to 2 equal and row 3 different gives
		/// "0,0,2,0" and "3,0,3,0".
		/// </summary>
		private void CreateOutput(
			out string sGridRangeItems, 
			out string sDynamics
		)
		{
			List<GridCellRangeItem> listGridCellRangeItems = new List<GridCellRangeItem>();

			bool bBreak = false;
			// The loops run one index past RowCount and ColCount. Their final iteration always
			// sets bBreak, so the while body runs exactly once.
			while (!bBreak)
			{
				for (int c = 0; c <= m_nColCount; c++)
				{
					// An empty value means no run has started in this column yet; RangeData always
					// has at least 16 entries, so a started run is never empty.
					string sPreviousRangeData = "";
					Range range = new Range();

					for (int r = 0; r <= m_nRowCount; r++)
					{
						// A position without a cell is skipped without ending the current run, so
						// equal cells above and below it merge into one range that spans it.
						if (m_dictVirtualGrid.ContainsKey(JVConvert.MakeLong(r, c)))
						{
							GridCell cell = m_dictVirtualGrid[JVConvert.MakeLong(r, c)];
							string sRangeData = cell.RangeData;
							// The first cell found in the column starts a run covering only
							// itself.
							if (string.IsNullOrEmpty(sPreviousRangeData))
							{
								sPreviousRangeData = sRangeData;
								range = new Range();
								range.StartRow = r;
								range.StartCol = c;
								range.EndRow = r;
								range.EndCol = c;
							}
							else if (sPreviousRangeData == sRangeData)
							{
								// An equal cell extends the run downward; EndCol stays the same
								// column.
								range.EndRow = r;
								range.EndCol = c;
							}
							else
							{
								// A different cell closes the current run as a new range item and
								// starts the next run at this cell.
								listGridCellRangeItems.Add(new GridCellRangeItem(sPreviousRangeData, range));

								sPreviousRangeData = sRangeData;
								range = new Range();
								range.StartRow = r;
								range.StartCol = c;
								range.EndRow = r;
								range.EndCol = c;

							}
						}

						if (r == m_nRowCount && c == m_nColCount)
						{
							bBreak = true;
						}
					}

					// The run still open at the bottom of the column is flushed here, so runs
					// never continue into the next column.
					if (!string.IsNullOrEmpty(sPreviousRangeData) && range.IsValid)
					{
						listGridCellRangeItems.Add(new GridCellRangeItem(sPreviousRangeData, range));
					}
				}
			}

			
			StringBuilder _sbGridCellRangeItems = new StringBuilder();
			_sbGridCellRangeItems.Append("<CellRangeItems>");

			foreach (GridCellRangeItem gridCellRangeItem in listGridCellRangeItems)
			{
				// Range items are written in the order found, column by column and top to bottom
				// within each column.
				_sbGridCellRangeItems.Append(gridCellRangeItem.toXml());
			}

			_sbGridCellRangeItems.Append("</CellRangeItems>");
			sGridRangeItems = _sbGridCellRangeItems.ToString();


			StringBuilder sbDynamics = new StringBuilder("<Dynamics>");
			{
				// Keys are written from 1 upward and writing stops at the first missing key, so
				// the position of each written Dynamic matches the key that cell links refer to.
				int key = 1;
				while (m_dictDynNodes.ContainsKey(key))
				{
					List<XmlNode> listDynNodes = m_dictDynNodes[key];
					bool bInclosed = false;
					bool bClosing = true;
					foreach (XmlNode dynNode in listDynNodes)
					{
						// IO item lists are wrapped once in a Type "1" Dynamic with a DynIOItems
						// element; whole Dynamic nodes are written as they are.
						if (dynNode.Name == "DynIOItem")
						{
							if (bClosing)
							{
								bClosing = false;
								bInclosed = true;
								sbDynamics.Append("<Dynamic Type=\"1\"><DynIOItems>");
							}
						}
						sbDynamics.Append(dynNode.OuterXml);
					}

					if (bInclosed)
						sbDynamics.Append("</DynIOItems></Dynamic>");

					key++;
				}

				sbDynamics.Append("</Dynamics>");


				sDynamics = sbDynamics.ToString();

			}

		}

	}


	/// <summary>
	/// One position of the virtual grid. It holds its own copies of the three link IDs, taken from
	/// its range item when created, so AdjustDynamics can relink single cells without touching the
	/// other cells of the item.
	/// </summary>
	[ComVisible(false)]
	public class GridCell
	{
		protected GridCellRangeItem m_RangeItem = null;

		/// <summary>
		/// Link IDs of 0 mean no link; AdjustDynamics only handles values above 0.
		/// </summary>
		protected int m_nDynIOLinkID = 0;
		protected int m_nDynVisibilityLinkID = 0;
		protected int m_nDynColorChangeLinkID = 0;

		protected int m_nRow =-1;
		protected int m_nCol = -1;
		
		public GridCell(int nRow, int nCol, GridCellRangeItem RangeItem)
		{
			m_nRow = nRow;
			m_nCol = nCol;

			m_RangeItem = RangeItem;
			m_nDynIOLinkID = m_RangeItem.DynIOLinkID ;
			m_nDynVisibilityLinkID = m_RangeItem.DynVisibilityLinkID;
			m_nDynColorChangeLinkID = m_RangeItem.DynColorChangeLinkID;
		}
		public int DynIOLinkID 
		{
			get {return m_nDynIOLinkID;}
			set {m_nDynIOLinkID = value;}
		}
        public int DynColorChangeLinkID
		{
			get { return m_nDynColorChangeLinkID; }
            set { m_nDynColorChangeLinkID = value; }
		}
		public int DynVisibilityLinkID 
		{
			get { return m_nDynVisibilityLinkID; }
            set { m_nDynVisibilityLinkID = value; }
		}

		/// <summary>
		/// Builds the key string that CreateOutput compares and then parses back. It pads the
		/// shared range item's key list with zeros to 16 entries, overwrites positions 13 to 15
		/// with this cell's link IDs, and joins all entries with "|". The item's list is changed in
		/// place, but the string is built right away, so each call returns this cell's values. For
		/// a list of 14 keys, two zeros are appended before the link IDs are written.
		/// </summary>
		public string RangeData
		{
			get
			{
				//update of dynkeys
				while (m_RangeItem.Keys.Count < 16)
					m_RangeItem.Keys.Add(0);
				m_RangeItem.Keys[13] = m_nDynIOLinkID;
				m_RangeItem.Keys[14] = m_nDynColorChangeLinkID;
				m_RangeItem.Keys[15] = m_nDynVisibilityLinkID;

				StringBuilder sb = new StringBuilder();
				foreach (int n in m_RangeItem.Keys)
				{
					if (sb.Length > 0)
						sb.Append("|");

					sb.Append(n);
				}

				return sb.ToString();
			}
		}
	}

	/// <summary>
	/// One CellRangeItem: a list of rectangular ranges sharing one key list. It is built either
	/// from an input XML node or, in CreateOutput, from a single range and a key string, and toXml
	/// writes it back in the same form.
	/// </summary>
	[ComVisible(false)]
	public class GridCellRangeItem
	{
		protected XmlNode m_xmlNode = null;
		protected List<Range> m_listRanges = new List<Range>();
		protected List<int> m_listKeys = new List<int>();

		public GridCellRangeItem(string sKeys, Range range)
		{
			m_xmlNode = null;
			AddRange(range);
			SetKeys(sKeys);
		}

		/// <summary>
		/// Reads Range1, Range2 and so on until the first attribute that is missing or empty, so
		/// numbering must have no gaps. Invalid ranges are dropped, but counting continues past
		/// them. A null node leaves the item with no ranges and no keys.
		/// </summary>
		public GridCellRangeItem(XmlNode node)
		{
			m_xmlNode = node;

			if (m_xmlNode == null)
				return;

			int nCounter=1;
			while (true)
			{
				//<CellRangeItem Range1="0,1,8,8" >
				string sRange = XmlUtils.ReadAttribute(m_xmlNode, "Range" + nCounter);
				if (string.IsNullOrEmpty(sRange))
					break;

				nCounter++;
				Range range = new Range(sRange);
				if (range.IsValid)
					m_listRanges.Add(range);
			}

			//Keys
			string[] arKeys = node.InnerText.Split('|');
			foreach (string s in arKeys)
			{
				m_listKeys.Add(JVConvert.toInt( s));
			}
		}

		/// <summary>
		/// Creates one new GridCell per covered position, overwriting any cell already there, and
		/// grows the parent's RowCount and ColCount. Example: range "0,1,8,8" covers rows 0 to 8
		/// and columns 1 to 8, so both counts become at least 9. A range whose start lies after its
		/// end creates no cells.
		/// </summary>
		public void CreateGridCells(JVERTGridNodeConverter parent)
		{
			foreach (Range range in m_listRanges)
			{
				for (int nRow = range.StartRow; nRow <= range.EndRow; nRow++)
				{
					for (int nCol = range.StartCol; nCol <= range.EndCol; nCol++)
					{
						GridCell cell = new GridCell(nRow, nCol, this);
						parent.VirtualGrid[JVConvert.MakeLong(nRow, nCol)] = cell;
						if (nRow+1 > parent.RowCount) parent.RowCount = nRow+1;
						if (nCol+1 > parent.ColCount) parent.ColCount = nCol+1;
					}
				}			
			}
		}

		/// <summary>
		/// Link IDs sit at key positions 13 (IO), 14 (color) and 15 (visibility); a shorter key
		/// list yields 0, meaning no link.
		/// </summary>
		public int DynIOLinkID 
		{
			get 
			{
				if (m_listKeys.Count > 13)
					return m_listKeys[13];

				return 0; //bzw keiner kann mit -1 nichts anfangen
			}
		}

		public int DynColorChangeLinkID
		{
			get 
			{
				if (m_listKeys.Count > 14)
					return m_listKeys[14];

				return 0;
			}
		}
		public int DynVisibilityLinkID 
		{
			get 
			{
				if (m_listKeys.Count > 15)
					return m_listKeys[15];

				return 0;
			}
		}

		public List<int> Keys
		{
			get
			{
				return m_listKeys;
			}
			set { m_listKeys = value; }
		}

		public void AddRange(Range range)
		{
			m_listRanges.Add(range);
		}

		/// <summary>
		/// Replaces all keys with the "|"-separated values of sKeys, each converted by
		/// JVConvert.toInt.
		/// </summary>
		public void SetKeys(string sKeys)
		{
			m_listKeys.Clear();

			string[] arKeys = sKeys.Split('|');

			foreach (string n in arKeys)
			{
				m_listKeys.Add(JVConvert.toInt(n));
			}
		}

		/// <summary>
		/// Writes Range1, Range2 and so on from the ranges and the keys joined by "|" as text, the
		/// form the XmlNode constructor reads.
		/// </summary>
		public string toXml()
		{
			int nCount = 1;
			StringBuilder sb = new StringBuilder("<CellRangeItem ");
			foreach (Range range in m_listRanges)
			{
				sb.AppendFormat("Range{0}=\"{1}\" ",nCount++,range.ToString());
			}
			sb.Append(">");

			nCount=0;
			foreach (int n in m_listKeys)
			{
				if (nCount>0)
					sb.Append("|");

				sb.Append(n);
				nCount++;
			}
			
			sb.Append("</CellRangeItem>");
			return sb.ToString();
		}
	}


	/// <summary>
	/// A rectangle of cells given as start and end cell; the text form is
	/// "startRow,startCol,endRow,endCol". A default Range has all four values at -1 and is invalid
	/// until they are set.
	/// </summary>
	[DebuggerDisplay("StartRow={StartRow}, StartCol={StartCol}, EndRow={EndRow}, EndCol={EndCol}")]
	[ComVisible(false)]
	public class Range
	{
		protected Cell m_nCellStart = new Cell();
		protected Cell m_nCellEnd = new Cell();

		public Range()
		{
		}
		/// <summary>
		/// Input with fewer than four comma-separated parts leaves the range invalid; parts after
		/// the fourth are ignored.
		/// </summary>
		public Range(string sRange)
		{
			if (string.IsNullOrEmpty(sRange))
				return;

			string[] arValues = sRange.Split(',');
			if (arValues.Length < 4)
				return;

			short sStartRow;
			short sStartCol;
			short sEndRow;
			short sEndCol;

			sStartRow = JVConvert.toInt16(arValues[0]);
			sStartCol = JVConvert.toInt16(arValues[1]);
			sEndRow = JVConvert.toInt16(arValues[2]);
			sEndCol = JVConvert.toInt16(arValues[3]);

			m_nCellStart.SetCell(sStartRow, sStartCol);
			m_nCellEnd.SetCell(sEndRow, sEndCol);
		}

		/// <summary>
		/// A DynIOItem keeps its range in a property read by XmlUtils.GetPropertyValue; any other
		/// node, such as a whole Dynamic, keeps it in a Range attribute. A missing or short value
		/// leaves the range invalid.
		/// </summary>
		public Range(XmlNode node)
		{
			if (node == null)
				return;

			//dynIOItem
			string sVal = "";
			if (node.Name == "DynIOItem")
			{
				sVal = XmlUtils.GetPropertyValue(node, "Range");
			}
			//DynamicNode
			else
			{
				sVal = XmlUtils.ReadAttribute(node, "Range");
			}

			if (string.IsNullOrEmpty(sVal))
				return;

			//--
			string[] arValues = sVal.Split(',');
			if (arValues.Length < 4)
				return;

			short sStartRow;
			short sStartCol;
			short sEndRow;
			short sEndCol;

			sStartRow = JVConvert.toInt16(arValues[0]);
			sStartCol = JVConvert.toInt16(arValues[1]);
			sEndRow = JVConvert.toInt16(arValues[2]);
			sEndCol = JVConvert.toInt16(arValues[3]);

			m_nCellStart.SetCell(sStartRow, sStartCol);
			m_nCellEnd.SetCell(sEndRow, sEndCol);
		}

		/// <summary>
		/// Valid only when all four values are 0 or more; this is why the copies marked
		/// "-1,-1,-1,-1" are never spread again.
		/// </summary>
		public bool IsValid
		{
			get { return m_nCellStart.IsValid && m_nCellEnd.IsValid; }
		}
		public int StartRow
		{
			get { return m_nCellStart.Row; }
			set { m_nCellStart.Row = value; }
		}
		public int StartCol
		{
			get { return m_nCellStart.Col; }
			set { m_nCellStart.Col = value; }
		}
		public int EndRow
		{
			get { return m_nCellEnd.Row; }
			set { m_nCellEnd.Row = value; }
		}
		public int EndCol
		{
			get { return m_nCellEnd.Col; }
			set { m_nCellEnd.Col = value; }
		}
		public bool IsSingleCell
		{
			get { return StartRow == EndRow && StartCol == EndCol; }
		}

		/// <summary>
		/// Writes the four values in the same order the string constructor reads them.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0},{1},{2},{3}", StartRow, StartCol, EndRow, EndCol);
		}
	}

	/// <summary>
	/// A row and column pair; -1 in either part marks it invalid, which is also the default.
	/// </summary>
	[DebuggerDisplay("Row={Row}, Col={Col}")]
	[ComVisible(false)]
	public class Cell
	{
		protected int m_nRow = -1;
		protected int m_nCol = -1;

		public Cell()
		{
		}

        public Cell(int nRow, int nCol)
        {
            m_nRow = JVConvert.toInt(nRow);
            m_nCol = JVConvert.toInt(nCol);
        }

		/// <summary>
		/// Parses "row,col"; fewer than two parts leave the cell at -1,-1.
		/// </summary>
		public Cell(string sCell)
		{
			if (string.IsNullOrEmpty(sCell))
				return;

			string[] arValue = sCell.Split(',');
			if (arValue.Length < 2)
				return;

            m_nRow = JVConvert.toInt(arValue[0]);
            m_nCol = JVConvert.toInt(arValue[1]);
		}		
		
		public void SetCell(int nRow, int nCol)
		{
			m_nRow = nRow;
			m_nCol = nCol;
		}

		public bool IsValid
		{
			get { return m_nRow > -1 && m_nCol > -1; }
		}
		public int Row
		{
			get { return m_nRow; }
			set { m_nRow = value; }
		}
		public int Col
		{
			get { return m_nCol; }
			set { m_nCol = value; }
		}
	}

	/// <summary>
	/// Reads the RangeMaster property that AdjustDynamics writes on IO copies as
	/// "subItemId|row,col". A missing property leaves sub item -1 and master cell -1,-1.
	/// </summary>
	[ComVisible(false)]
	public class RangeMaster
	{
		protected int m_nDynIOSubItemID = -1;
		protected Cell m_MasterCell = new Cell(-1, -1);

		public RangeMaster(XmlNode node)
		{
			string sVal = XmlUtils.GetPropertyValue(node, "RangeMaster");
			if (string.IsNullOrEmpty(sVal))
				return;

			// Only the parts that are present are read, so a value without "|" sets the sub item
			// and leaves the master cell invalid.
			string[] arVal = sVal.Split('|');

			if (arVal.Length > 0)
			{
				m_nDynIOSubItemID = MyConvert.toInteger(arVal[0]);
			}
			if (arVal.Length > 1)
			{
				m_MasterCell = new Cell(arVal[1]);
			}
		}

		public int DynIOSubItemID
		{
			get { return m_nDynIOSubItemID; }
			set { m_nDynIOSubItemID = value; }
		}
		public Cell MasterCell
		{
			get { return m_MasterCell; }
			set { m_MasterCell = value; }
		}
	}
}
