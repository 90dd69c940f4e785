/*
 * Writes and reads objects as JSON through FullSerializer on a caller-supplied stream and
 * encoding, logging exceptions instead of throwing them.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

using FullSerializer;

public class JsonSerializer : ISerializerSave
{

    public JsonSerializer()
    {
    }

    public void Serialize<T>(T obj, Stream stream, Encoding encoding)
    {

        try
        {
            // Disposing this writer also closes the stream; SaveState can still read a
            // MemoryStream's bytes afterwards because ToArray works on a closed MemoryStream.
            var writer = new StreamWriter(stream, encoding);

            var serializer = new fsSerializer();
            fsData data;
            serializer.TrySerialize(obj, out data);
            writer.Write(fsJsonPrinter.CompressedJson(data));
            writer.Dispose();

        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }


    public T Deserialize<T>(Stream stream, Encoding encoding)
    {

        // On any exception, the error is logged and swallowed, and default(T) is returned.
        T result = default(T);
        try
        {
            var reader = new StreamReader(stream, encoding);

            var serializer = new fsSerializer();
            fsData data = fsJsonParser.Parse(reader.ReadToEnd());
            serializer.TryDeserialize(data, ref result);

            if (result == null)
            {
                result = default(T);
            }
            reader.Dispose();


        }
        catch (Exception e)
        {
            Debug.LogException(e);
    
        }
        return result;
    }
}
