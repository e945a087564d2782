// Stand-in for UnityEngine.Camera: renders nothing; projects points with a plain pinhole model on the fixed screen.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }

    public enum DepthTextureMode
    {
        None = 0
    }

    public enum RenderingPath
    {
        UsePlayerSettings = -1,
        Forward = 1
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// These three are fixed here. In Unity, fieldOfView, nearClipPlane and farClipPlane can be
        /// set, and these are their defaults.
        /// </summary>
        private const float FieldOfView = 60f;
        private const float NearClipPlane = 0.3f;
        private const float FarClipPlane = 1000f;

        private bool _hasCustomView;
        private Matrix4x4 _customView;
        private bool _hasCustomProjection;
        private Matrix4x4 _customProjection;

        public RenderTexture targetTexture { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;

        // The first enabled camera on an active object tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera fallback = null;
                foreach (var camera in FindObjectsOfType<Camera>())
                {
                    if (!camera.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                    if (fallback == null)
                    {
                        fallback = camera;
                    }
                }
                // Unity's Camera.main gives null when no enabled camera is tagged MainCamera. This
                // stub falls back to the first other enabled camera.
                return fallback;
            }
        }

        // World to camera space, camera looking down -z as in the engine; from the transform unless set.
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                if (_hasCustomView)
                {
                    return _customView;
                }
                Vector3 position = transform.position;
                Vector3 right = transform.right;
                Vector3 up = transform.up;
                Vector3 forward = transform.forward;
                var m = new Matrix4x4();
                m.m00 = right.x;
                m.m01 = right.y;
                m.m02 = right.z;
                m.m03 = -Vector3.Dot(right, position);
                m.m10 = up.x;
                m.m11 = up.y;
                m.m12 = up.z;
                m.m13 = -Vector3.Dot(up, position);
                m.m20 = -forward.x;
                m.m21 = -forward.y;
                m.m22 = -forward.z;
                m.m23 = Vector3.Dot(forward, position);
                m.m33 = 1f;
                return m;
            }
            set
            {
                _customView = value;
                // There is no way back to the transform-driven matrix, unlike Unity's
                // ResetWorldToCameraMatrix.
                _hasCustomView = true;
            }
        }

        // A perspective projection with a 60° vertical field of view and the screen's aspect, unless set.
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (_hasCustomProjection)
                {
                    return _customProjection;
                }
                // This always uses the screen's aspect, even when targetTexture is set, whose size
                // Unity would use.
                float aspect = (float)Screen.width / Screen.height;
                float f = 1f / (float)Math.Tan(FieldOfView * 0.5f * Math.PI / 180.0);
                var m = new Matrix4x4();
                m.m00 = f / aspect;
                m.m11 = f;
                m.m22 = -(FarClipPlane + NearClipPlane) / (FarClipPlane - NearClipPlane);
                m.m23 = -2f * FarClipPlane * NearClipPlane / (FarClipPlane - NearClipPlane);
                m.m32 = -1f;
                return m;
            }
            set
            {
                _customProjection = value;
                _hasCustomProjection = true;
            }
        }

        // Pixels from the bottom-left corner; z is the distance in front of the camera (negative behind it).
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Matrix4x4 v = worldToCameraMatrix;
            float cx = v.m00 * position.x + v.m01 * position.y + v.m02 * position.z + v.m03;
            float cy = v.m10 * position.x + v.m11 * position.y + v.m12 * position.z + v.m13;
            float cz = v.m20 * position.x + v.m21 * position.y + v.m22 * position.z + v.m23;

            Matrix4x4 p = projectionMatrix;
            float clipX = p.m00 * cx + p.m01 * cy + p.m02 * cz + p.m03;
            float clipY = p.m10 * cx + p.m11 * cy + p.m12 * cz + p.m13;
            float clipW = p.m30 * cx + p.m31 * cy + p.m32 * cz + p.m33;

            float screenX = (clipX / clipW + 1f) * 0.5f * Screen.width;
            float screenY = (clipY / clipW + 1f) * 0.5f * Screen.height;
            return new Vector3(screenX, screenY, -cz);
        }
    }
}
