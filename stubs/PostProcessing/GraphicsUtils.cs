// Stand-in for the post-processing package's GraphicsUtils: Destroy destroys the object.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(global::UnityEngine.Object obj)
        {
            global::UnityEngine.Object.Destroy(obj);
        }
    }
}
