/*
 * Stand-in for Microsoft's XACT authoring tool (Windows-only; MonoGame 3.8.6 has no XACT importer).
 * Usage: dotnet Xact.dll <audio project file> <output folder>
 * Reads the plain audio project ("category <name>" and "cue <name> <category>" lines, '#' comments)
 * and writes the three files in the binary form MonoGame 3.8.6's AudioEngine, WaveBank and SoundBank
 * constructors read:
 *   <project>.xgs   global settings: the categories (0 dB, no instance limit), and the cue variables
 *                   Distance and OrientationAngle that Cue.Apply3D sets, so any cue can play in 3D;
 *   Wave Bank.xwb   one silent wave per cue (0.1 s of 16-bit PCM, mono, 22050 Hz);
 *   Sound Bank.xsb  one simple cue per wave: one sound at 0 dB, in the cue's category.
 * <project> is the project file's name up to its first dot (Seltano.audio.txt -> Seltano.xgs).
 * Only what those readers use is written; CRCs, timestamps and name hash tables stay zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

static class Xact
{
    const string WaveBankName = "Wave Bank", SoundBankName = "Sound Bank";
    const int SampleRate = 22050, Samples = SampleRate / 10, WaveBytes = Samples * 2, WaveStride = (WaveBytes + 3) & ~3;
    const byte ZeroDecibels = 180; // XACT's volume byte for 0 dB

    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: Xact <audio project file> <output folder>");
            return 2;
        }
        var categories = new List<string>();
        var cues = new List<(string Name, int Category)>();
        string[] lines = File.ReadAllLines(args[0]);
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].Trim();
            if (line.Length == 0 || line[0] == '#') continue;
            string[] f = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (f[0] == "category" && f.Length == 2 && !categories.Contains(f[1]))
                categories.Add(f[1]);
            else if (f[0] == "cue" && f.Length == 3 && categories.Contains(f[2]) && !cues.Exists(c => c.Name == f[1]))
                cues.Add((f[1], categories.IndexOf(f[2])));
            else
            {
                Console.Error.WriteLine($"{args[0]}({i + 1}): error: expected 'category <name>' or 'cue <name> <category declared above>', each name once: {line}");
                return 1;
            }
        }
        Directory.CreateDirectory(args[1]);
        File.WriteAllBytes(Path.Combine(args[1], Path.GetFileName(args[0]).Split('.')[0] + ".xgs"), GlobalSettings(categories));
        File.WriteAllBytes(Path.Combine(args[1], WaveBankName + ".xwb"), WaveBank(cues.Count));
        File.WriteAllBytes(Path.Combine(args[1], SoundBankName + ".xsb"), SoundBank(cues));
        return 0;
    }

    // AudioEngine(string), format version 42: a 77-byte header, 10 bytes per category, 13 bytes
    // per variable, then the category names and the variable names, each ending in a zero byte.
    static byte[] GlobalSettings(List<string> categories)
    {
        var variables = new[] { (Name: "Distance", Max: float.MaxValue), (Name: "OrientationAngle", Max: 180f) };
        int categoryRecords = 77, variableRecords = categoryRecords + 10 * categories.Count;
        int categoryNames = variableRecords + 13 * variables.Length;
        int variableNames = categoryNames + categories.Sum(c => Encoding.UTF8.GetByteCount(c) + 1);
        var (w, file) = NewFile();
        w.Write("XGSF"u8); w.Write((ushort)46); w.Write((ushort)42); // magic, tool version, format version
        w.Write((ushort)0); w.Write(0L); w.Write((byte)1);           // CRC, last modified, platform (Windows)
        w.Write((ushort)categories.Count); w.Write((ushort)variables.Length);
        w.Write(0);                                                  // two counts MonoGame skips
        w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0);  // RPC curves, DSP presets, DSP parameters
        w.Write(categoryRecords); w.Write(variableRecords);
        w.Write(new byte[16]);                                       // four offsets MonoGame skips
        w.Write(categoryNames); w.Write(variableNames);
        w.Write(0); w.Write(0); w.Write(0);                          // RPC curves, (skipped), DSP parameters
        foreach (string _ in categories)
        {
            w.Write((byte)255);                  // max instances: no limit
            w.Write((ushort)0); w.Write((ushort)0); w.Write((byte)0); // fade in, fade out (ms), crossfade/limit behaviour
            w.Write(ushort.MaxValue);            // parent category: none
            w.Write(ZeroDecibels);
            w.Write((byte)2);                    // public
        }
        foreach (var v in variables)
        {
            w.Write((byte)(1 | 4 | 8));          // public, per cue instance, reserved
            w.Write(0f); w.Write(0f); w.Write(v.Max); // initial, min, max value
        }
        foreach (string name in categories.Concat(variables.Select(v => v.Name)))
            WriteName(w, name);
        return file.ToArray();
    }

    // WaveBank(AudioEngine, string), version 46 (header version 44): five segments (bank data,
    // entry metadata, seek tables, entry names, wave data); 96 bytes of bank data, 24 bytes of
    // metadata per wave, then the waves.
    static byte[] WaveBank(int count)
    {
        const int bankData = 52, metadata = bankData + 96;
        int waves = metadata + 24 * count;
        var (w, file) = NewFile();
        w.Write("WBND"u8); w.Write(46); w.Write(44);
        w.Write(bankData); w.Write(96);
        w.Write(metadata); w.Write(24 * count);
        w.Write(0L); w.Write(0L);                 // no seek tables, no entry names
        w.Write(waves); w.Write(WaveStride * count);
        w.Write(0);                               // flags: in-memory bank, no entry names
        w.Write(count);
        w.Write(Fixed(WaveBankName));
        w.Write(24); w.Write(0); w.Write(4);      // metadata size, entry name size, alignment
        w.Write(0); w.Write(0L);                  // compact format, build time
        const int format = 0 | 1 << 2 | SampleRate << 5 | 2 << 23 | 1 << 31; // PCM, mono, rate, block align 2, 16-bit
        for (int i = 0; i < count; i++)
        {
            w.Write(Samples << 4); w.Write(format);      // duration in samples (flags 0), format
            w.Write(i * WaveStride); w.Write(WaveBytes); // offset in the wave data, length
            w.Write(0); w.Write(0);                      // no loop
        }
        w.Write(new byte[WaveStride * count]);
        return file.ToArray();
    }

    // SoundBank(AudioEngine, string), format version 43: a 74-byte header, the bank's name (64
    // bytes), the wave bank's name (64 bytes), the cue names (each ending in a zero byte), 5 bytes
    // per simple cue and 12 bytes per sound: cue i plays wave i of wave bank 0.
    static byte[] SoundBank(List<(string Name, int Category)> cues)
    {
        int n = cues.Count;
        byte[] cueNames = Encoding.UTF8.GetBytes(string.Concat(cues.Select(c => c.Name + "\0")));
        const int waveBankNames = 74 + 64, cueNameTable = waveBankNames + 64;
        int simpleCues = cueNameTable + cueNames.Length, sounds = simpleCues + 5 * n;
        var (w, file) = NewFile();
        w.Write("SDBK"u8); w.Write((ushort)46); w.Write((ushort)43); // magic, tool version, format version
        w.Write((ushort)0); w.Write(0L); w.Write((byte)1);           // CRC, last modified, platform (Windows)
        w.Write((ushort)n); w.Write((ushort)0);                      // simple cues, complex cues
        w.Write((ushort)0); w.Write((ushort)n);                      // (skipped), all cues
        w.Write((byte)1); w.Write((ushort)n);                        // wave banks, sounds
        w.Write((ushort)cueNames.Length); w.Write((ushort)0);
        w.Write(simpleCues); w.Write(0); w.Write(cueNameTable);      // simple cues, complex cues, cue names
        w.Write(0); w.Write(0); w.Write(0);                          // (skipped), variation tables, (skipped)
        w.Write(waveBankNames); w.Write(0); w.Write(0); w.Write(sounds); // wave bank names, name hash table and values, sounds
        w.Write(Fixed(SoundBankName));
        w.Write(Fixed(WaveBankName));
        w.Write(cueNames);
        for (int i = 0; i < n; i++)
        {
            w.Write((byte)0); w.Write(sounds + 12 * i);          // cue flags, its sound
        }
        for (int i = 0; i < n; i++)
        {
            w.Write((byte)0);                                   // simple sound: one wave, no RPC, no DSP
            w.Write((ushort)cues[i].Category); w.Write(ZeroDecibels);
            w.Write((short)0); w.Write((byte)0); w.Write((ushort)0); // pitch, priority, two bytes MonoGame skips
            w.Write((ushort)i); w.Write((byte)0);               // wave i of wave bank 0
        }
        return file.ToArray();
    }

    static (BinaryWriter, MemoryStream) NewFile()
    {
        var file = new MemoryStream();
        return (new BinaryWriter(file), file);
    }

    static byte[] Fixed(string name)
    {
        var bytes = new byte[64];
        Encoding.UTF8.GetBytes(name, bytes);
        return bytes;
    }

    static void WriteName(BinaryWriter w, string name)
    {
        w.Write(Encoding.UTF8.GetBytes(name));
        w.Write((byte)0);
    }
}
