// Заглушка движка Unity (stand-in for the Unity engine): GameObject и сцена в памяти.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        // Живые объекты сцены (префабы из Resources в нее не входят)
        internal static List<GameObject> scene = new List<GameObject>();
        List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; private set; }

        public GameObject()
        {
            name = "New Game Object";
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeSelf { get { return active; } }

        bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes; Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            return scene.Find(x => x.name == name && x.activeInHierarchy);
        }

        // Для хоста: выгрузка сцены перед загрузкой новой
        public static void ClearScene()
        {
            foreach (GameObject gameObject in scene.ToArray())
            {
                if (gameObject && gameObject.transform.parent == null)
                {
                    Destroy(gameObject);
                }
            }
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject();
            copy.name = parent == null ? name + "(Clone)" : name;
            copy.active = active;
            copy.transform.SetParent(parent);
            foreach (Component component in components)
            {
                // The Transform is not cloned, so each copied child gets a new one at zero
                // position with identity rotation, while Unity keeps the children's placement.
                if (!(component is Transform))
                {
                    Component clone = component.Clone();
                    clone.gameObject = copy;
                    copy.components.Add(clone);
                }
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }

        internal void RemoveFromScene()
        {
            scene.Remove(this);
            foreach (Transform child in transform)
            {
                child.gameObject.RemoveFromScene();
            }
        }
    }
}
