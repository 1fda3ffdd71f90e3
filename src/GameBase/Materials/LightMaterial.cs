/*
 * Stores the lighting values of a surface: a diffuse colour, a specular colour and a specular
 * exponent. Each one can be read and written through a property that does no checking. The
 * parameterless constructor gives a light grey diffuse of 0.8 on every channel, a dimmer specular
 * of 0.3 and an exponent of 32.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Seltano.GameBase.Materials
{
    public class LightMaterial
    {
       
            #region Fields

            private Vector3 diffuseColor;
            private Vector3 specularColor;
            /// <summary>
            /// This is the exponent of the specular term; a higher value makes a tighter highlight.
            /// </summary>
            private float specularPower;
          
            #endregion

            #region Properties

            public Vector3 DiffuseColor
            {
                get { return diffuseColor; }
                set
                {
                    diffuseColor = value;
                }
            }

            public Vector3 SpecularColor
            {
                get { return specularColor; }
                set
                {
                    specularColor = value;
                }
            }

            public float SpecularPower
            {
                get { return specularPower; }
                set
                {
                    specularPower = value;
                }
            }
            #endregion

            #region Initialization

        
            public LightMaterial()
                : this(new Vector3(0.8f), new Vector3(0.3f), 32)
            {
            }

        
            public LightMaterial(Vector3 diffuseColor, Vector3 specularColor, float specularPower)
            {
                this.diffuseColor = diffuseColor;
                this.specularColor = specularColor;
                this.specularPower = specularPower;
            }
            #endregion
    }
}
