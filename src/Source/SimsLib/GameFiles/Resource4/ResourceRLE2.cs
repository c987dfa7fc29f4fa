/*
 * Expands an RLE2 texture into a plain DXT5 .dds stream. The header gives the size and mip count.
 * For each mip level, five offsets start a command stream and four block-part streams. Each
 * command emits a run of blocks as zeros, as parts from all four streams, or as a fixed alpha part
 * plus two streams. The output is a 128-byte header followed by every mip level in order.
 */
namespace S3ToolKit.GameFiles.Resource4
{
    using System;
    using System.IO;
    using S3ToolKit.GameFiles.Package;

    /// <summary>
    /// An RLE2 texture (0x3453CF95): DXT5 blocks, run-length coded per mip level
    /// </summary>
    public class ResourceRLE2
    {
        private const uint DXT5 = 0x35545844;
        private const uint RLE2 = 0x32454C52;

        /// <summary>
        /// These fixed eight bytes are written in place of streams 3 and 4 for command kind 2.
        /// </summary>
        private static readonly byte[] OpaqueAlpha = { 0x00, 0x05, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

        private readonly byte[] Data;
        private readonly int MipCount;

        public int Width { get; private set; }
        public int Height { get; private set; }

        public ResourceRLE2(ResourceEntry Entry)
        {
            Data = Entry.GetData();
            if (BitConverter.ToUInt32(Data, 0) != DXT5 || BitConverter.ToUInt32(Data, 4) != RLE2)
            {
                throw new NotSupportedException("Only DXT5 RLE2 textures are supported");
            }
            Width = BitConverter.ToUInt16(Data, 8);
            Height = BitConverter.ToUInt16(Data, 10);
            MipCount = BitConverter.ToUInt16(Data, 12);
        }

        /// <summary>
        /// The texture as a whole DXT5 .dds file, every mip level, at position 0
        /// </summary>
        public Stream ToDDS()
        {
            MemoryStream Output = new MemoryStream();
            BinaryWriter Writer = new BinaryWriter(Output);

            // The header writes total 128 bytes: the four-byte magic plus the 124 it declares.
            Writer.Write(0x20534444u); // "DDS "
            Writer.Write(124u);
            Writer.Write(0x000A1007u);
            Writer.Write((uint)Height);
            Writer.Write((uint)Width);
            // This is the top level's data size: a 256 × 256 image has 64 × 64 blocks of 16 bytes,
            // which gives 65536.
            Writer.Write((uint)(Blocks(Width) * Blocks(Height) * 16));
            Writer.Write(0u);
            Writer.Write((uint)MipCount);
            Writer.Write(new byte[44]);
            Writer.Write(32u);
            Writer.Write(4u);
            Writer.Write(DXT5);
            Writer.Write(new byte[20]);
            Writer.Write(MipCount > 1 ? 0x00401008u : 0x1000u);
            Writer.Write(new byte[16]);

            for (int Mip = 0; Mip < MipCount; Mip++)
            {
                int[] Cursor = new int[5];
                for (int i = 0; i < 5; i++)
                {
                    // Each mip has 20 bytes of offsets at 16 + 20 × Mip. Index 0 is the command
                    // stream, and 1 to 4 are the part streams.
                    Cursor[i] = BitConverter.ToInt32(Data, 16 + 20 * Mip + 4 * i);
                }

                // Blocks per side halve with each mip but never go below one; at mip 2 of a
                // 256-wide image, 64 pixels give 16 blocks.
                int Remaining = Blocks(Width >> Mip) * Blocks(Height >> Mip);
                while (Remaining > 0)
                {
                    ushort Command = BitConverter.ToUInt16(Data, Cursor[0]);
                    Cursor[0] += 2;
                    // The low two bits pick the kind and the other 14 bits give the run length. A
                    // run can overshoot Remaining, which then ends the level.
                    int Count = Command >> 2;
                    Remaining -= Count;

                    for (; Count > 0; Count--)
                    {
                        switch (Command & 3)
                        {
                            case 0:
                                Writer.Write(new byte[16]);
                                break;
                            case 1:
                                // Each DXT5 block takes 2 bytes from stream 3, then 6 from stream
                                // 4, then 4 from stream 1 and 4 from stream 2.
                                Copy(Writer, Cursor, 3, 2);
                                Copy(Writer, Cursor, 4, 6);
                                Copy(Writer, Cursor, 1, 4);
                                Copy(Writer, Cursor, 2, 4);
                                break;
                            case 2:
                                Writer.Write(OpaqueAlpha);
                                Copy(Writer, Cursor, 1, 4);
                                Copy(Writer, Cursor, 2, 4);
                                break;
                            default:
                                throw new InvalidDataException("Invalid RLE2 command");
                        }
                    }
                }
            }

            Output.Position = 0;
            return Output;
        }

        private static int Blocks(int Pixels)
        {
            return Math.Max(1, (Pixels + 3) / 4);
        }

        /// <summary>
        /// Writes Count bytes from the stream's cursor and moves that cursor on, so each stream
        /// advances on its own.
        /// </summary>
        private void Copy(BinaryWriter Writer, int[] Cursor, int Stream, int Count)
        {
            Writer.Write(Data, Cursor[Stream], Count);
            Cursor[Stream] += Count;
        }
    }
}
