namespace ZENTEFEN
{
    /// <summary>
    /// Stream layout: byte 0 is the marker, then literal bytes and tokens. After a marker, a count
    /// byte of 0 to 2 means count+1 copies of the marker itself; larger counts start a run of
    /// another symbol.
    /// </summary>
    public static class RLE
    {
        /// <summary>
        /// Runs of 3 or fewer are written literally, as a token would be no shorter. Longer runs
        /// store count-1 in one byte below 128, else in two with the high bit set: 300 copies give
        /// marker, 0x81, 0x2B, symbol.
        /// </summary>
        private static void _RLE_WriteRep(ref byte[] output, ref uint outpos, byte marker, byte symbol, uint count)
        {
            uint currentoutpos;

            currentoutpos = outpos;
            if (count <= 3)
            {
                if (symbol == marker)
                {
                    output[currentoutpos++] = marker;
                    output[currentoutpos++] = (byte)(count - 1);
                }
                else
                {
                    uint i;
                    for (i = 0; i < count; i++)
                    {
                        output[currentoutpos++] = symbol;
                    }
                }
            }
            else
            {
                output[currentoutpos++] = marker;
                count--;
                if (count >= 128)
                {
                    output[currentoutpos++] = (byte)((count >> 8) | 0x80);
                }
                output[currentoutpos++] = (byte)(count & 0xFF);
                output[currentoutpos++] = symbol;
            }
            outpos = currentoutpos;
        }

        /// <summary>
        /// A lone marker byte is escaped as marker, 0.
        /// </summary>
        private static void _RLE_WriteNonRep(ref byte[] output, ref uint outpos, byte marker, byte symbol)
        {
            uint currentoutpos = outpos;
            if (symbol == marker)
            {
                output[currentoutpos++] = marker;
                output[currentoutpos++] = 0;
            }
            else
            {
                output[currentoutpos++] = symbol;
            }
            outpos = currentoutpos;
        }

        /// <summary>
        /// Compress a block of data using UFO RLE.
        /// </summary>
        /// <param name="input">Input data.</param>
        /// <param name="output">Output buffer where data should be copied to.</param>
        /// <param name="insize">Size of input data block.</param>
        /// <returns>Returns the size of resulting data block in bytes.</returns>
        public static int Compress(ref byte[] input, ref byte[] output, uint insize)
        {
            // output must hold up to insize + insize/256 + 1 bytes, since only the rarest symbol
            // can grow: 1000 input bytes can give 1004.
            byte prev, curr, marker;
            uint outpos, j, count, i;
            uint[] freq = new uint[256];

            /* some sanity checks */
            if (insize < 1) return 0;

            /* calculate frequency for all symbols in the input stream */
            for (i = 0; i < 256; i++) freq[i] = 0;
            for (i = 0; i < insize; i++) freq[input[i]]++;

            /* find the RLE marker -> the least used symbol */
            marker = 0;
            // Ties keep the lowest byte value; a byte absent from the input is picked whenever one
            // exists, so no escapes are then written.
            for (i = 1; i < 256; i++) if (freq[i] < freq[marker]) marker = (byte)i;
            // Uncompress reads this first byte as the marker.
            output[0] = marker;

            /* store first symbol, init output position and counter */
            outpos = 1;
            prev = input[0];
            j = 1;
            count = 1;

            if (insize >= 2)
            {
                /* 2 bytes input, read 2nd symbol and init input counter */
                curr = input[j++];
                count = 2;

                do
                {
                    // The 32768 cap keeps count-1 within 15 bits, at most 0x7FFF.
                    if (prev == curr)
                    {
                        /* time to write RLE token? */
                        while (j < insize && prev == curr && count < 32768) { curr = input[j++]; count++; }
                        if (prev == curr)
                        {
                            /* most data was RLE data, write RLE run */
                            _RLE_WriteRep(ref output, ref outpos, marker, prev, count);
                            // count 0 means nothing is pending and ends the loop; count 1 leaves
                            // one symbol for the final literal write.
                            if (j < insize)
                            {
                                prev = input[j++];
                                count = 1;
                            }
                            else
                                count = 0;
                        }
                        else
                        {
                            /* most data was non-RLE data, write RLE run */
                            _RLE_WriteRep(ref output, ref outpos, marker, prev, count - 1);
                            prev = curr;
                            count = 1;
                        }
                    }
                    else
                    {
                        /* non-RLE data, write non-RLE run */
                        _RLE_WriteNonRep(ref output, ref outpos, marker, prev);
                        prev = curr;
                        count = 1;
                    }
                    /* read next symbol if available */
                    if (j < insize) { curr = input[j++]; count = 2; }
                } while (j < insize || count >= 2);
            }

            /* write last run of non-repetitive data */
            if (count == 1) _RLE_WriteNonRep(ref output, ref outpos, marker, prev);

            /* finish */
            return (int)outpos;
        }

        /// <summary>
        /// Uncompress a block of data using UFO RLE.
        /// </summary>
        /// <param name="input">Input data.</param>
        /// <param name="output">Output buffer where data should be copied to.</param>
        /// <param name="insize">Size of input data block.</param>
        /// <returns>Returns the size of resulting data block in bytes.</returns>
        public static int Uncompress(ref byte[] input, ref byte[] output, uint insize)
        {
            // insize is the compressed length including the marker byte; output must already fit
            // the decompressed data, whose length the stream does not carry.
            if (insize < 1) return 0;

            byte prev, curr;
            uint count;
            uint i;
            uint j = 0;

            prev = input[j++];
            uint o = 0;

            do
            {
                curr = input[j++];
                if (curr == prev)
                {
                    count = input[j++];
                    // Counts 0 to 2 only follow an escaped marker, since runs of other symbols
                    // become tokens only from four copies up.
                    if (count <= 2)
                    {
                        /* write non-repetitive data */
                        for (i = 0; i <= count; i++) output[o++] = prev;
                    }
                    else
                    {
                        /* write RLE run */
                        if ((count & 0x80) == 0x80) count = ((count & 0x7f) << 8) + input[j++];
                        // Two-byte example: 0x81, 0x2B gives (1 << 8) + 0x2B = 299, so 300 copies
                        // follow.
                        curr = input[j++];
                        for (i = 0; i <= count; i++) output[o++] = curr;
                    }
                }
                else
                {
                    output[o++] = curr;
                }
            } while (j < insize);

            return (int)o;
        }
    }
}
