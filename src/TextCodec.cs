/*
 * Turns strings into Base64 text and back with a reversible byte transform. Encode puts one random
 * byte in front. Each following byte is XORed with the low byte of key A, then has the low byte of
 * key B added, and both keys advance per byte from the previous plaintext byte. Decode replays the
 * same key updates and undoes the two steps in reverse order. Because of the random first byte,
 * the same string encodes differently on each call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

internal class TextCodec: object
{
    
    /// <summary>
    /// Seeded from the clock; used only for the first byte of each encoded value.
    /// </summary>
    static Random random = new Random((int)DateTime.Now.Ticks);
    static TextCodec()
    {}
    
    public TextCodec()
    {
    }
    
    /// <summary>
    /// Null and empty input are returned unchanged, and invalid Base64 ends in null through the
    /// catch. A value that decodes to a single byte yields an empty string.
    /// </summary>
    internal static string Decode(string text)
    {
        try
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            uint keyA = 591983395;
            uint keyB = 1916441025;
            byte[] input = Convert.FromBase64String(text);
            byte[] output = new byte[(input.Length - 1)];
            byte previous = input[0];
            for (int index = 0; (index < output.Length); index++)
            {
                output[index] = input[(index + 1)];
                // uint arithmetic wraps before the modulus. previous is set to the plaintext byte
                // only after both steps are undone, matching Encode.
                keyA = ((keyA * 4343255u + previous + 5235457u) 
                        % 4294967294u);
                keyB = ((keyB * 5354354u + previous + 22646641u) 
                        % 4294967294u);
                output[index] = ((byte)((output[index] - ((byte)(keyB)))));
                output[index] = ((byte)((output[index] ^ ((byte)(keyA)))));
                previous = output[index];
            }
            return Encoding.UTF8.GetString(output, 0, output.Length);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Null or empty text gives null, not an empty string.
    /// </summary>
    internal static string Encode(string text)
    {
        if ((text == null) 
                    || (text.Length == 0))
        {
            return null;
        }
        try
        {
            uint keyA = 591983395;
            uint keyB = 1916441025;
            byte[] input = Encoding.UTF8.GetBytes(text);
            byte[] output = new byte[(input.Length + 1)];
            output[0] = ((byte)((random.Next() % 256)));
            byte previous = output[0];
            for (int index = 1; (index < output.Length); index++)
            {
                output[index] = input[(index - 1)];
                keyA = ((keyA * 4343255u + previous + 5235457u) 
                        % 4294967294u);
                keyB = ((keyB * 5354354u + previous + 22646641u) 
                        % 4294967294u);
                // Takes the plaintext byte before it is changed, so Decode can rebuild the same
                // key sequence.
                previous = output[index];
                output[index] = ((byte)((output[index] ^ ((byte)(keyA)))));
                output[index] = ((byte)((output[index] + ((byte)(keyB)))));
            }
            return Convert.ToBase64String(output);
        }
        catch
        {
            return null;
        }
    }
}
