namespace EvviRio
{
    // Deifinition for locale button in same Form
    public enum ButtonOffset
    {
        /// <summary>
        /// Members take the values 0 to 3 in declaration order, so reordering them changes their
        /// numbers.
        /// </summary>
        Left,               // Button on left side, other button on center. 
        Right,              // Button on right size, other button on center, left, right, 2 other buttons on horizontal axis.
        LeftBottom,         // Button on left side, other button on center and bottom. 
        RightBottom         // Button on right size, other button on center, left, right, 2 other buttons on horizontal axis, and 2 buttons under.
    }
}
