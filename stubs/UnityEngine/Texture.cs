// Stand-in for the Unity engine's textures and text assets (Texture, Texture2D, RenderTexture, TextAsset): plain
// holders; no pixels. TextAsset is what Resources.Load makes of a .txt file.
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_width;
        internal int m_height;

        public int width
        {
            get { return m_width; }
        }

        public int height
        {
            get { return m_height; }
        }
    }

    public sealed class Texture2D : Texture
    {
    }

    public sealed class RenderTexture : Texture
    {
    }

    public sealed class TextAsset : Object
    {
        internal string m_text;

        public string text
        {
            get { return m_text; }
        }

        public byte[] bytes
        {
            get { return m_text == null ? new byte[0] : Encoding.UTF8.GetBytes(m_text); }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
