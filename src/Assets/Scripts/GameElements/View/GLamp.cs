/*
 * Lamp view: SetActive flips LightOn on each call, and a level reset restores the position and
 * turn and sets LightOn back to true.
 */
namespace GalbeVia
{
    public class GLamp : GObject
    {
        public bool LightOn = true; // свет лампы

        // Свет следует за лампой
        public void SetActive()
        {
            LightOn = !LightOn;
        }

        public override void GResetLevel(Position StartPos, Directions StartDir)
        {
            base.GResetLevel(StartPos, StartDir);
            LightOn = true;
        }
    }
}
