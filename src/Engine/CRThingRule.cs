/*
 * Gives each kind of placed thing its default size in mm. ReadThing fills any size a hall file
 * leaves out from here, and CRThing.GetTStageSize scales the runway by a stage's length over the
 * Stage length here.
 */
using UnityEngine;

namespace FenvoVan
{
    /// <summary>
    /// The default size of each kind of thing; the wedding areas' models are made at this size.
    /// </summary>
    public static class CRThingRule
    {
        /// <summary>
        /// x = length, y = height, z = width, in mm.
        /// </summary>
        public static Vector3 GetThingRuleSize(CRThingType type)
        {
            switch (type)
            {
                // A bare opening takes a single door's size.
                case CRThingType.DoorOpening:
                case CRThingType.SingleDoor:
                    return new Vector3(1500, 3000, 300);
                case CRThingType.DoubleDoor:
                    return new Vector3(3000, 3000, 300);
                // Three single-door widths: 3 × 1500 = 4500.
                case CRThingType.MultipDoor:
                    return new Vector3(4500, 3000, 300);
                case CRThingType.Pillar:
                    return new Vector3(600, 5000, 600);
                // Example: a 9000 mm stage gives 9000 / 6000 = 1.5, so its runway is 9000 long and
                // 1800 wide.
                case CRThingType.Stage:
                    return new Vector3(6000, 600, 4000);
                case CRThingType.Welcome:
                    return new Vector3(4000, 2500, 2000);
                case CRThingType.Sign:
                    return new Vector3(2000, 2000, 600);
                case CRThingType.Food:
                    return new Vector3(4000, 1000, 2000);
                case CRThingType.MainTable:
                    return new Vector3(2200, 750, 2200);
                case CRThingType.GuestTable:
                    return new Vector3(1800, 750, 1800);
                case CRThingType.TrussLight:
                    return new Vector3(20000, 6000, 400);
                // Only Invalid reaches here. A thing of that type read without sizes is zero in
                // every direction.
                default:
                    return Vector3.zero;
            }
        }
    }
}
