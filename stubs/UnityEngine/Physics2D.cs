// Stand-in for the Unity engine (UnityEngine.dll): 2D physics on axis-aligned box colliders. Trigger enter/exit
// messages on both objects when boxes start or stop overlapping, point and box queries, and a layer collision matrix.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] Vector2 m_Offset;
        [SerializeField] bool m_IsTrigger;

        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        internal virtual Vector2 Size => new Vector2(0, 0);

        internal (float x0, float y0, float x1, float y1) Bounds
        {
            get
            {
                var s = transform.lossyScale;
                var p = transform.position;
                float cx = p.x + m_Offset.x * s.x, cy = p.y + m_Offset.y * s.y;
                float hw = Math.Abs(Size.x * s.x) / 2, hh = Math.Abs(Size.y * s.y) / 2;
                return (cx - hw, cy - hh, cx + hw, cy + hh);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = new Vector2(1, 1);
        public Vector2 size { get => m_Size; set => m_Size = value; }
        internal override Vector2 Size => m_Size;
    }

    public static class Physics2D
    {
        static readonly bool[,] ignored = new bool[32, 32];
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        static List<Collider2D> Live() =>
            UnityHost.SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.m_Components.OfType<Collider2D>()).Where(c => c.enabled && !c.m_Destroyed).ToList();

        static bool Overlap((float x0, float y0, float x1, float y1) a, (float x0, float y0, float x1, float y1) b) =>
            a.x0 < b.x1 && b.x0 < a.x1 && a.y0 < b.y1 && b.y0 < a.y1;

        public static Collider2D[] OverlapPointAll(Vector2 point) =>
            Live().Where(c => { var b = c.Bounds; return point.x >= b.x0 && point.x <= b.x1 && point.y >= b.y0 && point.y <= b.y1; }).ToArray();

        /// <summary>
        /// The angle argument is ignored and the box stays axis-aligned, unlike Unity, which
        /// rotates the query box by that angle.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            var box = (point.x - size.x / 2, point.y - size.y / 2, point.x + size.x / 2, point.y + size.y / 2);
            return Live().Where(c => Overlap(c.Bounds, box)).ToArray();
        }

        internal static void Reset() => touching.Clear();

        internal static void Forget(GameObject g) => touching.RemoveWhere(p => p.Item1.gameObject == g || p.Item2.gameObject == g);

        // after FixedUpdate: compare the overlapping pairs with the last step's, send Enter for new ones and Exit for ended ones
        internal static void Step()
        {
            var live = Live();
            var bounds = live.Select(c => c.Bounds).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    // Any overlapping pair with a trigger gets messages here, with no Rigidbody2D
                    // needed, unlike Unity, where at least one of the pair must have a
                    // Rigidbody2D.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    if (a.transform.root == b.transform.root) continue;
                    if (Overlap(bounds[i], bounds[j])) now.Add((a, b));
                }
            var ended = touching.Where(p => !now.Contains(p)).ToList();
            var began = now.Where(p => !touching.Contains(p)).ToList();
            touching.Clear();
            touching.UnionWith(now);
            foreach (var (a, b) in began)
            {
                if (a.m_Destroyed || b.m_Destroyed) continue;
                UnityHost.Trigger(a.gameObject, "OnTriggerEnter2D", b);
                UnityHost.Trigger(b.gameObject, "OnTriggerEnter2D", a);
            }
            foreach (var (a, b) in ended)
            {
                if (!a.m_Destroyed) UnityHost.Trigger(a.gameObject, "OnTriggerExit2D", b);
                if (!b.m_Destroyed) UnityHost.Trigger(b.gameObject, "OnTriggerExit2D", a);
            }
        }
    }
}
