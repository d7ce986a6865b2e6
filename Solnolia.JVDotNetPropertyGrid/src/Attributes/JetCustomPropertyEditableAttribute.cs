/*
 * Holds the identity of one editable property (its category, component and dispatch IDs plus a
 * property name) and passes a custom-edit request, with the current text value, to the
 * IPropertyGridSink it was built with.
 */
#define TRACE

using System;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.Contracts.PropertyGrid;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
	public class JetCustomPropertyEditableAttribute : Attribute, IJetCustomPropertyEditableAttribute
	{
        private IPropertyGridSink _iPropGridSink;
        private string _sName;
        private int _nCategory = -1;
        private int _nCompID = -1;
        private int _nDispID = -1;
        private string _sPropName;
        
        public string Name
        {
            get { return _sName; }
        }

        /// <summary>
        /// The sink must be non-null before either Fire method is called, because both use it
        /// without a check.
        /// </summary>
        public JetCustomPropertyEditableAttribute(
            IPropertyGridSink iPropGridSink, 
            string sName,
            int nCategory, 
            int nCompID, 
            int nDispID,
            string sPropName)
		{
            _iPropGridSink = iPropGridSink;
            _sName = sName;
            _nCategory = nCategory;
            _nCompID = nCompID;
            _nDispID = nDispID;
            _sPropName = sPropName;
		}

        public void Fire_OnShowCustom(string sValue)
        {
            _iPropGridSink.OnShowCustom(_nCategory, _nCompID, _nDispID, _sPropName, sValue);
        }

        private void FireShowCustom(object obj)
        {
            // Any argument that is not a string becomes null here, so the sink then receives a
            // null value.
            string sValue = obj as string;
            _iPropGridSink.OnShowCustom(_nCategory, _nCompID, _nDispID, _sPropName, sValue);
        }

	}
}
