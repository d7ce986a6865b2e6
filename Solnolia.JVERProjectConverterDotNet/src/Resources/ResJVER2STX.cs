namespace Solnolia.JVERProjectConverterDotNet.Resources
{
    /// <summary>
    /// Names of the tables, columns and relations a DataSet infers when it reads a comm service file.
    /// </summary>
    internal static class ResJVER2STX
    {
        internal const string COMMSERVICEDATA = "CommServiceData";
        internal const string PATH_TEXT = "Path_Text";
        internal const string GROUP_ID = "Group_Id";
        internal const string PROPERTIES_ID = "Properties_Id";
        internal const string GROUP_TAG = "Group_Tag";
        internal const string GROUPS_GROUP = "Groups_Group";
        internal const string SERVICE_GROUPS = "Service_Groups";
        internal const string TAG_PROPERTY = "Tag_Property";
    }
}
