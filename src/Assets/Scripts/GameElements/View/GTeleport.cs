/*
 * Teleport view whose current colour SetColor changes; a level reset restores the placement and
 * puts the colour back to BasicColor.
 */
using UnityEngine;

namespace GalbeVia
{
    public class GTeleport : GObject
    {
        public Color CurColor = Color.white;

        public void SetColor(Color NewColor)
        {
            CurColor = NewColor;
        }

        public override void GResetLevel(Position StartPos, Directions StartDir)
        {
            base.GResetLevel(StartPos, StartDir);
            CurColor = BasicColor;
        }
    }
}
