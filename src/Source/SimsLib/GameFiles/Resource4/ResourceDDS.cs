namespace S3ToolKit.GameFiles.Resource4
{
    using System;
    using System.IO;
    using S3ToolKit.GameFiles.Package;

    /// <summary>
    /// A DDS image (0x00B2D882), plain or with its DST1/DST5 block parts shuffled into sections
    /// </summary>
    public class ResourceDDS
    {
        private const uint DXT1 = 0x31545844;
        private const uint DXT5 = 0x35545844;
        private const uint DST1 = 0x31545344;
        private const uint DST5 = 0x35545344;

        private readonly byte[] Data;

        public int Width { get; private set; }
        public int Height { get; private set; }

        public ResourceDDS(ResourceEntry Entry)
        {
            Data = Entry.GetData();
            Height = BitConverter.ToInt32(Data, 12);
            Width = BitConverter.ToInt32(Data, 16);
        }

        /// <summary>
        /// The image as a whole plain .dds file at position 0
        /// </summary>
        public Stream ToDDS()
        {
            byte[] Output = (byte[])Data.Clone();
            uint FourCC = BitConverter.ToUInt32(Data, 84);

            if (FourCC == DST1)
            {
                // colour endpoints, colour indices
                Unshuffle(Output, 8, new[] { 4, 4 }, new[] { 0, 4 });
                BitConverter.GetBytes(DXT1).CopyTo(Output, 84);
            }
            else if (FourCC == DST5)
            {
                // alpha endpoints, colour endpoints, alpha indices, colour indices
                Unshuffle(Output, 16, new[] { 2, 4, 6, 4 }, new[] { 0, 8, 2, 12 });
                BitConverter.GetBytes(DXT5).CopyTo(Output, 84);
            }

            return new MemoryStream(Output);
        }

        /// <summary>
        /// Rebuilds each block from the sections, which hold Sizes bytes a block and go at Offsets within it
        /// </summary>
        private void Unshuffle(byte[] Output, int BlockSize, int[] Sizes, int[] Offsets)
        {
            int Blocks = (Data.Length - 128) / BlockSize;
            int Section = 128;
            for (int Part = 0; Part < Sizes.Length; Part++)
            {
                for (int Block = 0; Block < Blocks; Block++)
                {
                    Array.Copy(Data, Section + Block * Sizes[Part], Output, 128 + Block * BlockSize + Offsets[Part], Sizes[Part]);
                }
                Section += Blocks * Sizes[Part];
            }
        }
    }
}
