// Stand-in for the Unity engine's 2D physics, plain: rigidbodies move by their velocity, circle
// colliders overlap, and a new overlap with a trigger sends OnTriggerEnter2D.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * Time.deltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual float WorldRadius => 0f;

        public Bounds bounds => new Bounds(transform.position, new Vector3(2f * WorldRadius, 2f * WorldRadius, 0f));

        internal bool Overlaps(Vector2 point, float radius)
        {
            return Vector2.Distance(transform.position, point) <= WorldRadius + radius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float WorldRadius => radius * Mathf.Max(transform.lossyScale.x, transform.lossyScale.y);
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> sTouching = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly HashSet<(Collider2D, Collider2D)> sIgnored = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Overlapping(Vector2 point, float radius)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(col => col.enabled && col.Overlaps(point, radius));
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Overlapping(point, radius).ToArray();
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            int count = 0;
            foreach (Collider2D col in Overlapping(point, radius).Where(col => (layerMask & (1 << col.gameObject.layer)) != 0).Take(results.Length))
            {
                results[count++] = col;
            }
            return count;
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            sIgnored.Add((collider1, collider2));
            sIgnored.Add((collider2, collider1));
        }

        internal static void SendTriggers()
        {
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(col => col.enabled).ToArray();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // No Rigidbody2D is needed on either collider here, unlike Unity, where
                    // trigger messages need one.
                    if ((a.isTrigger || b.isTrigger) && !sIgnored.Contains((a, b)) && a.Overlaps(b.transform.position, b.WorldRadius))
                    {
                        touching.Add((a, b));
                        if (!sTouching.Contains((a, b)))
                        {
                            SendTriggerEnter(a, b);
                            SendTriggerEnter(b, a);
                        }
                    }
                }
            }
            sTouching = touching;
        }

        static void SendTriggerEnter(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour behaviour in self.gameObject.mComponents.OfType<MonoBehaviour>().Where(b => b.mAwoken).ToList())
            {
                Engine.Send(behaviour, "OnTriggerEnter2D", other);
            }
        }
    }

    public struct LayerMask
    {
        public int value;

        // Unity's built-in layers; any other name takes the next free layer from 8 on.
        static readonly List<string> sNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            // An unknown name is given a new layer here, unlike Unity, which returns -1 for a
            // layer that is not set up.
            if (!sNames.Contains(layerName))
            {
                sNames.Add(layerName);
            }
            return sNames.IndexOf(layerName);
        }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }
}
