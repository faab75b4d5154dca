/*
 * Gives a state manager subclass a static instance found in the scene on first access and cached
 * per type T; DestroyInstance clears the cache so the next access searches again.
 */
using UnityEngine;

namespace GameStateLibrary.StateMng
{
    public abstract class SingletonStateMng<T> : StateMng
        where T : class 
    {
        static T m_Instance = null;

        public static T Instance
        {
            get
            {
                // 캐싱
                if (m_Instance == null)
                    m_Instance = FindObjectOfType(typeof(T)) as T;

                return m_Instance;
            }
        }

        public void DestroyInstance()
        {
            m_Instance = null;
        }
    }
}
