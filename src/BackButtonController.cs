/*
 * Sends the device back key (Escape) to the most recently registered BackButtonEvent, so stacked
 * screens close top-first. Screens register with AddBack and unregister with RemoveBack, and both
 * go through the static Instance set in Awake, so that Awake must run before either is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BackButtonController : MonoBehaviour
{
        public static BackButtonController Instance;

        public List<BackButtonEvent> List;

        private void Awake()
        {
                Instance = this;
        }

        public void Update()
        {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                        // Only the last entry fires; an empty list or a null UnityEvent makes
                        // Escape do nothing.
                        if (List.Count > 0 && List[List.Count - 1].BackEvent != null)
                        {
                                List[List.Count - 1].BackEvent.Invoke();
                        }
                }
        }

        public static void AddBack(BackButtonEvent back)
        {
                // The Contains check keeps one entry per event, so a repeated AddBack leaves it
                // where it was rather than moving it to the top.
                if (!Instance.List.Contains(back))
                        Instance.List.Add(back);
        }

        public static void RemoveBack(BackButtonEvent back)
        {
                Instance.List.Remove(back);
        }
}

public class BackButtonEvent : MonoBehaviour
{
        public UnityEvent BackEvent;

        public void BackButtonClicked()
        {
                if (BackEvent != null)
                {
                        BackEvent.Invoke();
                }
        }
}
