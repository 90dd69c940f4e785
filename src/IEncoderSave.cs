/*
 * Declares encoding and decoding a string with a password, in ProjectUtils.
 */
namespace ProjectUtils
{
	public interface IEncoderSave
	{
		string Encode(string input, string password);
		string Decode(string input, string password);
	}
}
