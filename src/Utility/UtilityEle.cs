namespace Cost.Utility
{
    /// <summary>
    /// Attribute and button names of the HTML form pages.
    /// </summary>
    public static class UtilityEle
    {
        public const string InputInitData = "InitData";
        public const string UP = "Up";
        public const string DOWN = "Down";
        public const string SAVE = "Save";
        public const string SAVELOOK = "SaveLook";
        public const string UPDATE = "Update";
        public const string VIEW = "View";
        public const string NEW = "New";
        public const string PRINT = "Print";
        public const string DELETE = "Delete";
        public const string DELROW = "DelRow";
        public const string ADDROW = "AddRow";
        public const string SINGLEINSERT = "SingleInsert";
        public const string MULTINSERT = "MultInsert";
        public const string CLEAR = "Clear";

        /// <summary>
        /// The element as a page script takes it: its DOM object. Mono's HtmlElement has no DOM object
        /// to give (DomElement throws there), so under Mono it is the browser engine's element.
        /// </summary>
        public static object ScriptArg(System.Windows.Forms.HtmlElement ele)
        {
            System.Reflection.FieldInfo engineElement = typeof(System.Windows.Forms.HtmlElement).GetField("element", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            return engineElement != null ? engineElement.GetValue(ele) : ele.DomElement;
        }

        public static class Events
        {
            public const string MOUSECLICK = "onclick";
        }
    }
}
