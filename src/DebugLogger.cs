/*
 * A single DebugLogger is created on the first GetInstance call and reused after that; Log passes
 * each message straight to Unity's Debug.Log.
 */
using UnityEngine;

namespace Utils
{
    public class DebugLogger
    {
        private static DebugLogger m_Instance;

        public static DebugLogger GetInstance()
        {
            if (m_Instance == null)
            {
                m_Instance = new DebugLogger();
            }
            return m_Instance;
        }

        public void Log(string msg)
        {
            Debug.Log(msg);
        }
    }
}
