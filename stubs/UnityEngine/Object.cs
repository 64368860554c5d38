// Заглушка движка Unity (stand-in for the Unity engine): UnityEngine.Object.
// Сцена держится в памяти; Unity здесь не запускается.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool IsAlive { get { return !destroyed; } }

        public static implicit operator bool(Object obj)
        {
            return obj != null && obj.IsAlive;
        }

        // Копия префаба со всеми детьми и компонентами
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = (original as GameObject).Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject == null)
            {
                obj.destroyed = true;
                return;
            }
            // Removal happens at once, while Unity destroys the object only after the current
            // frame's update.
            gameObject.transform.SetParent(null);
            foreach (Transform child in new List<Transform>(gameObject.transform.children))
            {
                Destroy(child.gameObject);
            }
            GameObject.scene.Remove(gameObject);
            obj.destroyed = true;
        }
    }
}
