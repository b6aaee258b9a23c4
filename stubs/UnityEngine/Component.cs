// Stand-in for Unity's Component, Behaviour and MonoBehaviour (component access, enabled, coroutines);
// not Unity's code. The life cycle itself runs in Host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;

        /// <summary>
        /// Unity's Component.tag can also be set; here it is read-only.
        /// </summary>
        public string tag
        {
            get => m_GameObject.tag;
        }

        public bool CompareTag(string tag) => m_GameObject.tag == tag;
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Host.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Life-cycle state kept by Host: Awake done, OnEnable delivered (and no OnDisable since), Start done.
        internal bool awoken, isLive, started;
        internal Host.Messages messages;
        internal List<Coroutine> coroutines;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine is null) throw new NullReferenceException("routine is null");
            if (!m_GameObject.activeInHierarchy || m_GameObject.isPrefab)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            (coroutines ??= new List<Coroutine>()).Add(c);
            Coroutine.running.Add(c);
            c.Resume();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (!(routine is null) && routine.owner == this) routine.Stop();
        }

        public void StopAllCoroutines()
        {
            if (coroutines is null) return;
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
        }
    }
}
