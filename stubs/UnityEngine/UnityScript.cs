// Stand-in for UnityScript.Lang's runtime services, which no registry serves: the members that the
// scripts converted from UnityScript call.
using System.Collections;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj) => ((IEnumerable) obj).GetEnumerator();

        /// <summary>UnityScript writes a changed value-type item back here; transforms are references, so nothing is to do.</summary>
        public static void Update(IEnumerator enumerator, object newValue)
        {
        }
    }
}
