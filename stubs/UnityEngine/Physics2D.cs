// Stands in for Unity so that the scripts can run here: vectors and a plain 2D physics of boxes.
// Bodies move by their velocity and pass through each other; overlaps send the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => ((Vector3)this).normalized;

        public static Vector2 Reflect(Vector2 inDirection, Vector2 inNormal)
        {
            float twiceDot = 2f * (inDirection.x * inNormal.x + inDirection.y * inNormal.y);
            return new Vector2(inDirection.x - twiceDot * inNormal.x, inDirection.y - twiceDot * inNormal.y);
        }

        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? new Vector3(x / magnitude, y / magnitude, z / magnitude) : new Vector3(0f, 0f, 0f);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        internal static void Clear()
        {
            ignored.Clear();
            touching.Clear();
        }

        internal static void Step()
        {
            foreach (Rigidbody2D body in Host.All<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy))
            {
                Vector3 p = body.transform.position;
                // Bodies here move by their velocity alone with no gravity, while a Unity
                // Rigidbody2D falls under gravity by default.
                body.transform.position = new Vector3(p.x + body.velocity.x * Time.deltaTime, p.y + body.velocity.y * Time.deltaTime, p.z);
            }
            BoxCollider2D[] boxes = Host.All<BoxCollider2D>().Where(b => b.isActiveAndEnabled).ToArray();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>()) && !ignored.Contains((a, b)) && Overlap(a, b, 0) > 0f && Overlap(a, b, 1) > 0f)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now.Union(touching))
            {
                string phase = !now.Contains((a, b)) ? "Exit" : touching.Contains((a, b)) ? "Stay" : "Enter";
                // Solid contacts get only Enter and Exit here; Unity also sends OnCollisionStay2D
                // every step while they touch.
                if (a.isTrigger || b.isTrigger || phase != "Stay")
                {
                    Send(a, b, phase);
                    Send(b, a, phase);
                }
            }
            touching = now;
        }

        // How deep the two boxes overlap along x (axis 0) or y (axis 1).
        private static float Overlap(BoxCollider2D a, BoxCollider2D b, int axis)
        {
            float distance = axis == 0 ? a.transform.position.x - b.transform.position.x : a.transform.position.y - b.transform.position.y;
            float reach = axis == 0 ? (a.size.x + b.size.x) / 2f : (a.size.y + b.size.y) / 2f;
            return reach - Math.Abs(distance);
        }

        private static void Send(BoxCollider2D self, BoxCollider2D other, string phase)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            object argument = other;
            if (!trigger)
            {
                bool alongX = Overlap(self, other, 0) < Overlap(self, other, 1);
                float dx = self.transform.position.x - other.transform.position.x;
                float dy = self.transform.position.y - other.transform.position.y;
                Vector2 normal = alongX ? new Vector2(dx < 0f ? -1f : 1f, 0f) : new Vector2(0f, dy < 0f ? -1f : 1f);
                argument = new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { normal = normal } } };
            }
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Send((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", argument);
            }
        }
    }
}
