// Stand-in for Microsoft.Xna.Framework.Graphics.DxtUtil (XNA), which no package registry here serves:
// decodes DXT1/DXT5 blocks to RGBA pixels with BCnEncoder.Net.
namespace Microsoft.Xna.Framework.Graphics
{
    using System.IO;
    using BCnEncoder.Decoder;
    using BCnEncoder.Shared;

    public static class DxtUtil
    {
        public static byte[] DecompressDxt1(Stream imageStream, int width, int height)
        {
            return Decompress(imageStream, width, height, CompressionFormat.Bc1WithAlpha);
        }

        public static byte[] DecompressDxt5(Stream imageStream, int width, int height)
        {
            return Decompress(imageStream, width, height, CompressionFormat.Bc3);
        }

        /// <summary>
        /// width * height RGBA pixels, read from the stream's position
        /// </summary>
        private static byte[] Decompress(Stream imageStream, int width, int height, CompressionFormat format)
        {
            ColorRgba32[] Pixels = new BcDecoder().DecodeRaw(imageStream, width, height, format);
            byte[] Output = new byte[Pixels.Length * 4];
            for (int i = 0; i < Pixels.Length; i++)
            {
                Output[4 * i] = Pixels[i].r;
                Output[4 * i + 1] = Pixels[i].g;
                Output[4 * i + 2] = Pixels[i].b;
                Output[4 * i + 3] = Pixels[i].a;
            }
            return Output;
        }
    }
}
