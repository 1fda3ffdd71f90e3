// Stand-in for the effect compiler (MonoGame builds .fx only through Windows' Direct3D compiler).
// Imports a .glfx file (plain GLSL 1.10: an optional shared part, then "@vertex" and "@fragment"
// sections) and packs it into MonoGame's MGFX effect format for OpenGL (DesktopGL), so that
// Content.Load<Effect> works: one technique with one pass. Each "uniform" becomes an effect
// parameter of the same name (float/int/bool/vec2/vec3/vec4/mat4, or sampler2D/samplerCube for a
// texture parameter); an initializer ("uniform vec3 p = vec3(1.0, 2.0, 3.0);") gives its default.
// Non-sampler uniforms are packed into one vec4 array per stage (vs_uniforms_vec4 / ps_uniforms_vec4,
// which MonoGame uploads as its constant buffers) and reached through #defines. Matrices multiply
// as in XNA: "vec4(p, 1.0) * wvp". Vertex attributes are named after the vertex element usage and
// index: position, normal, texcoord0, color0, tangent0, ... The vertex shader gets MonoGame's
// posFixup step (render-target flip, half-pixel offset, depth range) appended to its main().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano.Pipeline
{
    [ContentImporter(".glfx", DisplayName = "GLSL Effect Importer (stand-in)", DefaultProcessor = "GlslEffectProcessor")]
    public class GlslEffectImporter : ContentImporter<EffectContent>
    {
        public override EffectContent Import(string filename, ContentImporterContext context)
        {
            return new EffectContent { EffectCode = File.ReadAllText(filename), Identity = new ContentIdentity(filename) };
        }
    }

    [ContentProcessor(DisplayName = "GLSL Effect Processor (stand-in)")]
    public class GlslEffectProcessor : ContentProcessor<EffectContent, CompiledEffectContent>
    {
        public override CompiledEffectContent Process(EffectContent input, ContentProcessorContext context)
        {
            try { return new CompiledEffectContent(Mgfx.Build(input.EffectCode, Path.GetFileName(input.Identity?.SourceFilename ?? "effect"))); }
            catch (FormatException e) { throw new InvalidContentException(e.Message, input.Identity); }
        }
    }

    /// <summary>Writes MGFX version 11 (the layout Effect.ReadEffect and Shader read), OpenGL profile 0.</summary>
    public static class Mgfx
    {
        class Param { public string Name, Glsl; public EffectParameterClass Class; public EffectParameterType Type; public int Rows, Cols; public float[] Init; }

        static readonly Regex Section = new Regex(@"^[ \t]*@(vertex|fragment)[ \t]*\r?$", RegexOptions.Multiline);
        static readonly Regex Uniform = new Regex(@"^[ \t]*uniform\s+(\w+)\s+(\w+)\s*(?:=([^;]*))?;[^\n]*\n?", RegexOptions.Multiline);
        static readonly Regex Attribute = new Regex(@"^[ \t]*attribute\s+\w+\s+(\w+)\s*;", RegexOptions.Multiline);
        static readonly Regex Version = new Regex(@"^[ \t]*#version[^\n]*\n?", RegexOptions.Multiline);
        static readonly Regex Number = new Regex(@"[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");

        public static byte[] Build(string source, string sourceName)
        {
            var parts = Section.Split(source.Replace("\r\n", "\n"));
            // parts: shared, "vertex", text, "fragment", text
            string shared = parts[0], vs = null, fs = null;
            for (int i = 1; i + 1 < parts.Length; i += 2)
                if (parts[i] == "vertex") vs = parts[i + 1]; else fs = parts[i + 1];
            if (vs == null || fs == null) throw new FormatException("a .glfx needs an @vertex and an @fragment section");

            var parms = new List<Param>();
            var cbuffers = new List<(string name, List<(int param, int offset)> entries, int size)>();
            var shaders = new MemoryStream();
            var sw = new BinaryWriter(shaders);
            WriteShader(sw, true, shared + vs, sourceName, parms, cbuffers);
            WriteShader(sw, false, shared + fs, sourceName, parms, cbuffers);
            sw.Flush();

            var body = new MemoryStream();
            var w = new BinaryWriter(body);
            w.Write(cbuffers.Count);
            foreach (var cb in cbuffers)
            {
                w.Write(cb.name); w.Write((short)cb.size); w.Write(cb.entries.Count);
                foreach (var e in cb.entries) { w.Write(e.param); w.Write((ushort)e.offset); }
            }
            w.Write(2);                       // shaders: 0 = vertex, 1 = pixel
            w.Write(shaders.ToArray());
            w.Write(parms.Count);
            foreach (var p in parms)
            {
                // Every parameter is written with an empty semantic and no annotations, unlike
                // MonoGame's effect processor, which carries the HLSL semantic and annotations of
                // a .fx parameter into EffectParameter.Semantic and Annotations.
                w.Write((byte)p.Class); w.Write((byte)p.Type); w.Write(p.Name); w.Write(""); w.Write(0); // semantic, annotations
                w.Write((byte)p.Rows); w.Write((byte)p.Cols); w.Write(0); w.Write(0);                 // no elements, no members
                if (p.Class != EffectParameterClass.Object)
                    for (int i = 0; i < p.Rows * p.Cols; i++) w.Write(p.Init != null && i < p.Init.Length ? p.Init[i] : 0f);
            }
            w.Write(1); w.Write("Technique1"); w.Write(0);  // one technique, no annotations
            w.Write(1); w.Write("Pass1"); w.Write(0);       // one pass, no annotations
            w.Write(0); w.Write(1);                          // vertex shader 0, pixel shader 1
            // The pass never sets blend, depth-stencil or rasterizer state when applied, unlike a
            // pass built by MonoGame's effect processor from a .fx file, which writes the states
            // that pass declares; here whatever states are already on the device stay in force.
            w.Write(false); w.Write(false); w.Write(false);  // no blend / depth-stencil / rasterizer state
            w.Flush();
            byte[] bodyBytes = body.ToArray();

            uint key = 2166136261;                           // FNV-1a: the device caches effects by this key
            foreach (byte b in bodyBytes) key = (key ^ b) * 16777619;
            var file = new MemoryStream();
            var f = new BinaryWriter(file);
            int signature = BitConverter.ToInt32(Encoding.ASCII.GetBytes("MGFX"), 0);
            f.Write(signature); f.Write((byte)11); f.Write((byte)0); f.Write((int)key);
            f.Write(bodyBytes);
            f.Write(signature);
            return file.ToArray();
        }

        static void WriteShader(BinaryWriter w, bool vertex, string glsl, string sourceName, List<Param> parms,
                                List<(string, List<(int, int)>, int)> cbuffers)
        {
            string buffer = vertex ? "vs_uniforms_vec4" : "ps_uniforms_vec4";
            var defines = new StringBuilder();
            var entries = new List<(int, int)>();
            var samplers = new List<(string name, int param, EffectParameterType type)>();
            int registers = 0;
            glsl = Uniform.Replace(glsl, m =>
            {
                string type = m.Groups[1].Value, name = m.Groups[2].Value;
                int index = parms.FindIndex(p => p.Name == name);
                if (index < 0) { parms.Add(NewParam(type, name, m.Groups[3].Value)); index = parms.Count - 1; }
                else if (parms[index].Glsl != type) throw new FormatException($"uniform {name} is declared as {parms[index].Glsl} and {type}");
                Param p = parms[index];
                if (p.Class == EffectParameterClass.Object) { samplers.Add((name, index, p.Type)); return $"uniform {type} {name};\n"; }
                string r = $"{buffer}[{registers}]";
                string expr = type switch
                {
                    "float" => r + ".x", "int" => $"int({r}.x)", "bool" => $"bool({r}.x)",
                    "vec2" => r + ".xy", "vec3" => r + ".xyz", "vec4" => r,
                    _ => $"mat4({r}, {buffer}[{registers + 1}], {buffer}[{registers + 2}], {buffer}[{registers + 3}])",
                };
                defines.Append($"#define {name} {expr}\n");
                entries.Add((index, registers * 16));
                registers += p.Class == EffectParameterClass.Matrix ? 4 : 1;
                return "";
            });
            string version = Version.Match(glsl).Value;
            glsl = Version.Replace(glsl, "");
            var head = new StringBuilder(version);
            if (registers > 0) head.Append($"uniform vec4 {buffer}[{registers}];\n");
            head.Append(defines);
            if (vertex)
            {
                head.Append("uniform vec4 posFixup;\n");
                glsl = Regex.Replace(glsl, @"\bvoid\s+main\s*\(", "void user_main(") +
                       "\nvoid main()\n{\n\tuser_main();\n\tgl_Position.y = gl_Position.y * posFixup.y;\n" +
                       "\tgl_Position.xy += posFixup.zw * gl_Position.ww;\n" +
                       "\tgl_Position.z = gl_Position.z * 2.0 - gl_Position.w;\n}\n";
            }
            byte[] code = Encoding.ASCII.GetBytes(head + glsl);

            w.Write(vertex); w.Write(sourceName); w.Write(vertex ? "vertex" : "fragment");
            w.Write(code.Length); w.Write(code);
            w.Write((byte)(vertex ? 0 : samplers.Count));     // MonoGame binds texture units for pixel-shader samplers
            if (!vertex)
                for (int i = 0; i < samplers.Count; i++)
                {
                    var s = samplers[i];
                    w.Write((byte)(s.type == EffectParameterType.TextureCube ? 1 : 0)); // MonoGame's SamplerType: Sampler2D 0, SamplerCube 1
                    // With no sampler state written, drawing with this effect uses whatever
                    // SamplerStates are already set on the device for that slot, unlike a .fx
                    // sampler_state block, which MonoGame's processor writes so that applying the
                    // pass sets it.
                    w.Write((byte)i); w.Write((byte)i); w.Write(false); // texture slot, sampler slot, no sampler state
                    w.Write(s.name); w.Write((byte)s.param);
                }
            if (registers > 0) { cbuffers.Add((buffer, entries, registers * 16)); w.Write((byte)1); w.Write((byte)(cbuffers.Count - 1)); }
            else w.Write((byte)0);
            var attributes = vertex ? Attribute.Matches(glsl).Select(m => m.Groups[1].Value).ToList() : new List<string>();
            w.Write((byte)attributes.Count);
            foreach (string a in attributes)
            {
                var m = Regex.Match(a, @"^([A-Za-z_]+?)(\d*)$");
                string usage = m.Groups[1].Value.ToLowerInvariant() == "texcoord" ? "TextureCoordinate" : m.Groups[1].Value;
                if (!Enum.TryParse(usage, true, out VertexElementUsage u))
                    throw new FormatException($"attribute {a}: name it after a VertexElementUsage and index (position, normal, texcoord0, color0, ...)");
                w.Write(a); w.Write((byte)u); w.Write((byte)(m.Groups[2].Value == "" ? 0 : int.Parse(m.Groups[2].Value))); w.Write((short)0);
            }
        }

        static Param NewParam(string type, string name, string init)
        {
            var p = new Param { Name = name, Glsl = type, Class = EffectParameterClass.Scalar, Type = EffectParameterType.Single, Rows = 1, Cols = 1 };
            switch (type)
            {
                case "float": break;
                case "int": p.Type = EffectParameterType.Int32; break;
                case "bool": p.Type = EffectParameterType.Bool; break;
                case "vec2": case "vec3": case "vec4": p.Class = EffectParameterClass.Vector; p.Cols = type[3] - '0'; break;
                case "mat4": p.Class = EffectParameterClass.Matrix; p.Rows = p.Cols = 4; break;
                case "sampler2D": p.Class = EffectParameterClass.Object; p.Type = EffectParameterType.Texture2D; p.Rows = p.Cols = 0; break;
                case "samplerCube": p.Class = EffectParameterClass.Object; p.Type = EffectParameterType.TextureCube; p.Rows = p.Cols = 0; break;
                default: throw new FormatException($"uniform {name}: type {type} is not supported (float, int, bool, vec2-4, mat4, sampler2D, samplerCube)");
            }
            if (!string.IsNullOrWhiteSpace(init))
                p.Init = Number.Matches(Regex.Replace(init, @"\b(vec|mat)\d\b", "")).Select(n => float.Parse(n.Value, CultureInfo.InvariantCulture)).ToArray();
            return p;
        }
    }
}
