// Stand-in for Unity's Component, Behaviour and MonoBehaviour: life cycle state, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        [NonSerialized] internal bool awoken, started, enabledState;

        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled == value) return; m_Enabled = value; if (m_GameObject is GameObject) UpdateState(); }
        }
        public bool isActiveAndEnabled { get { return enabledState; } }

        internal void UpdateState()
        {
            if (destroyed) return;
            bool live = m_GameObject.Live;
            if (live && !awoken) { awoken = true; EngineLoop.CallByName(this, "Awake"); }
            bool on = m_Enabled && m_GameObject.Live && !destroyed;
            if (on && !enabledState) { enabledState = true; EngineLoop.CallByName(this, "OnEnable"); }
            else if (!on && enabledState) { enabledState = false; EngineLoop.CallByName(this, "OnDisable"); }
            if (!m_GameObject.Live && this is MonoBehaviour) ((MonoBehaviour)this).StopAllCoroutines();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopAllCoroutines()
        {
            foreach (var co in EngineLoop.coroutines) if (ReferenceEquals(co.owner, this)) co.done = true;
        }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
        public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }
    }

    // Stand-in for Unity's Rigidbody: no physics runs here, forces are ignored.
    public class Rigidbody : Component
    {
        /// <summary>
        /// Ignores every argument and moves nothing, unlike Unity, where AddForce changes the
        /// body's velocity in the physics simulation.
        /// </summary>
        public void AddForce(float x, float y, float z, ForceMode mode) { }
    }

    /// <summary>
    /// Only VelocityChange is declared here, with Unity's value 2; Unity's enum also has Force,
    /// Impulse and Acceleration.
    /// </summary>
    public enum ForceMode { VelocityChange = 2 }
}
