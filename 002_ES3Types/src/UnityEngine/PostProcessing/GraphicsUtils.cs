/*
 * Wraps Object.Destroy. Unity's overloaded null check also skips objects that are already
 * destroyed.
 */
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        /// <summary>
        /// Null is ignored.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Object.Destroy(obj);
            }
        }
    }
}
