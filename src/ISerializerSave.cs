/*
 * Declares serializing an object to a stream and back, with a text encoding.
 */
using System.IO;
using System.Text;

public interface ISerializerSave
{
	void Serialize<T>(T obj, Stream stream, Encoding encoding);
	T Deserialize<T>(Stream stream, Encoding encoding);
}
