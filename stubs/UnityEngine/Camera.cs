// Stand-in for UnityEngine.Camera: maps screen to world by the stand-in's rule "one world unit is one screen pixel", the screen centre looking at the camera's position.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged "MainCamera" in the scene, or null.</summary>
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        /// <summary>x,y in pixels (0,0 bottom left), z the distance along the camera's view; one pixel is one world unit.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3(position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x + Screen.width * 0.5f, local.y + Screen.height * 0.5f, local.z);
        }

        /// <summary>A ray from the screen point on the camera's plane, along the camera's view.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
        }
    }
}
