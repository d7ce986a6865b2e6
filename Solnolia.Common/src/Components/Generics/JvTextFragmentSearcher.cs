using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Solnolia.Common.Components.Generics
{
    //Summary: !!! VERY IMPORTANT !!! We must not have this class staticly and any class using this class and its method must be VERY
    //AWARE OF DEADLOCK!!! This class locks the datasource object (through StartCollectionSearchString) while collecting data source items for search
    //meaning while StartCollectionSearchString is called it MUST NOT be called at the same time for the same datasource!
    public class JvTextFragmentSearcher<T>: IDisposable where T : class, IJvTextFragmentSearchable
    {
        
        private const int SearchStringCapacityMultipier = 10;
        private static readonly Regex SearchForSupportedQuantifiers = new Regex(@"(\?|\*|\+)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private const int MinWaitForSearchStringCreationTimeoutMs = 1000;
        private int _dataSourceLength = -1;
        private bool _disposed;
        private int _waitForSearchStringCreationTimeoutMs = -1;

        #region Constructor
        /// <summary>
        /// --!!! Only for serialization purposes!!!--
        /// If you initialize it using this constructor you must call
        /// StartCollectingData with new IJvTextFragmentSearchable
        /// before you try to search it!
        /// </summary>
        /// <param name="waitForSearchStringCreationTimeoutMs">Timeout of waiting for search string creation to 
        /// return true when checking if seach string is created for data source. If you arrange sorting in template 
        /// you need to change this!</param>
        public JvTextFragmentSearcher(int waitForSearchStringCreationTimeoutMs)
        {
            this._waitForSearchStringCreationTimeoutMs = waitForSearchStringCreationTimeoutMs;
            InitJvTextFragmentSearcher();
        }

        /// <summary>
        /// --!!! Compiled init!!!--
        /// If you are about to compile your data source init with this method, make sure when StartCollectingData is called
        /// the data source is in sorted state depending on search order you need
        /// </summary>
        /// <param name="waitForSearchStringCreationTimeoutMs">Timeout of waiting for search string creation to 
        /// return true when checking if seach string is created for data source. If you arrange sorting in template 
        /// you need to change this!</param>
        /// <param name="dataSource">Data source composite. If null, you must
        /// init StartCollectingData with a non null data source in order for search to work!!!</param>
        /// <param name="dataSourceItemsCounter">Number of items in data source. Used to preallocate the search string.
        /// If lower or = 0 it will be discarded!</param>
        /// <param name="lockDataSourceWhileProcessing">If true, the data source is locked while its items are collected.
        /// Its up to you to decide if items should be locked while processing!</param>
        public JvTextFragmentSearcher(int waitForSearchStringCreationTimeoutMs, IJvTextFragmentComposite<T> dataSource, int dataSourceItemsCounter, bool lockDataSourceWhileProcessing)
        {
            this._waitForSearchStringCreationTimeoutMs = waitForSearchStringCreationTimeoutMs;
            this._dataSource = dataSource;
            this._dataSourceLength = dataSourceItemsCounter;
            this._lockDataSourceWhileProcessing = lockDataSourceWhileProcessing;
            InitJvTextFragmentSearcher();
        }

        /// <summary>
        /// init trgs
        /// Check search ability
        /// </summary>
        private void InitJvTextFragmentSearcher()
        {
            //Minimum sleep period should be 1 second!
            if (this._waitForSearchStringCreationTimeoutMs < JvTextFragmentSearcher<T>.MinWaitForSearchStringCreationTimeoutMs)
            {
                this._waitForSearchStringCreationTimeoutMs = JvTextFragmentSearcher<T>.MinWaitForSearchStringCreationTimeoutMs;
            }
            this._searchStringCreated = new ManualResetEvent(false);
            this._collectingSearchData = StartCollectionSearchString;
            this.SingleTextFragmentSearch = this.SingleTextFragmentSearchHandler;
            this._nextSingleTextFragmentSearch = this.NextSingleTextFragmentSearchHandler;
            this._asyncSearchCallback = ThrowTextFragmentSearchDoneEvent;

            if (this._dataSourceLength > 0)
            {
                this._searchString = new StringBuilder(this._dataSourceLength * SearchStringCapacityMultipier);
            }
            else
            {
                this._searchString = new StringBuilder();
            }

            this._dataSourceList = new List<T>();
            //Maybe somebody make code changes...
            if (typeof(T).GetInterface(typeof(IJvTextFragmentSearchable).Name) != null)
            {
                ItemTypeImplementsSearchableInterface = true;
            }

            if (this._dataSource != null)
            {
                ThreadPool.QueueUserWorkItem(this._collectingSearchData);
            }
        }
        #endregion Constructor

        #region Destructor
        public void Dispose()
        {
            if (!this._disposed)
            {
                this._disposed = true;
                this._dataSourceList = null;
                this._dataSource = null;
                this._collectingSearchData = null;
                this._asyncSearchCallback = null;
                this._searchString = null;
                this.SingleTextFragmentSearch = null;
                this._nextSingleTextFragmentSearch = null;
                this._searchStringCreated.Close();
                this._searchStringCreated = null;
            }
        }
        #endregion Destructor

        #region EventHandlers
        public event EventHandler<JvTextFragmentSearcherEventArgs<T>> TextFragmentSearchDone;
        #endregion EventHandlers

        #region delegates
        private delegate JvTextFragmentSearcherEventArgs<T> DelegateNextTextFragmentSearch(string textFragment, T startItem,
            bool includeLastDataSourceIndex, SearchNextMatchDirection searchDirection);

        protected delegate JvTextFragmentSearcherEventArgs<T> DelegateTextFragmentSearch(string textFragment);
        #endregion delegates

        #region Data Fields
        private AsyncCallback _asyncSearchCallback;
        protected DelegateTextFragmentSearch SingleTextFragmentSearch;

        private DelegateNextTextFragmentSearch _nextSingleTextFragmentSearch;
        #endregion Data Fields

        #region Members
        private IJvTextFragmentComposite<T> _dataSource;
        private List<T> _dataSourceList;
        private WaitCallback _collectingSearchData;

        private StringBuilder _searchString;
        private ManualResetEvent _searchStringCreated;

        private readonly bool _lockDataSourceWhileProcessing = true;
        #endregion Members

        #region Properties
        private bool ItemTypeImplementsSearchableInterface
        {
            get;
            set;
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// WARNING: !!!This method should be used only for testing purposes!!!
        /// </summary>
        /// <param name="newDataSource">New data source collection</param>
        /// <param name="newDataSourceItemsCounter">New counter for data source collection</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void StartCollectingData(IJvTextFragmentComposite<T> newDataSource, int newDataSourceItemsCounter)
        {
            this._searchStringCreated.Reset();
            if (newDataSource != null)
            {
                this._dataSource = newDataSource;
                if (newDataSourceItemsCounter > 0)
                {
                    this._dataSourceLength = newDataSourceItemsCounter;
                    int capacity = newDataSourceItemsCounter * SearchStringCapacityMultipier;
                    if (this._searchString.Capacity < capacity)
                    {
                        this._searchString.Capacity = capacity;
                    }
                }
            }
            if (this._dataSource != null)
            {
                ThreadPool.QueueUserWorkItem(this._collectingSearchData);
            }
        }

        /// <param name="asyncDataObject">Special data to receive when we get result</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool SearchItemsAsync(string textFragment, bool isSingleTextFragment, object asyncDataObject)
        {
            if (!string.IsNullOrEmpty(textFragment))
            {
                if (isSingleTextFragment)
                {
                    this.SingleTextFragmentSearch.BeginInvoke(textFragment, this._asyncSearchCallback, new object[]{this.SingleTextFragmentSearch, asyncDataObject});
                    return true;
                }
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public JvTextFragmentSearcherEventArgs<T> SearchItemsSync(string textFragment, bool isSingleTextFragment)
        {
            if (!string.IsNullOrEmpty(textFragment))
            {
                if (isSingleTextFragment)
                {
                    return SingleTextFragmentSearchHandler(textFragment);
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public JvTextFragmentSearcherEventArgs<T> SearchNextItemSync(string textFragment, T startItem, SearchNextMatchDirection searchDirection,
            bool includeLastDataSourceIndex, bool isSingleTextFragment)
        {
            this._nextSearchItemValidator = null;
            if (!string.IsNullOrEmpty(textFragment))
            {
                if (isSingleTextFragment)
                {
                    return NextSingleTextFragmentSearchHandler(textFragment, startItem, includeLastDataSourceIndex, searchDirection);
                }
            }
            return null;
        }

        /// <param name="startItem">Item to start search from, while including/excluding this item depends on includeLastDataSourceIndex. If startItem==null we start search from limit boundries accordingly to specified search order</param>
        /// <param name="includeLastDataSourceIndex">If true, startItem will be included otherwise it will be skipped for search</param>
        /// <param name="asyncDataObject">Special data to receive when we get result</param>
        /// <param name="nextSearchItemValidator">Additional test of a found item against startItem</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool SearchNextItemAsync(string textFragment, T startItem, SearchNextMatchDirection searchDirection,
            bool isSingleTextFragment, bool includeLastDataSourceIndex, object asyncDataObject, Func<T, T, bool> nextSearchItemValidator)
        {
            this._nextSearchItemValidator = nextSearchItemValidator;
            if (!string.IsNullOrEmpty(textFragment))
            {
                if (isSingleTextFragment)
                {
                    this._nextSingleTextFragmentSearch.BeginInvoke(textFragment, startItem, includeLastDataSourceIndex, searchDirection,
                        this._asyncSearchCallback, new object[]{this._nextSingleTextFragmentSearch, asyncDataObject});
                    return true;
                }
            }
            return false;
        }

        /// <param name="startItem">Item to start search from, while including/excluding this item depends on includeLastDataSourceIndex. If startItem==null we start search from limit boundries accordingly to specified search order</param>
        /// <param name="includeLastDataSourceIndex">If true, startItem will be included otherwise it will be skipped for search</param>
        /// <param name="asyncDataObject">Special data to receive when we get result</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool SearchNextItemAsync(string textFragment, T startItem, SearchNextMatchDirection searchDirection,
            bool isSingleTextFragment, bool includeLastDataSourceIndex, object asyncDataObject)
        {
            return SearchNextItemAsync(textFragment, startItem, searchDirection, isSingleTextFragment, includeLastDataSourceIndex, asyncDataObject, null);
        }

        ///<summary>
        /// Warning: never lock dataSource inside CollectItemStrings! Its up to methods wich uses this method to lock dataSouce!
        /// This is recursive method! maxPadLen is passed by ref through all recursion calls!!!
        /// </summary>
        private void CollectItemStrings(IJvTextFragmentComposite<T> item, List<T> dataSourceList, List<string> itemList, ref int maxPadLen)
        {
            if (item == null)
            {
                return;
            }

            if (dataSourceList == null)
            {
                return;
            }

            if (itemList == null)
            {
                return;
            }


            string currentString = null;
            foreach (T dataSourceItem in item.Children)
            {
                currentString = dataSourceItem.GetSearchString();
                if (currentString != null)
                {
                    dataSourceList.Add(dataSourceItem);
                    itemList.Add(currentString);

                    //Find the longest string. We will pad all strings to the right of it!
                    if (currentString.Length > maxPadLen)
                    {
                        maxPadLen = currentString.Length;
                    }


                    CollectItemStrings(dataSourceItem as IJvTextFragmentComposite<T>, dataSourceList, itemList, ref maxPadLen);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void StartCollectionSearchString(object state)
        {
            //Consider data source is created if it exists!
            if (this._searchStringCreated.WaitOne(0, false))
            {
                return;
            }

            if (this._dataSource == null || this._searchString == null)
            {
                return;
            }
            int capacity = this._dataSourceLength;
            if (capacity < 100)
            {
                capacity = 100;
            }
            List<T> tempDataSourceList = new List<T>(capacity);
            List<string> tempDataSourceExpandedStringList = new List<string>(capacity);
            int maxPadLen = 0;
            try
            {
                if (this._lockDataSourceWhileProcessing)
                {
                    Monitor.Enter(this._dataSource);
                }
                CollectItemStrings(this._dataSource, tempDataSourceList, tempDataSourceExpandedStringList, ref maxPadLen);

                StringBuilder sb = new StringBuilder((maxPadLen + Environment.NewLine.Length) * tempDataSourceExpandedStringList.Count);
                foreach (string csItem in tempDataSourceExpandedStringList)
                {
                    sb.AppendLine(csItem.PadRight(maxPadLen));
                }

                if (this._dataSourceList == null)
                {
                    this._dataSourceList = new List<T>();
                }

                lock (this._dataSourceList)
                {
                    this._searchString = sb;
                    this._dataSourceLength = tempDataSourceList.Count;
                    this._dataSourceList = tempDataSourceList;
                    //Now we create everything and we can let other methods to use it!
                    this._searchStringCreated.Set();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            finally
            {
                if (this._lockDataSourceWhileProcessing)
                {
                    Monitor.Exit(this._dataSource);
                }
            }
        }

        private void ThrowTextFragmentSearchDoneEvent(IAsyncResult result)
        {
            //We get the search result and throw event back to the client
            JvTextFragmentSearcherEventArgs<T> e = null;
            object[] asyncObject = result.AsyncState as object[];
            if (asyncObject == null || asyncObject.Length != 2)
            {
                return;
            }

            DelegateNextTextFragmentSearch nextSearchDelegate = asyncObject[0] as DelegateNextTextFragmentSearch;
            if (nextSearchDelegate != null)
            {
                e = nextSearchDelegate.EndInvoke(result);
            }
            else
            {
                DelegateTextFragmentSearch singleSearchDelegate = asyncObject[0] as DelegateTextFragmentSearch;
                if (singleSearchDelegate != null)
                {
                    e = singleSearchDelegate.EndInvoke(result);
                }
            }

            if (e == null)
            {
                return;
            }

            e.AsyncDataObject = asyncObject[1];
            if (this.TextFragmentSearchDone != null)
            {
                TextFragmentSearchDone(this, e);
            }
        }

        /// <summary>
        /// WARNING: IF TRUE, data source collection is done.
        /// </summary>
        private bool IsDataSourceCollectionDone(int waitForSearchStringCreationTimeoutMS, out List<T> dataSourceList, out string searchString)
        {
            dataSourceList = null;
            searchString = null;

            if (this._searchStringCreated != null)
            {
                if (!this._searchStringCreated.WaitOne(0, false))
                {
                    //Just a precausion case (we can not collect data source not yet created just return false)
                    if (this._dataSource == null)
                    {
                        return false;
                    }

                    //This is time expensive operation in case it actually collects data source again!
                    this._collectingSearchData(null);
                    if (!this._searchStringCreated.WaitOne(waitForSearchStringCreationTimeoutMS, true))
                    {
                        return false;
                    }
                }
            }

            if (this._dataSourceList == null)
            {
                return false;
            }
            lock (this._dataSourceList)
            {
                dataSourceList = new List<T>(this._dataSourceList);
                if (dataSourceList == null || dataSourceList.Count < 1)
                {
                    return false;
                }
                else
                {
                    if (this._dataSourceLength != dataSourceList.Count)
                    {
                        //Silently correct it!
                        this._dataSourceLength = dataSourceList.Count;
                    }

                    searchString = this._searchString.ToString();
                    if (string.IsNullOrEmpty(searchString))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static int GetSingleMatchTextLength(string searchStr)
        {
            //Search between two first lines
            int singleMatchLength = searchStr.IndexOf(Environment.NewLine);
            if (singleMatchLength < 1)
            {
                return -1;
            }
            return singleMatchLength + Environment.NewLine.Length;
        }

        private bool CreateRegexSearchCollection(string textFragment, int waitForSearchStringCreationTimeoutMS, 
            out MatchCollection coll, out int singleMatchTextLength, out List<T> dataSourceList)
        {
            coll = null;
            singleMatchTextLength = -1;
            dataSourceList = null;
            string searchString = null;

            if (!IsDataSourceCollectionDone(waitForSearchStringCreationTimeoutMS, out dataSourceList, out searchString))
            {
                return false;
            }

            Regex r = new Regex(@"^.*?" + this.ExtendValidQuantifiersInTextFragment(textFragment) + ".*?$",
                                RegexOptions.IgnoreCase | RegexOptions.Multiline);

            singleMatchTextLength = GetSingleMatchTextLength(searchString);
            //Looking for Matches the job
            coll = r.Matches(searchString);
            if (coll == null)
            {
                return false;
            }

            return true;
        }

        private JvTextFragmentSearcherEventArgs<T> SingleTextFragmentSearchHandler(string textFragment)
        {
            MatchCollection coll = null;
            List<T> dataSourceList = null;
            int singleMatchTextLength = -1;
            //Looking for Matches the job
            try
            {
                if (!CreateRegexSearchCollection(textFragment, this._waitForSearchStringCreationTimeoutMs, out coll, out singleMatchTextLength, out dataSourceList))
                {
                    return null;
                }

                //Now let's evaluate data source with found hits
                var dataSourceCount = coll.Count;
                var maxDataSourceIndex = dataSourceList.Count;
                List<T> outList = new List<T>(dataSourceCount);
                List<int> dataSourceIndexes = new List<int>(dataSourceCount);

                int mathed = -1;
                int dsi = -1;
                T item;
                for (int collIndex = 0; collIndex < dataSourceCount; collIndex++)
                {
                    mathed = coll[collIndex].Index;
                    if ((mathed % singleMatchTextLength) == 0)
                    {//We matched the beginning of a line...
                        dsi = mathed / singleMatchTextLength;
                        if ((dsi >= 0) && (dsi < maxDataSourceIndex))
                        {
                            item = dataSourceList[dsi];
                            if (!StaticFunctions.IsDefaultValue<T>(item))
                            {
                                outList.Add(dataSourceList[dsi]);
                                dataSourceIndexes.Add(dsi);
                            }
                        }
                    }
                }
                if (outList.Count <= 0)
                {
                    return null;
                }

                //Found something...
                return new JvTextFragmentSearcherEventArgs<T>(outList.ToArray(), dataSourceIndexes.ToArray(), textFragment);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                return null;
            }
        }

        private JvTextFragmentSearcherEventArgs<T> NextSingleTextFragmentSearchHandler(string textFragment,
            T startItem, bool includeLastDataSourceIndex, SearchNextMatchDirection searchDirection)
        {
            if (string.IsNullOrEmpty(textFragment))
            {
                return null;
            }

            try
            {
                List<T> dataSourceList = null;
                string searchString;
                if (!this.IsDataSourceCollectionDone(this._waitForSearchStringCreationTimeoutMs, out dataSourceList, out searchString))
                {
                    return null;
                }

                int masterMatch = GetStartMatchIndex(startItem, ref searchString);
                string quantifierExtendedSearchString = @"^" + ExtendValidQuantifiersInTextFragment(textFragment) + ".*$";
                int singleMatchTextLength = GetSingleMatchTextLength(searchString);

                T prevItem = default(T);
                T actualItem = default(T);
                int matchLength = searchString.Length;
                while (true)
                {
                    if (StaticFunctions.IsDefaultValue(actualItem))
                    {
                        actualItem = prevItem;
                    }

                    int nextMatch = GetNextMatchIndex(ref searchString, masterMatch, quantifierExtendedSearchString,
                           includeLastDataSourceIndex, searchDirection, singleMatchTextLength);

                    if (nextMatch < 0 || nextMatch > matchLength)
                    {
                        return null;
                    }

                    int lisIndex = nextMatch / singleMatchTextLength;
                    if (!TestListIndex(dataSourceList, lisIndex))
                    {
                        return null;
                    }

                    prevItem = dataSourceList[lisIndex];
                    if (!TestActualItem(prevItem, actualItem))
                    {
                        return null;
                    }

                    if (this._nextSearchItemValidator == null || this._nextSearchItemValidator(startItem, prevItem))
                    {
                        T[] outArray = new T[] { prevItem };
                        return new JvTextFragmentSearcherEventArgs<T>(outArray, new int[] { lisIndex }, textFragment);
                    }

                    //Next time search from previous match index
                    masterMatch = nextMatch;
                    includeLastDataSourceIndex = false;
                }
            }
            catch (Exception x)
            {
                Trace.WriteLine(x.ToString());
            }
            return null;
        }

        private static bool TestListIndex(List<T> list, int lisIndex)
        {
            if (list == null)
            {
                return false;
            }

            if (lisIndex < 0 || lisIndex > list.Count)
            {
                return false;
            }
            return true;
        }

        private static bool TestActualItem(T first, T second)
        {
            if (StaticFunctions.IsDefaultValue<T>(first))
            {
                return false;
            }

            if (StaticFunctions.IsDefaultValue<T>(second))
            {
                return true;
            }

            return !first.Equals(second);
        }

        private static int GetStartMatchIndex(T startItem, ref string searchInStr)
        {
            //Find the line of the search string which belongs to startItem
            if (StaticFunctions.IsDefaultValue<T>(startItem))
            {
                return -1;
            }
            IJvTextFragmentSearchable cast = startItem;
            if (cast == null)
            {
                return 0;
            }


            string quantifierExtendedStartMatchExpression = @"^" + Regex.Escape(cast.GetSearchString()) + @"\s+$";
            Regex r = new Regex(quantifierExtendedStartMatchExpression, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = r.Match(searchInStr);
            if (m.Success)
            {
                return m.Index;
            }
            else
            {
                return -1;
            }
        }

        private static int GetNextMatchIndex(ref string searchInStr, int startIndex, string regexPattern,
            bool includeLastDataSourceIndex, SearchNextMatchDirection searchDirection, int singleMatchTextLength)
        {
            int searchLimit = searchInStr.Length;
            Regex r;
            Match m;
            switch (searchDirection)
            {
                case SearchNextMatchDirection.Ascending:
                case SearchNextMatchDirection.AscendingRepeat:
                    {
                        //We add singleMatchTextLength to skip this item to search only next items!
                        if (!includeLastDataSourceIndex && startIndex >= 0)
                        {
                            startIndex += singleMatchTextLength;
                        }
                        //In case only for dataSourceIndex 0 
                        if ((startIndex < 0) || (startIndex >= searchLimit))
                        {
                            startIndex = 0;
                        }
                        r = new Regex(regexPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        m = r.Match(searchInStr, startIndex);
                        if (searchDirection == SearchNextMatchDirection.AscendingRepeat)
                        {
                            if (m.Equals(Match.Empty) || string.IsNullOrEmpty(m.Value))
                            {//Wrap if we found no match in next iteration we found nothing to search for
                                m = r.Match(searchInStr, 0);
                            }
                        }
                    }
                    break;
                case SearchNextMatchDirection.Descending:
                case SearchNextMatchDirection.DescendingRepeat:
                    {
                        if ((startIndex < 0) || (startIndex > searchLimit))
                        {
                            startIndex = searchLimit;
                        }
                        r = new Regex(regexPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.RightToLeft);
                        m = r.Match(searchInStr, startIndex);
                        if (searchDirection == SearchNextMatchDirection.DescendingRepeat)
                        {
                            if (m.Equals(Match.Empty) || string.IsNullOrEmpty(m.Value))
                            {//Wrap if we found no match in next iteration we found nothing to search for
                                m = r.Match(searchInStr, searchLimit);
                            }
                        }
                    }
                    break;
                default:
                    return -1;
            }

            if (m.Equals(Match.Empty) || string.IsNullOrEmpty(m.Value))
            {
                return -1;
            }
            if ((m.Index % singleMatchTextLength) != 0)
            {
                return -1;
            }

            return m.Index;
        }

        //Summary: This method return validated regex searchFor string!
        private string ExtendValidQuantifiersInTextFragment(string searchFor)
        {
            //Long time consuming method! Use this only as an special occasion!!! Like this one!
            if (JvTextFragmentSearcher<T>.SearchForSupportedQuantifiers.IsMatch(searchFor))
            {
                //1. Extract splits including delimiters
                //2. Process acordingly if there is a delimiter
                string[] matchResult = JvTextFragmentSearcher<T>.SearchForSupportedQuantifiers.Split(searchFor);
                StringBuilder sb = new StringBuilder(searchFor.Length * 2);
                foreach (string subStr in matchResult)
                {
                    sb.Append(ReplaceQuantifier(subStr));
                }
                return sb.ToString();
            }
            else
            {
                return Regex.Escape(searchFor);
            }
        }

        private string ReplaceQuantifier(string str)
        {
            if (str.Equals(@"+"))
            {
                return @".+?";
            }
            if (str.Equals(@"*"))
            {
                return @".*?";
            }
            if (str.Equals(@"?"))
            {
                return @".?";
            }
            if (str.Equals(@"\+"))
            {
                return str;
            }
            if (str.Equals(@"\*"))
            {
                return str;
            }
            if (str.Equals(@"\?"))
            {
                return str;
            }

            return Regex.Escape(str);
        }
        #endregion Methods

        #region Validator
        private Func<T, T, bool> _nextSearchItemValidator;
        #endregion Validator
    }
}
