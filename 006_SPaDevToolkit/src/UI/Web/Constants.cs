/*
 * Keeps query string parameter names as constants so callers share one spelling for the content
 * type, list, item and mode keys.
 */
namespace SPaDevToolkit.UI.Web
{
    public static class Constants
    {
        public const string QueryStringParam_ContentType = "ctype";
        public const string QueryStringParam_ListType = "ltype";
        public const string QueryStringParam_ListTemplateID = "ltid";
        public const string QueryStringParam_ListID = "List";
        public const string QueryStringParam_ItemID = "ID";
        /// <summary>
        /// This is a different key from "ctype" above, so callers must use whichever one the URL
        /// actually carries.
        /// </summary>
        public const string QueryStringParam_ContentTypeId = "ContentTypeId";
        public const string QueryStringParam_Mode = "mode";
    }
}
