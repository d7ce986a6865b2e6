/*
 * Loads ISO 639-1 languages from an embedded resource and shows them as a checkable list, keeping
 * the selection as a semicolon-separated string of short codes. ISOLanguages parses the resource
 * on the first GetLanguages call and marks each language whose code appears in SelectedLanguages.
 * UCSelectISOLanguage stores the value set on its SelectedLanguages in ISOLanguages and fills the
 * list in OnLoad, so a selection must be set before load to appear checked. Reading the property
 * rebuilds the string from the checked items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Solnolia.Controls.UserControls.ISOLanguage
{
   public class ISOLanguage
   {
         public ISOLanguage(string shortName, string name, bool selected)
         {
            ShortName = shortName;
            Name = name;
            Selected = selected;
         }

         public string ShortName { get; private set; }

         public string Name { get; private set; }

         public bool Selected
         {
            get;
            set;
         }

         /// <summary>
         /// This is the text the list shows for each item; ShortName "de" with Name "German" gives
         /// "de - German".
         /// </summary>
         public override string ToString()
         {
            return string.Format("{0} - {1}", ShortName, Name);
         }
   }

   public class ISOLanguages
   {
      private List<ISOLanguage> _languages;

      public string SelectedLanguages { get; set; }

      public List<ISOLanguage> GetLanguages()
      {
         // The list is built once and cached, so changing SelectedLanguages afterwards does not
         // change the Selected flags.
         if (_languages == null)
         {
            var selectedLanguages =  (SelectedLanguages ?? string.Empty).Split(';').ToList();

            _languages = new List<ISOLanguage>();
            string languages = Properties.Resources.ISO639_1_Languages;
            var langArray = languages.Split('\n').ToList();
            // The first line of the resource is a header and is skipped.
            var isHeader = true;

            foreach (string line in langArray)
            {
               if (isHeader)
               {
                  isHeader = false;
                  continue;
               }
               string[] t = line.Split(';');

               // Only lines that split into exactly code and name are kept; blank or malformed
               // lines are dropped.
               if (t.Length == 2)
               {
                  // Exact, case-sensitive match against the codes from SelectedLanguages.
                  var selected = selectedLanguages.Contains(t[0]);
                  _languages.Add(new ISOLanguage(t[0], t[1], selected));
               }
            }
         }

         return _languages;
      }
   }

   public partial class UCSelectISOLanguage : UserControl
   {
      private ISOLanguages _languages = new ISOLanguages();
      public UCSelectISOLanguage()
      {
         InitializeComponent();
      }

      public string SelectedLanguages
      {
         get
         {
            String selectedLanguages = string.Empty;
            

            foreach(var checkedItem in checkedListBoxLanguages.CheckedItems)
            {
               var language = checkedItem as ISOLanguage;
               if (checkedItem != null)
               {
                  // Checking "en" and then "fr" builds "en;fr;", and the Trim below turns it into
                  // "en;fr".
                  selectedLanguages = selectedLanguages + language.ShortName + ';';
               }
            }
            _languages.SelectedLanguages = selectedLanguages.Trim(';');
            return _languages.SelectedLanguages;
         }

         set
         {
            _languages.SelectedLanguages = value;
         }
      }

      protected override void OnLoad(EventArgs e)
      {
         base.OnLoad(e);
         
         var languages = _languages.GetLanguages();
         foreach (var language in languages)
         {
            // The initial check state comes from Selected; later checks are read back only through
            // the SelectedLanguages getter.
            checkedListBoxLanguages.Items.Add(language, language.Selected);
         }
      }
   }
}
