/*
 * Defines a flags enum for placing text around a cursor, and an enum of three storage-selector
 * responses.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Seltano.HelperClasses
{
    /// <summary>
    /// Specifies the placment of a string of text
    /// in relation to the cursor position.
    /// </summary>
    [Flags]
    public enum Alignment
    {
        Left    = 0x00,     // 0
        Right   = 0x01,     // 1
        HorizontalCenter  = 0x02,     // 2

        Top     = 0x00,     // 0
        Bottom  = 0x04,     // 4
        VerticalCenter   = 0x08,     // 8

        /// <summary>
        /// Horizontal choices use bits 0 and 1 and vertical ones use bits 2 and 3, so a pair
        /// combines with OR: Center is 8|2 = 10. Left and Top are both 0, so TopLeft equals 0 and
        /// no bit test can find it.
        /// </summary>
        TopLeft = Top|Left,
        TopRight = Top|Right,
        TopCenter = Top|HorizontalCenter,
        BottomLeft = Bottom|Left,
        BottomRight = Bottom|Right,
        BottomCenter= Bottom|HorizontalCenter,
        CenterLeft = VerticalCenter|Left,
        CenterRight = VerticalCenter|Right,
        Center= VerticalCenter|HorizontalCenter,
    }

    public enum StorageDeviceSelectorEventResponse
    {
        None,

        Prompt,

        Force,
    };
}
