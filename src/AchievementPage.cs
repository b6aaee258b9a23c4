/*
 * An empty page type that adds nothing to what PageBase already provides.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementPage : PageBase
{
        void Start()
        {
        }

        void Update()
        {
        }
}
