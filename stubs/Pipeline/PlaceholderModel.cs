// Stand-in for the effect compiler's other half: the game's art models carried effects compiled from
// .fx, which cannot be built here. This builds placeholder models instead: a .shape text file names
// one box or quad ("box W H D" or "quad W D", a quad lying flat facing up), optionally "at X Y Z"
// (its centre) and "color R G B" (0..1, the BasicEffect's diffuse colour). The processor's Effect
// parameter picks the mesh part's effect: empty gives a BasicEffect; a .glfx path (relative to the
// .shape file) gives that effect, built by GlslEffectProcessor, so Model.Meshes[i].Effects are it.
// Vertices carry position, normal and texcoord0; triangles wind clockwise as XNA expects.
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace Seltano.Pipeline
{
    [ContentImporter(".shape", DisplayName = "Placeholder Shape Importer (stand-in)", DefaultProcessor = "PlaceholderModelProcessor")]
    public class PlaceholderShapeImporter : ContentImporter<NodeContent>
    {
        public override NodeContent Import(string filename, ContentImporterContext context)
        {
            var identity = new ContentIdentity(filename);
            Vector3 size = Vector3.Zero, at = Vector3.Zero, color = Vector3.One;
            bool quad = false;
            foreach (string line in File.ReadAllLines(filename))
            {
                string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                float[] n = w.Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                switch (w[0])
                {
                    case "box": size = new Vector3(n[0], n[1], n[2]); break;
                    case "quad": quad = true; size = new Vector3(n[0], 0, n[1]); break;
                    case "at": at = new Vector3(n[0], n[1], n[2]); break;
                    case "color": color = new Vector3(n[0], n[1], n[2]); break;
                    default: throw new InvalidContentException($"unknown line '{line}' (box, quad, at, color)", identity);
                }
            }
            if (size == Vector3.Zero) throw new InvalidContentException("no 'box' or 'quad' line", identity);

            string name = Path.GetFileNameWithoutExtension(filename);
            var mb = MeshBuilder.StartMesh(name);
            int normal = mb.CreateVertexChannel<Vector3>(VertexChannelNames.Normal(0));
            int uv = mb.CreateVertexChannel<Vector2>(VertexChannelNames.TextureCoordinate(0));
            mb.SetMaterial(new BasicMaterialContent { Name = name, DiffuseColor = color, Identity = identity });
            Vector3 h = size / 2;
            // each face: its normal N and two edge half-vectors U, V with U x V = N
            var faces = new[] {
                (Vector3.UnitY, Vector3.UnitZ * h.Z, Vector3.UnitX * h.X), (-Vector3.UnitY, Vector3.UnitX * h.X, Vector3.UnitZ * h.Z),
                (Vector3.UnitX, Vector3.UnitY * h.Y, Vector3.UnitZ * h.Z), (-Vector3.UnitX, Vector3.UnitZ * h.Z, Vector3.UnitY * h.Y),
                (Vector3.UnitZ, Vector3.UnitX * h.X, Vector3.UnitY * h.Y), (-Vector3.UnitZ, Vector3.UnitY * h.Y, Vector3.UnitX * h.X) };
            var used = quad ? faces.Take(1).ToArray() : faces;
            var corners = used.Select(f =>                      // MeshBuilder wants every position before any triangle
            {
                var (n, u, v) = f;
                Vector3 c = at + n * Vector3.Dot(n, h);
                return new[] { mb.CreatePosition(c - u - v), mb.CreatePosition(c + u - v), mb.CreatePosition(c + u + v), mb.CreatePosition(c - u + v) };
            }).ToArray();
            Vector2[] t = { new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0) };
            for (int f = 0; f < used.Length; f++)
                foreach (int i in new[] { 0, 2, 1, 0, 3, 2 })   // clockwise seen from outside
                {
                    mb.SetVertexChannelData(normal, used[f].Item1);
                    mb.SetVertexChannelData(uv, t[i]);
                    mb.AddTriangleVertex(corners[f][i]);
                }
            MeshContent mesh = mb.FinishMesh();
            mesh.Identity = identity;
            var root = new NodeContent { Name = name + "_root", Identity = identity };
            root.Children.Add(mesh);
            return root;
        }
    }

    [ContentProcessor(DisplayName = "Placeholder Model Processor (stand-in)")]
    public class PlaceholderModelProcessor : ModelProcessor
    {
        /// <summary>Path of a .glfx effect (relative to the .shape file) for every mesh part; empty = BasicEffect.</summary>
        [DefaultValue("")]
        public string Effect { get; set; } = "";

        protected override MaterialContent ConvertMaterial(MaterialContent material, ContentProcessorContext context)
        {
            if (string.IsNullOrEmpty(Effect)) return base.ConvertMaterial(material, context);
            string dir = Path.GetDirectoryName(material.Identity.SourceFilename);
            var source = new ExternalReference<EffectContent>(Path.GetFullPath(Path.Combine(dir, Effect)));
            return new EffectMaterialContent
            {
                Name = material.Name,
                CompiledEffect = context.BuildAsset<EffectContent, CompiledEffectContent>(source, new GlslEffectImporter(), new GlslEffectProcessor()),
            };
        }
    }
}
