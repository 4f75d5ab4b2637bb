/*
 * Spawns an effect prefab by type, places it under an optional parent and attaches a PlayEffect
 * that times it. PlayGameEffect places the object and calls Init, which stores the lifetime and
 * restarts the object. Update then adds up frame time and, once the lifetime is reached, destroys
 * the object and fires the stored callback once. A lifetime of zero or less keeps the effect alive
 * until Release is called.
 */
using System;

namespace Game
{
    public class PlayEffect : UnityEngine.MonoBehaviour
    {
        private float m_fTotalTime;
        private float m_fCurTime;
        public Action m_CallBack;
        public static Game.PlayEffect PlayGameEffect(string eType, UnityEngine.Vector3 vPos, UnityEngine.Vector3 vDir, UnityEngine.GameObject FollowObj = null, float TotalTime = 0f, Action action = null)
        {
            var v_Eobj = ResourceMgr.LoadEffect(eType);
            if (v_Eobj != null)
            {
                if (FollowObj != null)
                    v_Eobj.transform.parent = FollowObj.transform;
                v_Eobj.transform.localScale = UnityEngine.Vector3.one;
                // vPos is a local position, so with a FollowObj it is an offset from that parent.
                v_Eobj.transform.localPosition = vPos;
                if (vDir != UnityEngine.Vector3.zero)
                    v_Eobj.transform.forward = vDir;
                else
                    v_Eobj.transform.localRotation = UnityEngine.Quaternion.identity;
                var v_Play = ExtendTool.AddMissingComponent<Game.PlayEffect>(v_Eobj);
                
                v_Play.m_CallBack = action;
                v_Play.Init(TotalTime);

                return v_Play;
            }
            return null;
        }
        public void Init(float TotalTime)
        {
            m_fTotalTime = TotalTime;
            m_fCurTime = 0;           
            // Turning the object off and on makes Unity send OnDisable and OnEnable to its
            // components, so anything that starts on enable plays again from the start.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }
        void Update()
        {
            if (m_fTotalTime > 0)
            {
                if (m_fCurTime < m_fTotalTime)
                {
                    m_fCurTime += UnityEngine.Time.deltaTime;
                }
                else
                {
                    // The release branch runs on the frame after the timer reaches the total:
                    // TotalTime 1 with 0.3 s frames counts 0.3, 0.6, 0.9, 1.2 and releases on the
                    // fifth frame. Destroy takes effect at the end of the frame, so the callback
                    // still runs while the object exists.
                    m_fCurTime = 0;
                    Release();
                    if (m_CallBack != null)
                    {
                        m_CallBack();
                        // Clearing the callback means it fires at most once.
                        m_CallBack = null;
                    }
                }
            }
        }
        void Start()
        {
        }
        void OnDestroy()
        {
        }
        void OnReleaseObj()
        {
            // Sets the timer as finished before the object is destroyed.
            m_fCurTime = m_fTotalTime;
            Release();
        }
        public void Release()
        {
            // Destroy runs only while the object itself is active.
            if (gameObject.activeSelf)
                UnityEngine.Object.Destroy(gameObject);
        }
    }
}
