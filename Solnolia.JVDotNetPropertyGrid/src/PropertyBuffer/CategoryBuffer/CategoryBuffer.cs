/*
 * Keeps an ordered list of category names with no duplicates when case is ignored. Each add
 * returns a 1-based id, and GetCategoryName turns that id back into the name with leading tabs.
 */
namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.CategoryBuffer
{
    using System.Collections.Generic;

    public class CategoryBuffer
    {
        private List<Category> _listCategory = new List<Category>();

        public CategoryBuffer()
        {
        }

        public List<Category> ListCategory
        {
            get { return this._listCategory; }
        }
        public void Clear()
        {
            this._listCategory.Clear();
        }
        /// <summary>
        /// Returns -1 when a name that matches ignoring case already exists. Otherwise it returns
        /// the new count, which is the added entry's 1-based id.
        /// </summary>
        public int AddCategory(string sName)
        {
            foreach (Category Cat in this._listCategory)
            {
                if (string.Compare(Cat.Name, sName, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return -1;
                }
            }
            this._listCategory.Add(new Category(sName));
            return this._listCategory.Count;
        }
        public bool GetCategoryName(int lCategoryID, out string sName)
        {
            if ((lCategoryID > 0) && (lCategoryID <= this._listCategory.Count))
            {
                string tabs;
                // The tab count is Count minus the id. With three categories, id 1 gets two tabs
                // and id 3 gets none. An id outside 1..Count gives an empty name and false.
                tabs = new string('\t', (this._listCategory.Count - lCategoryID));
                sName = tabs + this._listCategory[(lCategoryID - 1)].Name;
                return true;
            }
            sName = "";
            return false;
        }
    }
}
