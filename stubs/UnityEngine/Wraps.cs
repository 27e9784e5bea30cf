// Stand-in additions to the Unity engine used by the Lua wraps' classes: Physics.OverlapSphere (colliders whose bounds come
// within the radius), an AudioClip's sample data (SetData/GetData, kept in memory), and the delegate types DelegateFactory names
// (Application callbacks, Canvas.WillRenderCanvases).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        /// <summary>
        /// Only each enabled collider's axis-aligned bounds are tested here, through their point
        /// nearest the centre, unlike Unity, which tests each collider's own shape.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var found = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 min = c.bounds.min, max = c.bounds.max;
                Vector3 nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if ((nearest - position).sqrMagnitude <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }
    }

    public sealed partial class AudioClip
    {
        float[] data;
        public bool SetData(float[] values, int offsetSamples)
        {
            if (data == null) data = new float[samples * channels];
            Array.Copy(values, 0, data, offsetSamples, Math.Min(values.Length, data.Length - offsetSamples));
            return true;
        }
        public bool GetData(float[] values, int offsetSamples)
        {
            if (data == null) { Array.Clear(values, 0, values.Length); return true; }
            Array.Copy(data, offsetSamples, values, 0, Math.Min(values.Length, data.Length - offsetSamples));
            return true;
        }
    }
}

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static partial class Application
    {
        public delegate void LowMemoryCallback();
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
    }

    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();
    }
}
