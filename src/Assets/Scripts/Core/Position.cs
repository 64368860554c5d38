namespace GalbeVia
{
    /// <summary>
    /// Позиция на карте уровня (на сцене рисуется в Vector3(y, z, x))
    /// </summary>
    public class Position
    {
        public int x;
        public int y;
        public int z;

        public Position(int X, int Y, int Z)
        {
            x = X;
            y = Y;
            z = Z;
        }

        public Position(Position Pos)
        {
            x = Pos.x;
            y = Pos.y;
            z = Pos.z;
        }
    }

    /// <summary>
    /// Карта уровня
    /// </summary>
    public class TMap
    {
    }
}
