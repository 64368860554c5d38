/*
 * Abstract base for level objects: each keeps its current and start position, its start properties
 * and a working copy of them, an active flag and its scene view GA; subclasses set these in
 * Initial, restore them in ResetObject and respond in Action.
 */
using System.Collections.Generic;

namespace GalbeVia
{
    /// <summary>
    /// Игровой объект уровня
    /// </summary>
    public abstract class TGameObject
    {
        public Position CurPosition;
        public Position StartPosition;
        public int IndexObject;
        public TypeGameObject Type;
        public Dictionary<string, string> Properties;
        public Dictionary<string, string> StartProperties;
        public bool active;
        // Вид объекта на сцене
        public GObject GA;

        public abstract void Initial(ref Dictionary<string, string> PropertiesString);

        public abstract void ResetObject();

        public abstract void Action(ref TMap Map, ref Dictionary<string, TGameObject> ArrayObject, Actions ActionObject);
    }
}
