/*
 * Lists tutorial screen positions, speaking characters, and the gestures or transformations a
 * tutorial step can refer to.
 */
namespace Eltanix.TutorialSystem
{
    public enum TutorialPosition
    {
        Up,
        Center,
        Down,
        /// <summary>
        /// Count comes after Down, so its value is 3, the number of positions before it.
        /// </summary>
        Count
    };

    public enum TutorialCharacterType
    {
        Gwen,
        Ben,
        Boss
    };

    public enum TutorialGestureEnum
    {
        /// <summary>
        /// None of these members sets a value, so they number from 0 in order and inserting one
        /// shifts every later value.
        /// </summary>
        SwipeRightEvent,
        SwipeLeftEvent,
        SwipeUpEvent,
        SwipeDownEvent,
        TapEvent,
        Continue,
        Transformation,
        TransformationFourArms,
        TransformationHeatBlast,
        TransformationDiamondHead,
        TransformationXLR8,
        TransformationCannonbolt,
        TransformationOverflow,
        TransformationUpgrade,
        TransformationWildvine,
        TransformationGreyMatter,
        TransformationStinkfly,
    };
}
