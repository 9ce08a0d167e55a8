// Stand-in for Unity's art assets: Texture, Texture2D (size read from the PNG header), Sprite, AudioClip.
// No pixels are kept; missing art is a blank placeholder.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 8;
        public virtual int height { get; set; } = 8;
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Reads the size from a PNG header (IHDR); false when the bytes are not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte) 'P' || data[2] != (byte) 'N' || data[3] != (byte) 'G')
                return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture != null ? texture.name : string.Empty };
        }
    }

    public sealed class AudioClip : Object
    {
    }
}
