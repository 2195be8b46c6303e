using UnityEngine;

namespace RalvoTo.Plugins.Utils
{
    /// <summary>
    /// One instance kept across scene loads: the one placed in a scene, or one made on first use. A
    /// later copy destroys its own GameObject.
    /// </summary>
    public class SingletonInstance<T> : MonoBehaviour where T : SingletonInstance<T>, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
