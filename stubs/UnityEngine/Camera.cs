// Stand-in for Unity's Camera (an orthographic 2D camera looking along +z); not Unity's code.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>The first enabled camera on an active scene object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Host.cameras)
                    if (!c.destroyed && c.m_Enabled && !c.m_GameObject.isPrefab && c.m_GameObject.activeInHierarchy && c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        float UnitsPerPixel => 2f * orthographicSize / pixelHeight;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            var origin = new Vector3(c.x + (pos.x - pixelWidth / 2f) * k, c.y + (pos.y - pixelHeight / 2f) * k, c.z);
            // The ray always points along +z here, ignoring the camera's rotation and the
            // orthographic flag; Unity casts along the camera's forward axis and also handles
            // perspective cameras.
            return new Ray(origin, new Vector3(0, 0, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3((pos.x - c.x) / k + pixelWidth / 2f, (pos.y - c.y) / k + pixelHeight / 2f, pos.z - c.z);
        }
    }
}
