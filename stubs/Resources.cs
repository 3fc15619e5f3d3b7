// Stand-in for the pendant shell's resources: its fonts, and the resource manager that serves the
// texts (KEY=Text lines of the *.txt files) and images of the Resources folder beside the binaries.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace DRAVEVIO.Robotics.Resources
{
    public static class TpsFont
    {
        public static readonly Font CaptionFont = new Font(FontFamily.GenericSansSerif, 14F, FontStyle.Bold, GraphicsUnit.Pixel);
        public static readonly Font Font16 = new Font(FontFamily.GenericSansSerif, 16F, GraphicsUnit.Pixel);
        public static readonly Font Font12 = new Font(FontFamily.GenericSansSerif, 12F, GraphicsUnit.Pixel);
    }
}

namespace DRAVEVIO.Robotics.Tps.Resources
{
    public class TpsResourceManager
    {
        private static readonly string Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
        private static Dictionary<string, string> _texts;

        // The text of key; the key itself where no file holds it.
        public string GetString(string key)
        {
            if (_texts == null)
            {
                Dictionary<string, string> texts = new Dictionary<string, string>();
                foreach (string file in Directory.GetFiles(Folder, "*.txt"))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0)
                            texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
                _texts = texts;
            }
            string text;
            return _texts.TryGetValue(key, out text) ? text : key;
        }

        // The image of that file name, null where there is none.
        public Image GetImage(string name)
        {
            string path = Path.Combine(Folder, name);
            return File.Exists(path) ? Image.FromFile(path) : null;
        }
    }
}
