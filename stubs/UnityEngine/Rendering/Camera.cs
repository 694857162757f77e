// Unity engine stand-in: Camera, projection math only (screen, viewport and world points, rays) for Screen.width/height.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? aspectOverride;

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // The first enabled camera on an active object tagged "MainCamera", as Unity picks it.
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> found = new List<Camera>();
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (Component c in go.components)
                    {
                        Camera cam = c as Camera;
                        if (cam != null && !cam.isDestroyed && cam.enabled) found.Add(cam);
                    }
                }
                return found.ToArray();
            }
        }

        public Rect pixelRect
        {
            get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }
        public float aspect
        {
            get { return aspectOverride ?? (pixelHeight == 0f ? 1f : pixelWidth / pixelHeight); }
            set { aspectOverride = value; }
        }

        // Half the view's height at the given distance along the camera's forward axis. A perspective view
        // here is a right angle high: half its height equals the distance.
        float HalfHeight(float distance)
        {
            return orthographic ? orthographicSize : distance;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        // z of a viewport point is the distance from the camera along its forward axis.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = HalfHeight(position.z), halfW = halfH * aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = HalfHeight(local.z), halfW = halfH * aspect;
            return new Vector3(local.x / halfW * 0.5f + 0.5f, local.y / halfH * 0.5f + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        // The ray starts on the near plane: parallel to forward when orthographic, away from the eye otherwise.
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }

        // Whether a world box lies (at least partly) inside this camera's view volume (beyond the near plane,
        // without a far end), for Renderer.isVisible.
        internal bool Sees(Bounds bounds, int layer)
        {
            if ((cullingMask & (1 << layer)) == 0) return false;
            Vector3 lo = bounds.min, hi = bounds.max;
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            float maxZ = float.MinValue;
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3[] locals = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z);
                locals[i] = inv * (corner - transform.position);
                maxZ = Mathf.Max(maxZ, locals[i].z);
            }
            if (maxZ < nearClipPlane) return false;
            foreach (Vector3 l in locals)
            {
                // Corners behind the near plane are taken at the near plane (a conservative box).
                float d = Mathf.Max(l.z, nearClipPlane);
                float halfH = HalfHeight(d), halfW = halfH * aspect;
                minX = Mathf.Min(minX, l.x / halfW); maxX = Mathf.Max(maxX, l.x / halfW);
                minY = Mathf.Min(minY, l.y / halfH); maxY = Mathf.Max(maxY, l.y / halfH);
            }
            return maxX >= -1f && minX <= 1f && maxY >= -1f && minY <= 1f;
        }
    }
}
