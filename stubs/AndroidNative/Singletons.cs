// Stand-in for the Android native plugin's singleton pattern (SA.Common.Pattern.SA_Singleton<T>,
// and SA_Singleton<T> without a namespace): one object per type, made on first use and kept
// across scene loads. Not the plugin's code.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }
    }
}

public abstract class SA_Singleton<T> : SA.Common.Pattern.SA_Singleton<T> where T : MonoBehaviour { }
