/*
 * Holds the state of one cell of a map laid out on the X/Z plane: its position and size, color and
 * transparency levels, selection or hit highlighting, hit status, a hidden occupant and a
 * reference back to its Map. Most members are plain get/set properties with no checks, so callers
 * keep the values consistent. A cell is normally built from a GridBox, which copies the rectangle,
 * sets the color to white, computes Center once and allocates a one-by-one GridId.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Seltano.GameLogic
{
    public class Grid
    {
        private const float lowerTransparency = 0.2f;
        private const float higherTransparency = 0.8f;

        private float width = 2.8f;
        private float height = 2.8f;
        private float maximumElevation = 100;
        private float x_Coordinate;
        private float z_Coordinate;

        private Color gridColor;
        private bool isGridUsed;
        private string name = "";
        private Vector3 center = Vector3.Zero;

        /// <summary>
        /// None is not the first member of TypeOfHighLight (its value is 3), so this explicit
        /// initializer is what makes new cells start unhighlighted; the same holds for Grid_Status,
        /// whose None is 2.
        /// </summary>
        public TypeOfHighLight GridhighLightType = TypeOfHighLight.None;
        public GridStatus Grid_Status = GridStatus.None;
        public int[,] GridId;
        private int index;
        private bool isBoundary;
        private float preferredAngle;
        /// <summary>
        /// Left without an initializer; because HiddenOccupant.None is 0, a new cell starts with no
        /// occupant.
        /// </summary>
        public HiddenOccupant Grid_Occupant;
        private Map gridMap;

        public float X_Coordinate
        {
            get { return x_Coordinate; }
            set { x_Coordinate = value; }
        }

        public float Z_Coordinate
        {
            get { return z_Coordinate; }
            set { z_Coordinate = value; }
        }

        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        public float MaximumElevation
        {
            get { return maximumElevation; }
            set { maximumElevation = value; }
        }

        public Color GridColor
        {
            get { return gridColor; }
            set { gridColor = value; }
        }

        public bool IsGridUsed
        {
            get { return isGridUsed; }
            set { isGridUsed = value; }
        }

        public float LowerTransparency
        {
            get { return lowerTransparency; }
        }

        public float HigherTransparency
        {
            get { return higherTransparency; }
        }

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        /// <summary>
        /// Read-only and computed only in the GridBox constructor, so changing X_Coordinate or
        /// Z_Coordinate later does not move it; the parameterless constructor leaves it at
        /// Vector3.Zero.
        /// </summary>
        public Vector3 Center
        {
            get { return center; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public bool IsBoundary
        {
            get { return isBoundary; }
            set { isBoundary = value; }
        }

        public float PreferredAngle
        {
            get { return preferredAngle; }
            set { preferredAngle = value; }
        }

        public Map GridMap
        {
            get { return gridMap; }
            set { gridMap = value; }
        }

        /// <summary>
        /// Keeps the field defaults: a 2.8 by 2.8 size, Center at zero, GridId null and gridColor
        /// as the default Color with all components zero.
        /// </summary>
        public Grid()
        {
        }

        public Grid(GridBox gridbox)
        {
            x_Coordinate = gridbox.X;
            z_Coordinate = gridbox.Z;
            width = gridbox.Width;
            height = gridbox.Height;
            gridColor = Color.White;
            center = GetCenterPoint();
            GridId = new int[1, 1];
        }

        private Vector3 GetCenterPoint()
        {
            // Uses the stored X and Z directly, not offset by half the width or height, with a
            // fixed Y of 2 - 4 = -2; a box at X 5, Z 3 gets the center (5, -2, 3).
            return new Vector3(x_Coordinate, 2 - 4f, z_Coordinate);
        }

        public enum GridStatus
        {
            SuccessHit,
            FailedHit,
            None
        }

        /// <summary>
        /// A rectangle on the X/Z plane used to construct a Grid; its four fields map one-to-one
        /// onto the cell's coordinates and size.
        /// </summary>
        public struct GridBox
        {
            public float X;
            public float Z;
            public float Width;
            public float Height;

            public GridBox(float x, float z, float width, float height)
            {
                X = x;
                Z = z;
                Width = width;
                Height = height;
            }
        }

        public enum HiddenOccupant
        {
            None = 0,
            Angel,
            ArchAngel_Part,
            ArchAngel_Main,
        }
        public enum TypeOfHighLight
        {
            Selection,SuccessHit,FailedHit,None,SuccessHit_HighLight,FailedHit_HighLight
        }
    }
}
