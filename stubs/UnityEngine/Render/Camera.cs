// Stand-in for the Unity engine: Camera (main, fieldOfView) and Canvas. Nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindAll<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    /// <summary>A UI root; its object gets a RectTransform when it is added.</summary>
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}
