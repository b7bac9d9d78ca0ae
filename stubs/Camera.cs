// Stand-in for Unity's Camera: Camera.main, a perspective ScreenPointToRay and WorldToScreenPoint.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get { return Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
        }

        float TanHalfFov { get { return MathF.Tan(fieldOfView * MathF.PI / 360); } }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float half = Screen.height / 2f, tan = TanHalfFov;
            float x = (pos.x - Screen.width / 2f) / half * tan, y = (pos.y - half) / half * tan;
            Vector3 dir = transform.forward;
            if (x != 0 || y != 0) dir = (dir + transform.right * x + transform.up * y).normalized;
            // The ray starts at the camera position here, whereas Unity's starts on the near clip
            // plane.
            return new Ray(transform.position, dir);
        }

        public Ray ScreenPointToRay(Vector2 pos) { return ScreenPointToRay(new Vector3(pos.x, pos.y, 0)); }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = position - transform.position;
            float z = Vector3.Dot(v, transform.forward);
            float half = Screen.height / 2f, scale = half / ((z == 0 ? 1e-6f : z) * TanHalfFov);
            return new Vector3(Screen.width / 2f + Vector3.Dot(v, transform.right) * scale, half + Vector3.Dot(v, transform.up) * scale, z);
        }
    }
}
