// Stand-in for the Unity engine: objects, GameObjects and components, Instantiate and Destroy,
// and the messages (Awake and the others) that the frame loop in Engine.cs sends.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string mName;
        internal bool mDestroyed;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        internal virtual bool Alive => !mDestroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && obj.Alive;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject clone = Clone(original, null, map);
            foreach (var pair in map)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.SetActive(original.activeSelf);
            return clone;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name) { layer = original.layer };
            clone.SetActive(parent != null && original.activeSelf);
            clone.transform.SetParent(parent);
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component component in original.mComponents.Skip(1))
            {
                map[component] = clone.Add(component.GetType(), false);
            }
            foreach (Transform child in original.transform.mChildren)
            {
                Clone(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        /// <summary>
        /// Copies the public and [SerializeField] fields, as Unity's serializer does; references into
        /// the copied hierarchy point at the copies, and lists are copied.
        /// </summary>
        internal static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(target, MapValue(field.GetValue(source), map));
                    }
                }
            }
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            if (value is Object && map.TryGetValue(value, out object copy))
            {
                return copy;
            }
            // Arrays are returned as they are, so the clone shares them with the original, unlike
            // Unity's Instantiate, which gives the clone its own serialized arrays.
            if (value is IList list && !(value is Array))
            {
                var listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    listCopy.Add(MapValue(item, map));
                }
                return listCopy;
            }
            return value;
        }

        /// <summary>
        /// Destroys at the end of the frame, or t seconds later.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.sDestroys.Add((obj, Time.time + t));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched, so asking for GameObject gives an empty array, unlike
            // Unity, which returns the active GameObjects.
            return Engine.sObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.mComponents).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform), false);
            Engine.sObjects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Awakes every component below that becomes active for the first time.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in InChildren(false).OfType<MonoBehaviour>().ToList())
                {
                    behaviour.Awaken();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Add(typeof(T), true);
        }

        internal Component Add(Type type, bool addRequired)
        {
            foreach (RequireComponent require in addRequired ? type.GetCustomAttributes<RequireComponent>(true) : new RequireComponent[0])
            {
                if (!mComponents.Any(require.mType.IsInstanceOfType))
                {
                    Add(require.mType, true);
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            component.mGameObject = this;
            mComponents.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Awaken();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return mComponents.OfType<T>().FirstOrDefault();
        }

        internal IEnumerable<Component> InChildren(bool includeInactive)
        {
            IEnumerable<Component> own = includeInactive || activeInHierarchy ? mComponents : Enumerable.Empty<Component>();
            return own.Concat(transform.mChildren.SelectMany(child => child.gameObject.InChildren(includeInactive)));
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        internal override bool Alive => !mDestroyed && mGameObject.Alive;
        public GameObject gameObject => mGameObject;

        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        public Transform transform => mGameObject.transform;

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return mGameObject.InChildren(includeInactive).OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too, unlike Unity's GetComponentInParent, which by
            // default skips inactive GameObjects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;

        internal void Awaken()
        {
            if (!mAwoken)
            {
                mAwoken = true;
                Engine.Send(this, "Awake");
            }
        }

        /// <summary>
        /// Runs to the first yield now; Engine.Step resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // This starts even on an inactive object, unlike Unity, which refuses and logs an
            // error.
            var coroutine = new Coroutine { mOwner = this, mRoutine = routine };
            Engine.sCoroutines.Add(coroutine);
            coroutine.Resume();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Engine.sCoroutines.Where(coroutine => coroutine.mOwner == this))
            {
                coroutine.mDone = true;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type mType;

        public RequireComponent(Type type)
        {
            mType = type;
        }
    }
}
