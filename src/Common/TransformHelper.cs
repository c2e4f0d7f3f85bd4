using UnityEngine;

namespace Common
{
    public static class TransformHelper
    {
        /// <summary>Searches all descendants of parent; null if none has the name.</summary>
        public static Transform FindChildByName(Transform parent, string name)
        {
            for (var i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i);
                if (child.name == name)
                    return child;
                var found = FindChildByName(child, name);
                if (found != null)
                    return found;
            }

            return null;
        }
    }
}
