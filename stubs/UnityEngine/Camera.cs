// Stand-in for UnityEngine's Camera: maps screen and world with a plain perspective (vertical fieldOfView,
// aspect = screen width / height) or orthographic projection looking down the camera's forward.
// Camera.main is the first enabled live camera tagged "MainCamera", else the first enabled live camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float nearClipPlane { get; set; } = 0.3f;

        public RenderTexture targetTexture { get; set; }

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public float depth { get; set; }

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Live())
                {
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                // Unity returns null when no enabled camera is tagged MainCamera; this fallback to
                // the first enabled camera differs.
                return first;
            }
        }

        public static Camera[] allCameras
        {
            get { return Live().ToArray(); }
        }

        static List<Camera> Live()
        {
            List<Camera> list = new List<Camera>();
            foreach (Object o in EngineLoop.FindLive(typeof(Camera), false))
            {
                Camera c = (Camera)o;
                if (c.enabled) list.Add(c);
            }
            return list;
        }

        public int pixelWidth
        {
            // Unity scales the pixel size by the camera's viewport rect; here every camera covers
            // the whole screen or target texture.
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
        }

        /// <summary>Half the view's height and width at distance 1 (perspective) or in world units (orthographic).</summary>
        void HalfExtents(out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            halfW = halfH * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 v = Quaternion.Inverse(t.rotation) * (position - t.position);
            HalfExtents(out float halfW, out float halfH);
            float dx = orthographic ? 1f : v.z;
            if (Math.Abs(dx) < 1e-6f) dx = 1e-6f;
            return new Vector3(v.x / (dx * halfW) * 0.5f + 0.5f, v.y / (dx * halfH) * 0.5f + 0.5f, v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 vp = WorldToViewportPoint(position);
            return new Vector3(vp.x * pixelWidth, vp.y * pixelHeight, vp.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            HalfExtents(out float halfW, out float halfH);
            float nx = position.x * 2f - 1f;
            float ny = position.y * 2f - 1f;
            float z = position.z;
            Vector3 v = orthographic ? new Vector3(nx * halfW, ny * halfH, z) : new Vector3(nx * halfW * z, ny * halfH * z, z);
            Transform t = transform;
            return t.position + t.rotation * v;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            HalfExtents(out float halfW, out float halfH);
            float nx = position.x * 2f - 1f;
            float ny = position.y * 2f - 1f;
            Transform t = transform;
            if (orthographic)
            {
                Vector3 o = t.position + t.rotation * new Vector3(nx * halfW, ny * halfH, nearClipPlane);
                return new Ray(o, t.forward);
            }
            Vector3 dir = t.rotation * new Vector3(nx * halfW, ny * halfH, 1f);
            return new Ray(t.position + dir * nearClipPlane, dir);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        /// <summary>Whether a world point is in front of the camera and inside its view.</summary>
        internal bool Sees(Vector3 world)
        {
            Vector3 vp = WorldToViewportPoint(world);
            return vp.z > 0f && vp.x >= 0f && vp.x <= 1f && vp.y >= 0f && vp.y <= 1f;
        }

        /// <summary>Nothing is drawn: a target texture only takes the clear colour.</summary>
        public void Render()
        {
            // Skybox also fills the texture with the background colour here, where Unity draws the
            // skybox material when one is set.
            if (targetTexture != null && (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox))
            {
                targetTexture.m_Contents = backgroundColor;
            }
        }
    }
}
