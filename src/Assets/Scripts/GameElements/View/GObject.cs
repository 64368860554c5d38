using UnityEngine;

namespace GalbeVia
{
    /// <summary>
    /// Вид игрового объекта на сцене (компонент префаба)
    /// </summary>
    public class GObject : MonoBehaviour
    {
        public Vector3 DirectionObject; // куда отправляет телепорт
        public Color BasicColor = Color.white;

        // Возврат к началу уровня; default(Position) и dirNull оставляют место и поворот
        public virtual void GResetLevel(Position StartPos, Directions StartDir)
        {
            if (StartPos != null)
            {
                transform.position = new Vector3(StartPos.y, StartPos.z, StartPos.x);
            }
            if (StartDir != Directions.dirNull)
            {
                transform.rotation = Quaternion.Euler(0, ((int)StartDir - 2) * 90, 0);
            }
        }
    }
}
