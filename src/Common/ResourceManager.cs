using UnityEngine;

namespace Common
{
    public static class ResourceManager
    {
        public static GameObject LoadScenePrefab(string name)
        {
            return Resources.Load<GameObject>(name);
        }

        public static Sprite LoadSprite(string name)
        {
            return Resources.Load<Sprite>(name);
        }

        public static AudioClip LoadSound(string name)
        {
            return Resources.Load<AudioClip>(name);
        }
    }
}
