// Stand-in of Unity's editor (namespace UnityEditor), not Unity itself: the two delegates that the
// host invokes, for an editor tick and for a change of build target.
using System;

namespace UnityEditor
{
    public static class EditorApplication
    {
        public static Action update;
    }

    public static class EditorUserBuildSettings
    {
        public static Action activeBuildTargetChanged;
    }
}
