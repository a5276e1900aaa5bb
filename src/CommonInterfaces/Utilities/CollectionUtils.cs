using System.Collections;

namespace Tallenex.Utilities
{
    public static class CollectionUtils
    {
        /// <summary>
        /// True for a null list or one with no items.
        /// </summary>
        public static bool IsNullOrEmptyIList(IList list)
        {
            return list == null || list.Count == 0;
        }
    }
}
