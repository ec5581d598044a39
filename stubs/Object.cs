// Stand-in for the Unity engine (a host that cannot be had here): objects, game objects,
// components and transforms, with the rules of Instantiate, Destroy, Find and GetComponent that
// the scripts rely on. Written from the scripts' calls; nothing renders.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The rotation argument is ignored in this stub, unlike Unity, which gives the clone that
    /// rotation.
    /// </summary>
    public class Object
    {
        internal bool m_destroyed;

        public string name { get; set; }

        // False when null or destroyed, as the engine's own test of an object.
        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.m_destroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Clone(original);
            GameObject gameObject = clone as GameObject ?? ((Component)clone).gameObject;
            gameObject.transform.position = position;
            return clone;
        }

        /// <summary>
        /// Destroy takes effect at once in this stub: the object tests false and leaves the
        /// component list straight away, whereas Unity destroys it only after the current frame's
        /// updates.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                DestroyTree(gameObject);
                gameObject.transform.SetParent(null, false);
            }
            else
            {
                Component component = (Component)obj;
                component.m_destroyed = true;
                component.gameObject.m_components.Remove(component);
                Engine.s_components.Remove(component);
            }
        }

        static void DestroyTree(GameObject gameObject)
        {
            gameObject.m_destroyed = true;
            foreach (Component component in gameObject.m_components)
            {
                component.m_destroyed = true;
                Engine.s_components.Remove(component);
            }
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                DestroyTree(gameObject.transform.GetChild(i).gameObject);
            }
        }

        // Clones the whole hierarchy of a game object, or of a component's object: new component
        // instances, public fields copied, references into the original pointed at their clones.
        static Object Clone(Object original)
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : (GameObject)original;
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, null, clones);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in clones)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, clones);
                }
            }
            Engine.Wake(root);
            return component != null ? clones[component] : root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> clones)
        {
            GameObject copy = new GameObject(source.name, source.activeSelf);
            copy.transform.SetParent(parent, false);
            clones[source] = copy;
            clones[source.transform] = copy.transform;
            foreach (Component component in source.m_components)
            {
                if (!(component is Transform))
                {
                    clones[component] = copy.Attach(Engine.Construct(component.GetType()));
                }
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                CloneTree(source.transform.GetChild(i).gameObject, copy.transform, clones);
            }
            return copy;
        }

        /// <summary>
        /// Only public fields are copied in this stub; Unity also copies private fields marked
        /// SerializeField.
        /// </summary>
        static void CopyFields(Object source, Object copy, Dictionary<Object, Object> clones)
        {
            foreach (FieldInfo field in source.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = field.GetValue(source);
                Object reference = value as Object;
                Object cloned;
                if (reference != null && clones.TryGetValue(reference, out cloned))
                {
                    value = cloned;
                }
                field.SetValue(copy, value);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        bool m_activeSelf;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            m_activeSelf = active;
            transform = (Transform)Attach(new Transform());
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Attach(Engine.Construct(typeof(T)));
            Engine.Wake(this);
            return component;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            m_components.Add(component);
            Engine.s_components.Add(component);
            return component;
        }

        // The first component assignable to T.
        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in m_components)
            {
                if (component is T) return (T)component;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        Transform m_parent;
        readonly List<Transform> m_children = new List<Transform>();

        public Transform parent { get { return m_parent; } }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        // The direct child with that name, or null.
        public Transform Find(string name)
        {
            foreach (Transform child in m_children)
            {
                if (child.gameObject.name == name) return child;
            }
            return null;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        /// <summary>
        /// worldPositionStays is ignored in this stub; in Unity, true keeps the object's world
        /// position by changing its local one.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = parent;
            if (parent != null) parent.m_children.Add(this);
            Engine.Wake(gameObject);
        }

        public void SetAsLastSibling()
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Add(this);
            }
        }
    }

    public class RectTransform : Transform
    {
    }
}
