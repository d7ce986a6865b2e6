/*
 * Turns an XML object pool into compiled screen objects and writes them out as grouped
 * collections. A constructor loads or adopts the XML document, and falls back to an empty pool
 * root when there is none. DoExecute indexes every Objects/Object node by its JVS-ID and builds
 * each object once through LoadObject. It then lets masks, soft key masks and the working set run
 * Create, and passes the highest RID on to create alarm dialog controls. Each built object sits in
 * an RID-keyed dictionary plus one category list, and GetObjectByID builds on demand from the
 * indexed nodes, so objects can be requested in any order. SaveObjects and SaveMasks write those
 * lists, while Arc and Button serialize their own property sheet values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Linq;
using Solnolia.Common.Components;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERCompilerDotNet.Events;
using Solnolia.JVERCompilerDotNet.Macros;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
	/// <summary>
	/// Manages and creates the objects in a screen
	/// </summary>
	public class ObjectCompiler
	{
		/// <summary>
		/// Set in each constructor with this instance and exposed read-only through
		/// MacroCmdFactory.
		/// </summary>
		MacroCommandFactory m_MacroCmdFactory = null;
		public MacroCommandFactory MacroCmdFactory { get { return m_MacroCmdFactory; } }

		// we assume the max number of temporary line color is 500, max leftover cases is 100.
		protected int m_nNextTempLineStyleID = 24999;	// from 25000 to 24500
		/// <summary>
		/// Hands out descending IDs down to a floor. The first call returns 24999, the next 24998,
		/// and so on until the call returning 24501 leaves the counter at 24500. From then on every
		/// call returns 24500 without decrementing, so there are 500 distinct values and the last
		/// one repeats.
		/// </summary>
		public int GetNextTempLineStyleID
		{
			get
			{
				if (m_nNextTempLineStyleID <= 24500)
				{
					return 24500;
				}
				return m_nNextTempLineStyleID--;
			}
		}

		// we assume the max number of temporary fill color is 500, max leftover cases is 100.
		protected int m_nNextTempFillStyleID = 25999;	// from 26000 to 25500
		/// <summary>
		/// Works like GetNextTempLineStyleID on its own counter: 25999, 25998 and so on down to
		/// 25500, which is then returned on every later call.
		/// </summary>
		public int GetNextTempFillStyleID
		{
			get
			{
				if (m_nNextTempFillStyleID <= 25500)
				{
					return 25500;
				}
				return m_nNextTempFillStyleID--;
			}
		}

		/// <summary>
		/// Both constructors leave this non-null, and DoExecute and DoCompileMacrosOnly read every
		/// Objects/Object node beneath it.
		/// </summary>
		public System.Xml.XmlElement m_xmlRoot = null;

		/// <summary>
		/// The XmlDocument constructor replaces this with the caller's document; the instance
		/// created here is used only by the file constructor.
		/// </summary>
		protected System.Xml.XmlDocument m_xmlDoc = new XmlDocument();

		protected List<Event> m_listEvents = new List<Event>();
		/// <summary>
		/// LoadObject fills this with each valid macro and SaveObjects writes it;
		/// DoCompileMacrosOnly clears it first.
		/// </summary>
		protected List<Object> m_listMacros = new List<Object>();
		protected List<Object> m_listMask = new List<Object>();
		protected List<Object> m_listSoftKeyMask = new List<Object>();

		protected List<Object> m_listNumberVariables = new List<Object>();
		protected List<Object> m_listStringVariables = new List<Object>();

		/// <summary>
		/// LoadObject, AddLineStyle and the alarm dialog step append every valid object here,
		/// except the working set.
		/// </summary>
		protected List<Object> m_listObjects = new List<Object>();
		/// <summary>
		/// Maps each RID to its built object. It doubles as the load-once cache checked by
		/// LoadObject and GetObjectByID, and its sorted keys give Objects its ascending order.
		/// </summary>
		protected SortedDictionary<int, Object> m_dictObjects = new SortedDictionary<int, Object>();
		/// <summary>
		/// Maps each RID to its source node and is filled only by DoExecute. GetObjectByID uses it
		/// to build a requested object that has not been loaded yet.
		/// </summary>
		protected SortedDictionary<int, XmlNode> m_dictObjectID2XMLNodes = new SortedDictionary<int, XmlNode>();

		protected List<Object> m_listLineStyles = new List<Object>();
		protected List<Object> m_listFillStyles = new List<Object>();
		protected List<Object> m_listFonts = new List<Object>();
		/// <summary>
		/// Holds every shape, output control, button and other screen item in load order, including
		/// alarm dialog controls; SaveObjects writes it as the Controls collection.
		/// </summary>
		protected List<Object> m_listControls = new List<Object>();

		protected WorkingSet m_WorkingSet = null;

		/// <summary>
		/// Each constructor overwrites this, so This returns the most recently constructed
		/// compiler.
		/// </summary>
		public static ObjectCompiler m_This = null;
		public static ObjectCompiler This
		{
			get
			{
				return m_This;
			}
		}

		/// <summary>
		/// Loads the pool from sFile when the file exists, and a load failure logs error 2101 with
		/// the path. When the file is missing or fails to load, the empty pool root is used
		/// instead.
		/// </summary>
		public ObjectCompiler(Compiler compiler, String sFile)
		{
			m_This = this;

			Compiler = compiler;

			m_MacroCmdFactory = new MacroCommandFactory(this);

			// Resetting both counters means each new compiler hands out temporary IDs from the top
			// of its ranges again.
			m_nNextTempLineStyleID = 24999;	// from 25000 to 24500
			m_nNextTempFillStyleID = 25999;	// from 26000 to 25500

			// Load from file
			if (File.Exists(sFile))
			{
				try
				{
					m_xmlDoc.Load(sFile);
					m_xmlRoot = m_xmlDoc.DocumentElement;
				}
				catch (Exception ex)
				{
					Trace.TraceError(ex.Message);
					ErrorLogger.Log(2101, 0, sFile);
				}
			}

			// 如果文件存在也不对，则生成空的文件判断。
			if (m_xmlRoot == null)
			{
				m_xmlDoc.LoadXml("<JetView-ObjectPool></JetView-ObjectPool>");
				m_xmlRoot = m_xmlDoc.DocumentElement;
			}
		}

		/// <summary>
		/// Takes the caller's document instance itself, not a copy. A null document, or one without
		/// a root element, is replaced by an empty pool.
		/// </summary>
		public ObjectCompiler(Compiler compiler, System.Xml.XmlDocument xmlDoc)
		{
			m_This = this;

			Compiler = compiler;

			m_MacroCmdFactory = new MacroCommandFactory(this);

			m_nNextTempLineStyleID = 24999;	// from 25000 to 24500
			m_nNextTempFillStyleID = 25999;	// from 26000 to 25500

			if (xmlDoc == null || xmlDoc.DocumentElement == null)
			{
				m_xmlDoc.LoadXml("<JetView-ObjectPool></JetView-ObjectPool>");
				m_xmlRoot = m_xmlDoc.DocumentElement;
			}
			else
			{
				m_xmlDoc = xmlDoc;
				m_xmlRoot = m_xmlDoc.DocumentElement;
			}
		}

		/// <summary>
		/// Both constructors set m_xmlRoot, so this turns false only if the public field is cleared
		/// later.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return (m_xmlRoot != null) ? true : false;
			}
		}
		public System.Xml.XmlElement XmlRoot
		{
			get
			{
				return m_xmlRoot;
			}
		}

		public Compiler Compiler
		{
			get;private set;
		}

		/// <summary>
		/// Builds a new list on every call, in ascending RID order, so changing the result does not
		/// affect the compiler.
		/// </summary>
		public List<Object> Objects
		{
			get
			{
				List<Object> objects = new List<Object>();
				foreach (int rid in m_dictObjects.Keys)
				{
					objects.Add(m_dictObjects[rid]);
				}
				return objects;
			}
		}
		/// <summary>
		/// Returns the live list, so anything a caller adds here is also written by SaveObjects.
		/// </summary>
		public List<Object> Controls
		{
			get
			{
				return m_listControls;
			}
		}
		/// <summary>
		/// Uses an exact type test, so an object whose runtime type only derives from Macro is left
		/// out; null entries are skipped.
		/// </summary>
		public List<Macro> Macros
		{
			get
			{
				List<Macro> listMacros = new List<Macro>();
				foreach (Object obj in m_listMacros)
				{
					if (obj != null && obj.GetType() == typeof(Macro))
					{
						listMacros.Add((Macro)obj);
					}
				}
				return listMacros;
			}
		}

		public List<Object> Masks
		{
			get
			{
				return m_listMask;
			}
		}
		public List<Object> SoftKeyMasks
		{
			get
			{
				return m_listSoftKeyMask;
			}
		}
		public Object WorkingSet
		{
			get
			{
				return m_WorkingSet;
			}
		}

		/// <summary>
		/// Compares paths case-insensitively by lowering both sides and returns the first match, or
		/// null when none matches; a null argument throws NullReferenceException.
		/// </summary>
		public Mask FindMask(string sMaskFilePath)
		{
			foreach (Mask mask in m_listMask)
			{
				if (mask.FilePath.ToLower() == sMaskFilePath.ToLower())
				{
					return mask;
				}
			}
			return null;
		}

		/// <summary>
		/// 返回第一个Mask，主要用于SoftKeyMask的MatroID
		/// </summary>
		public Object FirstMask
		{
			// In DoExecute nodes load in ascending JVS-ID order, so this is the mask with the
			// lowest ID; it is null before any mask is loaded.
			get
			{
				if (m_listMask.Count > 0)
				{
					return m_listMask[0];
				}
				return null;
			}
		}

		// load and compile the rest create commands
		public void DoExecute()
		{
			if (IsValid == false)
			{
				return;
			}

			// 首次只处理所有对象的信息，不处理对象间的引用关系
			XmlNodeList objectNodes = m_xmlRoot.SelectNodes("Objects/Object");
			foreach (XmlNode node in objectNodes)
			{
				Compiler.StopOnAbortionRequest();

				int nRID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(node, "JVS-ID"));
				// Add throws ArgumentException when two nodes share a JVS-ID, and also when
				// DoExecute runs a second time on the same instance.
				m_dictObjectID2XMLNodes.Add(nRID, node);
			}

			// 每个对象仅载入一次
			foreach (var obj in m_dictObjectID2XMLNodes)
			{
				Compiler.StopOnAbortionRequest();

				// Iterates in ascending RID order. An object already built earlier through
				// GetObjectByID comes back from the cache instead of being built twice.
				LoadObject(obj.Key, obj.Value);
			}

			// 产生绘制命令
			foreach (Mask mask in m_listMask)
			{
				Compiler.StopOnAbortionRequest();

				// Runs after the load loop, so every object built from the pool is already in
				// m_dictObjects; the alarm dialog controls created below are not there yet.
				mask.Create();
			}
			foreach (SoftKeyMask softKeyMask in m_listSoftKeyMask)
			{
				Compiler.StopOnAbortionRequest();

				softKeyMask.Create();
			}
			if (m_WorkingSet != null)
			{
				Compiler.StopOnAbortionRequest();

				m_WorkingSet.Create();
			}

			// 生成AlarmControl报警指令专用对象
			{
				// 先计算出最大的RID，然后分配给下一组对象，每个Byte分配1个对象
				int nMaxRID = m_dictObjectID2XMLNodes.Count > 0 ? m_dictObjectID2XMLNodes.Last().Key : -1;
				// Because the dictionary is sorted, its last key is the largest RID: JVS-IDs 3, 10
				// and 42 give 42. An empty pool gives -1, and the method returns before creating
				// any alarm dialog controls.
				if(nMaxRID < 0)
				{
					return;
				}

				// The check above keeps negative values out of the uint cast. Each control's node
				// is indexed even when the control is invalid, but only valid controls join the
				// object lists.
				foreach (AlarmDialogControl obj in EventXmlParser.CreateAlarmDlgControls((uint)nMaxRID, m_xmlRoot.OwnerDocument))
				{
					Compiler.StopOnAbortionRequest();

					// Add throws if a generated RID matches a key that is already present.
					m_dictObjectID2XMLNodes.Add(obj.RID, obj.XmlNode);

					if (obj.IsValid)
					{
						m_listObjects.Add(obj);
						m_dictObjects[obj.RID] = obj;
						m_listControls.Add(obj);
					}
				}
			}
		}

		/// <summary>
		/// Loads every object in the pool, not only macros, because the class is checked after
		/// LoadObject runs. It does not fill the RID-to-node index, so GetObjectByID cannot build
		/// unloaded objects on this path. Returns only valid macros, in document order.
		/// </summary>
		public List<Macro> DoCompileMacrosOnly()
		{
			List<Macro> listMacros = new List<Macro>();
			m_listMacros.Clear();

			if (IsValid == false)
			{
				return listMacros;
			}

			// 首次只处理所有对象的信息，不处理对象间的引用关系
			XmlNodeList objectNodes = m_xmlRoot.SelectNodes("Objects/Object");
			foreach (XmlNode node in objectNodes)
			{
				Compiler.StopOnAbortionRequest();

				int nRID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(node, "JVS-ID"));
				Object obj = LoadObject(nRID, node);

				string sClass = XmlUtils.GetXmlNodeAttribute(node, "Class");
				if (JVConvert.GetTypeFromClass(sClass) == ObjectType.Macro)
				{
					Macro macro = obj as Macro;
					if (macro != null && macro.IsValid)
					{
						listMacros.Add(macro);
					}
				}
			}
			return listMacros;
		}

		/// <summary>
		/// Builds the object for one node according to its Class attribute and registers it; an RID
		/// already in the cache returns at once. The object is stored under its own RID, while the
		/// cache check uses nRID. Invalid objects are not cached and yield null, so a later call
		/// tries to build them again.
		/// </summary>
		protected Object LoadObject(int nRID, XmlNode node)
		{
			Object obj = null;
			// 已经加载过的话直接返回
			if (m_dictObjects.ContainsKey(nRID))
			{
				return m_dictObjects[nRID];
			}
			// 分析种类
			string sClass = XmlUtils.GetXmlNodeAttribute(node, "Class");
			// Each branch adds a valid object to m_listObjects, m_dictObjects and one category
			// list. The working set is the exception: it is kept in m_WorkingSet and the
			// dictionary only.
			switch (JVConvert.GetTypeFromClass(sClass))
			{
				// Screen
			case ObjectType.WorkingSet:
				{
					// 检查：如果已经存在了就需要报错  !!!
					if (m_WorkingSet != null)
					{
						// A second working set is not built; error 2105 is logged and null is
						// returned.
						ErrorLogger.Log(2105, 0);
					}
					else
					{
						WorkingSet workingset = new WorkingSet(node);
						if (workingset.IsValid)
						{
							m_WorkingSet = workingset;
							m_dictObjects[m_WorkingSet.RID] = m_WorkingSet;
							obj = m_WorkingSet;
						}
					}
				}
				break;

			case ObjectType.DataMask:
				{
					Mask mask = new Mask(node);
					if (mask.IsValid)
					{
						m_listMask.Add(mask);
						m_listObjects.Add(mask);
						m_dictObjects[mask.RID] = mask;
						obj = mask;
					}
				}
				break;

			case ObjectType.SoftKeyMask:
				{
					SoftKeyMask softkeymask = new SoftKeyMask(node);
					if (softkeymask.IsValid)
					{
						m_listSoftKeyMask.Add(softkeymask);
						m_listObjects.Add(softkeymask);
						m_dictObjects[softkeymask.RID] = softkeymask;
						obj = softkeymask;
					}
				}
				break;

			case ObjectType.Macro:
				{
					// Macro is the only type constructed with this compiler as well as the node.
					Macro macro = new Macro(this, node);
					if (macro.IsValid)
					{
						m_listObjects.Add(macro);
						m_dictObjects[macro.RID] = macro;
						m_listMacros.Add(macro);
						obj = macro;
					}
				}
				break;

				// Resource
			case ObjectType.LineStyle:
				// Line styles, fill styles and fonts go to their own resource lists rather than
				// m_listControls.
				LineStyle lineStyle = new LineStyle(node);
				if (lineStyle.IsValid)
				{
					m_listObjects.Add(lineStyle);
					m_dictObjects[lineStyle.RID] = lineStyle;
					m_listLineStyles.Add(lineStyle);
					obj = lineStyle;
				}
				break;

			case ObjectType.FillStyle:
				FillStyle fillStyle = new FillStyle(node);
				if (fillStyle.IsValid)
				{
					m_listObjects.Add(fillStyle);
					m_dictObjects[fillStyle.RID] = fillStyle;
					m_listFillStyles.Add(fillStyle);
					obj = fillStyle;
				}
				break;

			case ObjectType.FontStyle:
				Font font = new Font(node);
				if (font.IsValid)
				{
					m_listObjects.Add(font);
					m_dictObjects[font.RID] = font;
					m_listFonts.Add(font);
					obj = font;
				}
				break;

				// Output Control
			case ObjectType.Grid:
				GridObject gridobject = new GridObject(node);
				if (gridobject.IsValid)
				{
					m_listObjects.Add(gridobject);
					m_dictObjects[gridobject.RID] = gridobject;
					m_listControls.Add(gridobject);
					obj = gridobject;
				}
				break;

			case ObjectType.XYGraph:
				XYGraph xygraph = new XYGraph(node);
				if (xygraph.IsValid)
				{
					m_listObjects.Add(xygraph);
					m_dictObjects[xygraph.RID] = xygraph;
					m_listControls.Add(xygraph);
					obj = xygraph;
				}
				break;

				// Shape
			case ObjectType.Line:
				Line line = new Line(node);
				if (line.IsValid)
				{
					m_listObjects.Add(line);
					m_dictObjects[line.RID] = line;
					m_listControls.Add(line);
					obj = line;
				}
				break;
			case ObjectType.Rectangle:
				Rectangle rectangle = new Rectangle(node);
				if (rectangle.IsValid)
				{
					m_listObjects.Add(rectangle);
					m_dictObjects[rectangle.RID] = rectangle;
					m_listControls.Add(rectangle);
					obj = rectangle;
				}
				break;
			case ObjectType.Polygon:
				Polygon polygon = new Polygon(node);
				if (polygon.IsValid)
				{
					m_listObjects.Add(polygon);
					m_dictObjects[polygon.RID] = polygon;
					m_listControls.Add(polygon);
					obj = polygon;
				}
				break;
			case ObjectType.Ellipse:
				Ellipse ellipse = new Ellipse(node);
				if (ellipse.IsValid)
				{
					m_listObjects.Add(ellipse);
					m_dictObjects[ellipse.RID] = ellipse;
					m_listControls.Add(ellipse);
					obj = ellipse;
				}
				break;

			case ObjectType.Arc:
				Arc arc = new Arc(node);
				if (arc.IsValid)
				{
					m_listObjects.Add(arc);
					m_dictObjects[arc.RID] = arc;
					m_listControls.Add(arc);
					obj = arc;
				}
				break;

				// TouchButtons
			case ObjectType.Button:
				Button button = new Button(node);
				if (button.IsValid)
				{
					m_listObjects.Add(button);
					m_dictObjects[button.RID] = button;
					m_listControls.Add(button);
					obj = button;
				}
				break;
			case ObjectType.Text :
				Text text = new Text(node);
				if (text.IsValid)
				{
					m_listObjects.Add(text);
					m_dictObjects[text.RID] = text;
					m_listControls.Add(text);
					obj = text;
				}
				break;
			case ObjectType.Edit:
				Edit edit = new Edit(node);
				if (edit.IsValid)
				{
					m_listObjects.Add(edit);
					m_dictObjects[edit.RID] = edit;
					m_listControls.Add(edit);
					obj = edit;
				}
				break;
			case ObjectType.CheckBox:
				Checkbox checkbox = new Checkbox(node);
				if (checkbox.IsValid)
				{
					m_listObjects.Add(checkbox);
					m_dictObjects[checkbox.RID] = checkbox;
					m_listControls.Add(checkbox);
					obj = checkbox;
				}
				break;


			case ObjectType.ListBox:
				Listbox listbox = new Listbox(node);
				if (listbox.IsValid)
				{
					m_listObjects.Add(listbox);
					m_dictObjects[listbox.RID] = listbox;
					m_listControls.Add(listbox);
					obj = listbox;
				}
				break;
			case ObjectType.ComboBox:
				Combobox combobox = new Combobox(node);
				if (combobox.IsValid)
				{
					m_listObjects.Add(combobox);
					m_dictObjects[combobox.RID] = combobox;
					m_listControls.Add(combobox);
					obj = combobox;
				}
				break;
			case ObjectType.Image:
				Image image = new Image(node);
				if (image.IsValid)
				{
					m_listObjects.Add(image);
					m_dictObjects[image.RID] = image;
					m_listControls.Add(image);
					obj = image;
				}
				break;
			case ObjectType.Frame:
				Frame frame = new Frame(node);
				if (frame.IsValid)
				{
					m_listObjects.Add(frame);
					m_dictObjects[frame.RID] = frame;
					m_listControls.Add(frame);
					obj = frame;
				}
				break;
			case ObjectType.Meter:
				Meter meter = new Meter(node);
				if (meter.IsValid)
				{
					m_listObjects.Add(meter);
					m_dictObjects[meter.RID] = meter;
					m_listControls.Add(meter);
					obj = meter;
				}
				break;
			case ObjectType.MeterEx:
				MeterEx meterex = new MeterEx(node);
				if (meterex.IsValid)
				{
					m_listObjects.Add(meterex);
					m_dictObjects[meterex.RID] = meterex;
					m_listControls.Add(meterex);
					obj = meterex;
				}
				break;
			case ObjectType.Pointer:
				Pointer pointer = new Pointer(node);
				if (pointer.IsValid)
				{
					m_listObjects.Add(pointer);
					m_dictObjects[pointer.RID] = pointer;
					m_listControls.Add(pointer);
					obj = pointer;
				}
				break;
			case ObjectType.Container:
				Group group = new Group(node);
				if (group.IsValid)
				{
					m_listObjects.Add(group);
					m_dictObjects[group.RID] = group;
					m_listControls.Add(group);
					obj = group;
				}
				break;
			case ObjectType.Proxy:
				Proxy proxy = new Proxy(node);
				if (proxy.IsValid)
				{
					m_listObjects.Add(proxy);
					m_dictObjects[proxy.RID] = proxy;
					m_listControls.Add(proxy);
					obj = proxy;
				}
				break;

				// Variables
			case ObjectType.NumberVariable:
				// Variables go to their own lists, which SaveObjects writes ahead of macros and
				// controls.
				NumberVariable number = new NumberVariable(node);
				if (number.IsValid)
				{
					m_listObjects.Add(number);
					m_dictObjects[number.RID] = number;
					m_listNumberVariables.Add(number);
					obj = number;
				}
				break;
			case ObjectType.StringVariable:
				StringVariable stringvariable = new StringVariable(node);
				if (stringvariable.IsValid)
				{
					m_listObjects.Add(stringvariable);
					m_dictObjects[stringvariable.RID] = stringvariable;
					m_listStringVariables.Add(stringvariable);
					obj = stringvariable;
				}
				break;

			case ObjectType.AlarmControl:
				AlarmControl alarm = new AlarmControl(node);
				if (alarm.IsValid)
				{
					m_listObjects.Add(alarm);
					m_dictObjects[alarm.RID] = alarm;
					m_listControls.Add(alarm);
					obj = alarm;
				}
				break;

			case ObjectType.VideoControl:
				VideoControl video = new VideoControl(node);
				if (video.IsValid)
				{
					m_listObjects.Add(video);
					m_dictObjects[video.RID] = video;
					m_listControls.Add(video);
					obj = video;
				}
				break;

			case ObjectType.SoftKey:
				SoftKey softkey = new SoftKey(node);
				if (softkey.IsValid)
				{
					m_listObjects.Add(softkey);
					m_dictObjects[softkey.RID] = softkey;
					m_listControls.Add(softkey);
					obj = softkey;
				}
				break;

			case ObjectType.ContainerButton:
				ContainerButton containerbutton = new ContainerButton(node);
				if (containerbutton.IsValid)
				{
					m_listObjects.Add(containerbutton);
					m_dictObjects[containerbutton.RID] = containerbutton;
					m_listControls.Add(containerbutton);
					obj = containerbutton;
				}
				break;

			default:
				// An unknown or unsupported Class value logs error 2102 with the class name and
				// returns null.
				ErrorLogger.Log(2102, 0, sClass);
				break;
			}
			return obj;
		}

		/// <summary>
		/// Registers a line style built outside the pool and ignores an invalid one. A repeated RID
		/// replaces the dictionary entry while the lists gain another entry.
		/// </summary>
		public void AddLineStyle(LineStyle lineStyle)
		{
			if (lineStyle.IsValid)
			{
				m_listObjects.Add(lineStyle);
				m_dictObjects[lineStyle.RID] = lineStyle;
				m_listLineStyles.Add(lineStyle);
			}
		}

		/// <summary>
		/// Returns the built object for nRID, building it from its indexed node on first request.
		/// Returns null when the RID is neither built nor indexed, or when building fails.
		/// </summary>
		public Object GetObjectByID(int nRID)
		{
			Compiler.StopOnAbortionRequest();

			// 先看对象是否已经被建立，直接返回即可
			if (m_dictObjects.ContainsKey(nRID))
			{
				return m_dictObjects[nRID];
			}
			else
			{//对象没被建立则先要从XMLNode建立
				XmlNode node = null;
				if (m_dictObjectID2XMLNodes.TryGetValue(nRID, out node) && node != null)
				{
					return LoadObject(nRID, node);
				}
			}
			return null;
		}

		// save these objects to binary file
		public void SaveObjects(StreamWriter writer)
		{
			// The order of these writes fixes the order of the collections in the output: number
			// variables, string variables, macros, line styles, fill styles, fonts, then controls.
			CollectionWriter collWriter = new CollectionWriter(writer);

			collWriter.WriteObjects(m_listNumberVariables, CollectionType.NumberVariables);
			collWriter.WriteObjects(m_listStringVariables, CollectionType.StringVariables);
			collWriter.WriteObjects(m_listMacros, CollectionType.Macros);
			collWriter.WriteObjects(m_listLineStyles, CollectionType.LineStyles);
			collWriter.WriteObjects(m_listFillStyles, CollectionType.FillStyles);
			collWriter.WriteObjects(m_listFonts, CollectionType.Fonts);
			collWriter.WriteObjects(m_listControls, CollectionType.Controls);
		}

		// save these masks to binary file
		public void SaveMasks(StreamWriter writer)
		{
			CollectionWriter collWriter = new CollectionWriter(writer);

			// The working set is wrapped in a one-element list. Without a working set, no
			// WorkingSet collection is written at all.
			if (m_WorkingSet != null)
			{
				List<Object> workingsets = new List<Object>();
				workingsets.Add(m_WorkingSet);
				collWriter.WriteObjects(workingsets, CollectionType.WorkingSet);
			}

			collWriter.WriteObjects(m_listMask, CollectionType.Masks);
			collWriter.WriteObjects(m_listSoftKeyMask, CollectionType.SoftKeyMask);
		}
	}

	/// <summary>
	/// Creates an Arc representation
	/// </summary>
	public class Arc : Object
	{
		#region Instantiation

		public Arc(XmlNode xmlNode) : base(xmlNode) { m_nVersion = 1; }

		#endregion Instantiation


		#region Methods

		/// <summary>
		/// Writes five integers in a fixed order, each read fresh from the node's Arc property
		/// sheet on every call; changing the order changes the saved layout.
		/// </summary>
		public override void OnSave(StreamWriter writer)
		{
			// write propertyset
			writer.Write(this.StartAngle);
			writer.Write(this.EndAngle);
			writer.Write(this.ArcWidth);
			writer.Write(this.Width);
			writer.Write(this.Height);
		}

		#endregion Methods

		#region Properties
		protected int StartAngle
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Arc']/", "StartAngle"));
			}
		}
		protected int EndAngle
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Arc']/", "EndAngle"));
			}
		}
		protected int ArcWidth
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Arc']/", "ArcWidth"));
			}
		}
		protected int Width
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Arc']/", "Width"));
			}
		}
		protected int Height
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Arc']/", "Height"));
			}
		}

		#endregion Properties

	} //class Arc

	/// <summary>
	/// Creates an Button representation
	/// </summary>
	public class Button : Object
	{
		#region Instantiation

		public Button(XmlNode xmlNode) : base(xmlNode) { m_nVersion = 2; }

		#endregion Instantiation

		#region Methods

		/// <summary>
		/// Writes twelve integers in a fixed order from the Button property sheet. TextValue
		/// evaluates ResourceID itself, so a resource that cannot be resolved logs its warning on
		/// both evaluations.
		/// </summary>
		public override void OnSave(StreamWriter writer)
		{
			// write propertyset
			writer.Write(this.TextValue);	// ObjectID/UniList
			writer.Write(this.ResourceID);	// Resource
			writer.Write(this.BackColor);
			writer.Write(this.ButtonType);
			writer.Write(this.TextHAlign);
			writer.Write(this.TextVAlign);
			writer.Write(this.ImageHAlign);
			writer.Write(this.ImageVAlign);
			writer.Write(this.Checked);
			writer.Write(this.Width);
			writer.Write(this.Height);
			writer.Write(this.ImageID);	// Resource
		}

		#endregion Methods

		#region Properties
		/// <summary>
		/// Returns 0 when ResourceID is above zero, so the resource wins over the text. Otherwise
		/// the Base64 Text property is decoded and passed to StringMgr with this object's RID to
		/// get a string RID. For example, ResourceID -1 uses the text, while ResourceID 7 gives 0.
		/// </summary>
		protected int TextValue
		{
			get
			{
				if (ResourceID > 0)
				{
					return 0;
				}
				// 字符串只能在UniList里面，也就是说只能第1个属性
				String str = Compiler.This.DecodeBase64(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Button']/", "Text"));
				return StringMgr.GetRID(str, this.m_nRID);
			}
		}
		/// <summary>
		/// Resolves the ResourceID property through ResourceMgr. An empty or null ID gives -1, and
		/// an ID that resolves to a negative RID logs PropNoRID and gives -1. Any other ID returns
		/// the resolved RID.
		/// </summary>
		protected int ResourceID
		{
			get
			{
				string str = XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Button']/", "ResourceID");
				if (ResourceMgr.IsEmptyOrNullID(str))
				{
					return -1;
				}
				else
				{
					int nValue = ResourceMgr.GetRID(str, false);
					if (nValue < 0)
					{
						WarningLogger.Log(WarningMessage.PropNoRID, this.m_nRID, str);
						return -1;
					}

					return nValue;
				}
			}
		}
		/// <summary>
		/// Unlike ResourceID, this is read as a plain integer with no ResourceMgr lookup.
		/// </summary>
		protected int ImageID
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Button']/", "ImageID"));
			}
		}
		protected int BackColor
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Button']/", "BackColor"));
			}
		}
		protected int ButtonType
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Button']/", "ButtonType"));
			}
		}
		protected int TextHAlign
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Button']/", "TextHAlign"));
			}
		}
		protected int TextVAlign
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Button']/", "TextVAlign"));
			}
		}
		protected int ImageHAlign
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Button']/", "ImageHAlign"));
			}
		}
		protected int ImageVAlign
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Button']/", "ImageVAlign"));
			}
		}
		/// <summary>
		/// Reads the lowercase checked property and maps true to 1 and false to 0.
		/// </summary>
		protected int Checked
		{
			get
			{
				bool bChecked = JVConvert.toBool(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Button']/", "checked"));
				if (!bChecked)
				{
					return 0;
				}
				else
				{
					return 1;
				}
			}
		}
		protected int Width
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Button']/", "Width"));
			}
		}
		protected int Height
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(this.m_xmlNode, "PropertySheet[@Name='Button']/", "Height"));
			}
		}

		#endregion Properties

	} //end of class Button

}
