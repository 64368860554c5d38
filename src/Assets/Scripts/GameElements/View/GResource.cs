/*
 * Crystal view: Pick hides its object, and a level reset moves it back through the base and shows
 * it again.
 */
namespace GalbeVia
{
    public class GResource : GObject
    {
        // Кристалл взят: скрыт до сброса уровня
        public void Pick()
        {
            gameObject.SetActive(false);
        }

        public override void GResetLevel(Position StartPos, Directions StartDir)
        {
            base.GResetLevel(StartPos, StartDir);
            gameObject.SetActive(true);
        }
    }
}
