/*
 * Keeps named lights in a key-sorted collection next to a single ambient colour, so a light can be
 * fetched by name or by its position in name order. For example, ids "key" and "fill" give index 0
 * = "fill".
 */
namespace Seltano.GameBase.Lights
{
    using Microsoft.Xna.Framework;
    using System.Collections.Generic;

    public class LightManager
    {
        private Vector3 ambientLightColor;
        private SortedList<string, BaseLight> lights;
        public Vector3 AmbientLightColor
        {
            get { return ambientLightColor; }
            set { ambientLightColor = value; }
        }

        public BaseLight this[int index]
        {
            get
            {
                // The index follows sorted key order, not insertion order, so adding or removing a
                // light can shift the indexes of the others.
                return lights.Values[index];
            }
        }
        public BaseLight this[string id]
        {
            get
            {
                // SortedList throws when the id is absent, so callers must know the light was
                // added.
                return lights[id];
            }
        }
        public int Count
        {
            get
            {
                return lights.Count;
            }
        }
        public LightManager()
            : this(Vector3.Zero)
        {
        }
        public LightManager(Vector3 ambientLightColor)
        {
            this.ambientLightColor = ambientLightColor;
            lights = new SortedList<string, BaseLight>();
        }
        public void Clear()
        {
            lights.Clear();
        }
        public void Add(string id, BaseLight light)
        {
            // SortedList rejects a duplicate id with an exception, so replacing a light needs a
            // Remove first.
            lights.Add(id, light);
        }
        public void Remove(string id)
        {
            lights.Remove(id);
        }
    }
}
