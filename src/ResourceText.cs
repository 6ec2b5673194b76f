using System;
using System.Text;

// An encoded resource: the first line is "ENC:" and its header, the other lines the Base64 of the payload,
// whose bytes are XORed with the key's UTF-8 bytes in turn when a key is given.
internal class ResourceText: object
{
    
    const string Prefix = "ENC:";
    
    public ResourceText()
    {
    }
    
    internal static bool IsEncoded(string text)
    {
        return ((text != null) 
                    && text.StartsWith(Prefix, StringComparison.Ordinal));
    }
    
    internal static string GetHeader(string text)
    {
        if (!IsEncoded(text))
        {
            return null;
        }
        int end = text.IndexOf('\n');
        if ((end < 0))
        {
            end = text.Length;
        }
        // For "ENC:abc\r\n..." this gives "abc"; the \r of a CRLF line is trimmed. Without a
        // newline, all the text after "ENC:" is the header.
        return text.Substring(Prefix.Length, (end - Prefix.Length)).TrimEnd('\r');
    }
    
    internal static byte[] DecodeBytes(string text, string key)
    {
        if (!IsEncoded(text))
        {
            return null;
        }
        int end = text.IndexOf('\n');
        // With no newline the payload is empty and so is the result. FromBase64String skips the
        // line breaks between payload lines, and it throws FormatException on text that is not
        // Base64.
        byte[] data = Convert.FromBase64String(((end < 0) ? "" : text.Substring((end + 1))));
        if (!string.IsNullOrEmpty(key))
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            for (int index = 0; (index < data.Length); index++)
            {
                // The key repeats: with a 3-byte key, data byte 4 uses key byte 4 % 3 = 1.
                data[index] = ((byte)((data[index] ^ keyBytes[(index % keyBytes.Length)])));
            }
        }
        return data;
    }
    
    internal static string DecodeText(string text, string key)
    {
        if (!IsEncoded(text))
        {
            // Text without the prefix comes back unchanged, null included.
            return text;
        }
        return Encoding.UTF8.GetString(DecodeBytes(text, key));
    }
}
