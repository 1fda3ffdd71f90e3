using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.InteropServices;

namespace Seltano.GameBase.GameWorld
{
    /// <summary>
    /// Custom vertex structure for drawing textured quads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VertexMultitextured
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector4 TextureCoordinate;
        public Vector4 TexWeights;

        public static int SizeInBytes = (3 + 3 + 4 + 4) * sizeof(float);

        public static VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(  0, // offset in bytes
                                VertexElementFormat.Vector3, // type of data
                                VertexElementUsage.Position,
                                0 // usage index
                            ),

            new VertexElement(  sizeof(float) * 3, // offset in bytes
                                VertexElementFormat.Vector3, // type of data
                                VertexElementUsage.Normal,
                                0 // usage index
                            ),
                            
            new VertexElement(  sizeof(float) * (3 + 3 ),
                                VertexElementFormat.Vector4, // type of data
                                VertexElementUsage.TextureCoordinate,
                                0), // usage index
            
            new VertexElement(  sizeof(float) * (3 + 3+4 ),
                                VertexElementFormat.Vector4, // type of data
                                VertexElementUsage.TextureCoordinate,
                                1), // usage index
            
        };
    }
}
