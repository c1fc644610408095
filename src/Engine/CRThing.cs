using UnityEngine;

namespace FenvoVan
{
    /// <summary>
    /// A thing placed in the plan (door, pillar, stage, table ...). Sizes and position are in mm.
    /// </summary>
    public class CRThing
    {
        // The runway (T stage) in front of a stage of the rule size.
        const float TStageLength = 6000;
        const float TStageWidth = 1200;

        public CRThingType type;
        public Vector2 position;
        // Length along the thing (a door's opening along its wall).
        public float size;
        public float width;
        public float height;
        // A guest table's number.
        public int number;
        public string decoStyle = string.Empty;
        // Degrees.
        public float rotateAngle;
        // A door's mirror (x) and opening side (y): 1 or -1.
        public Vector2 scale = new Vector2(1, 1);
        // Scratch counter: Hall3D counts down a door's wall sides with it.
        public int tempNum;

        /// <summary>
        /// The runway in front of this stage, grown with the stage's length: x = length, y = height (the stage's), z = width, in mm.
        /// </summary>
        public Vector3 GetTStageSize()
        {
            float grow = size / CRThingRule.GetThingRuleSize(CRThingType.Stage).x;
            return new Vector3(TStageLength * grow, height, TStageWidth * grow);
        }
    }
}
