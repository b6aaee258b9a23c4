using UnityEngine;
using UnityEngine.UI;

public class ViewFps : MonoBehaviour
{
        private float accum = 0; // Sum of the FPS values measured since the last reset
        private int frames = 0; // Frames counted since the last reset
        private string sFPS = string.Empty;
        public int nbDecimal = 1;
        [SerializeField] private Text _txtFps;

        private void Start()
        {
                if (_txtFps == null)
                {
                        _txtFps = GetComponent<Text>();
                }
        }

        private void Update()
        {
                // Instead of just displaying Time.frameCount, we do some simple math to display FPS
                accum += Time.timeScale / Time.deltaTime;
                ++frames;

                var fps = accum / frames;
                sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10)) + " fps";

                _txtFps.text = sFPS;
                if (frames >= 30)
                {
                        accum = 0;
                        frames = 0;
                }
        }
}
