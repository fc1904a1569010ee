// Stand-in for Unity's UnityEngine physics: sphere and axis-aligned box colliders, Rigidbody, queries, contacts.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public abstract class Collider : Component
{
    public bool isTrigger { get; set; }
    public bool enabled { get; set; } = true;

    public Rigidbody attachedRigidbody
    {
        get
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var rb = t.GetComponent<Rigidbody>();
                if (rb != null) return rb;
            }
            return null;
        }
    }

    internal abstract Vector3 Min { get; }
    internal abstract Vector3 Max { get; }
    internal abstract Vector3 Closest(Vector3 p);
    internal abstract bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 n);
}

public class SphereCollider : Collider
{
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
    internal Vector3 C => transform.position + center;
    internal override Vector3 Min => C - Vector3.one * radius;
    internal override Vector3 Max => C + Vector3.one * radius;

    internal override Vector3 Closest(Vector3 p)
    {
        var d = p - C;
        return d.magnitude <= radius ? p : C + d.normalized * radius;
    }

    internal override bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 n)
    {
        var m = o - C;
        float b = Vector3.Dot(m, d), c = m.sqrMagnitude - radius * radius, disc = b * b - c;
        t = -b - (float)Math.Sqrt(Math.Max(disc, 0f));
        n = (o + d * t - C).normalized;
        return c > 0f && disc >= 0f && t >= 0f;
    }
}

// Axis-aligned: the object's rotation is ignored.
public class BoxCollider : Collider
{
    public Vector3 center { get; set; }
    public Vector3 size { get; set; } = Vector3.one;
    internal override Vector3 Min => transform.position + center - size * 0.5f;
    internal override Vector3 Max => transform.position + center + size * 0.5f;

    internal override Vector3 Closest(Vector3 p)
    {
        Vector3 a = Min, b = Max;
        return new Vector3(Mathf.Clamp(p.x, a.x, b.x), Mathf.Clamp(p.y, a.y, b.y), Mathf.Clamp(p.z, a.z, b.z));
    }

    internal override bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 n)
    {
        float near = float.NegativeInfinity, far = float.PositiveInfinity;
        n = Vector3.zero;
        for (int i = 0; i < 3; i++)
        {
            float oi = At(o, i), di = At(d, i), lo = At(Min, i), hi = At(Max, i);
            if (di == 0f)
            {
                if (oi < lo || oi > hi) far = float.NegativeInfinity;
                continue;
            }
            float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
            if (Math.Min(t1, t2) > near)
            {
                near = Math.Min(t1, t2);
                n = new Vector3(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0) * -Math.Sign(di);
            }
            far = Math.Min(far, Math.Max(t1, t2));
        }
        t = near;
        return near <= far && near > 0f;
    }

    static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
}

public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

public class Rigidbody : Component
{
    public float mass { get; set; } = 1f;
    public Vector3 velocity { get; set; }
    public bool useGravity { get; set; } = true;
    public bool isKinematic { get; set; }

    /// <summary>
    /// Velocity changes at once, even on a kinematic body, whereas Unity applies the force during
    /// the next physics step and ignores it when isKinematic is set.
    /// </summary>
    public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
    {
        float dt = Time.fixedDeltaTime;
        velocity += mode == ForceMode.Force ? force / mass * dt
            : mode == ForceMode.Acceleration ? force * dt
            : mode == ForceMode.Impulse ? force / mass : force;
    }
}

public class Collision
{
    internal Collision(Collider other)
    {
        collider = other;
        rigidbody = other.attachedRigidbody;
    }

    public Collider collider { get; }
    public Rigidbody rigidbody { get; }
    public GameObject gameObject => collider.gameObject;
    public Transform transform => collider.transform;
}

public static class Physics
{
    public const int DefaultRaycastLayers = ~(1 << 2);
    static HashSet<(Collider, Collider)> touching = new();

    static List<Collider> All(int mask) => EngineHost.Active<Collider>().FindAll(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0);

    static bool Overlap(Collider a, Collider b, float tol)
    {
        if (a is SphereCollider sa) return (b.Closest(sa.C) - sa.C).magnitude <= sa.radius + tol;
        if (b is SphereCollider) return Overlap(b, a, tol);
        Vector3 a0 = a.Min, a1 = a.Max, b0 = b.Min, b1 = b.Max;
        return a0.x <= b1.x + tol && b0.x <= a1.x + tol && a0.y <= b1.y + tol && b0.y <= a1.y + tol
            && a0.z <= b1.z + tol && b0.z <= a1.z + tol;
    }

    public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, -1);

    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
        All(layerMask).FindAll(c => (c.Closest(position) - position).magnitude <= radius).ToArray();

    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask = DefaultRaycastLayers) =>
        Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask = DefaultRaycastLayers)
    {
        hit = default;
        var d = direction.normalized;
        float best = maxDistance;
        bool found = false;
        foreach (var c in All(layerMask))
        {
            // Cast fails for a collider that contains the origin.
            if (c.Cast(origin, d, out float t, out Vector3 n) && t <= best)
            {
                best = t;
                found = true;
                hit = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
            }
        }
        return found;
    }

    public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask = DefaultRaycastLayers)
    {
        var d = end - start;
        return Raycast(start, d, out hit, d.magnitude, layerMask);
    }

    internal static void Step()
    {
        float dt = Time.fixedDeltaTime;
        var cols = All(-1);
        foreach (var body in EngineHost.Active<Rigidbody>())
        {
            var go = body.gameObject;
            if (body.isKinematic) continue;
            var v = body.velocity;
            if (body.useGravity) v.y -= 9.81f * dt;
            go.transform.position += v * dt;
            // Rest on top of a static solid collider when falling into it.
            var col = cols.Find(c => c.gameObject == go && !c.isTrigger);
            // Only downward motion into a collider without a Rigidbody is pushed back out, so
            // other overlaps pass through, unlike Unity's solver, which separates every pair of
            // non-trigger colliders.
            foreach (var other in cols)
            {
                if (col != null && v.y < 0f && !other.isTrigger && other.attachedRigidbody == null && Overlap(col, other, 0f))
                {
                    var p = go.transform.position;
                    p.y += other.Max.y - col.Min.y;
                    go.transform.position = p;
                    v.y = 0f;
                }
            }
            body.velocity = v;
        }
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < cols.Count; i++)
        {
            for (int j = i + 1; j < cols.Count; j++)
            {
                Collider a = cols[i], b = cols[j];
                Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                if (ra == rb || !Overlap(a, b, 0.001f)) continue;
                now.Add((a, b));
                if (touching.Contains((a, b))) continue;
                bool trigger = a.isTrigger || b.isTrigger;
                Notify(a, b, trigger);
                Notify(b, a, trigger);
            }
        }
        touching = now;
    }

    /// <summary>
    /// Only the enter messages are sent in this stub, while Unity also sends the Stay and Exit
    /// messages for collisions and triggers.
    /// </summary>
    static void Notify(Collider self, Collider other, bool trigger)
    {
        foreach (var mb in self.gameObject.GetComponents<MonoBehaviour>())
        {
            if (trigger) EngineHost.Send(mb, "OnTriggerEnter", typeof(Collider), other);
            else EngineHost.Send(mb, "OnCollisionEnter", typeof(Collision), new Collision(other));
        }
    }

    internal static void Reset() => touching.Clear();
}
