/*
 * Saves and loads objects as JSON, optionally encrypted with Encoder. Data goes to files under a
 * per-platform folder or, on platforms without file IO, to PlayerPrefs strings keyed by the
 * identifier. Save and Load mirror each other, so data saved with encode set must be loaded with
 * encode set. Exists, Delete and GetHash use the same start path, and GetHash digests a saved
 * file's text together with secretKey.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using ProjectUtils;

public class SaveState : MonoBehaviour
{

    private string localDataPath;

    /// <summary>
    /// Appended to the file text before hashing in GetHash.
    /// </summary>
    [NonSerialized] public readonly string secretKey = "YOUR_SECRET_KEY";
    /// <summary>
    /// Handed to Encoder by both Save and Load, so data encoded under one password decodes only
    /// under the same one.
    /// </summary>
    string password = "YOUR_PASSWORD";



    //Save data  
    public void Save<T>(string identifier, T obj, bool encode = false)
    {

        var serializer = new JsonSerializer();

        var encoding = Encoding.UTF8;
        var encoder = new Encoder();
        string finalIdentifier = null;

        // With file IO, the identifier becomes a path under getFileStartPath; without it, the bare
        // identifier becomes the PlayerPrefs key.
        if (IOSupported())
            finalIdentifier = Path.Combine(getFileStartPath(), identifier);
        else
            finalIdentifier = identifier;

        //It's just to make sure that the file's directory actually exists.
        if (IOSupported())
            Directory.CreateDirectory(Path.GetDirectoryName(finalIdentifier));

        Stream stream = null;


        // With encode set, the JSON is first collected in memory so it can be encrypted before
        // being stored.
        if (encode)
            stream = new MemoryStream();
        else if (IOSupported())
            stream = File.Create(finalIdentifier);
        else
            stream = new MemoryStream();


        // For unencoded saves on IO platforms, this writes straight into the file.
        serializer.Serialize(obj, stream, encoding);

        if (encode)
        {
            var str = encoding.GetString(((MemoryStream)stream).ToArray());
            var strEncode = encoder.Encode(str, password);
            if (IOSupported())
                File.WriteAllText(finalIdentifier, strEncode, encoding);
            else
            {
                PlayerPrefs.SetString(finalIdentifier, strEncode);
                PlayerPrefs.Save();
            }
        }
        else if (!IOSupported())
        {
            var str = encoding.GetString(((MemoryStream)stream).ToArray());
            PlayerPrefs.SetString(finalIdentifier, str);
            PlayerPrefs.Save();
        }

        stream.Dispose();

    }

    //For Example : Load<UserData>(file, new UserData())  
    public T Load<T>(string identifier, T defaultValue, bool encode = false)
    {

        var serializer = new JsonSerializer();
        var encoding = Encoding.UTF8;
        var encoder = new Encoder();
        T result;
        result = defaultValue;

        string finalIdentifier = string.Empty;
        if (IOSupported())
            finalIdentifier = Path.Combine(getFileStartPath(), identifier);
        else
            finalIdentifier = identifier;

        Stream stream = null;

        // A missing file makes File.ReadAllText or File.OpenRead throw, and nothing here catches
        // it, so check Exists first.
        if (encode)
        {
            string strEncode = string.Empty;
            if (IOSupported())
                strEncode = File.ReadAllText(finalIdentifier, encoding);
            else
                strEncode = PlayerPrefs.GetString(finalIdentifier);
            var str = encoder.Decode(strEncode, password);
            // The decrypted JSON is wrapped in a memory stream so the same Deserialize call serves
            // every branch.
            stream = new MemoryStream(encoding.GetBytes(str), true);
        }
        else if (IOSupported())
            stream = File.OpenRead(finalIdentifier);
        else
        {
            var str = PlayerPrefs.GetString(finalIdentifier);
            stream = new MemoryStream(encoding.GetBytes(str));
        }

        result = serializer.Deserialize<T>(stream, encoding);

        stream.Dispose();

        return result;

    }

    //Check Files Exists  
    public bool Exists(string identifier)
    {
        if (IOSupported())
        {
            string finalIdentifier = Path.Combine(getFileStartPath(), identifier);
            return File.Exists(finalIdentifier);
        }
        
        // Without file IO this returns false even when a PlayerPrefs key exists.
        return false;
    }
    //Gets the file start path  
    public string getFileStartPath()
    {

        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // The Windows path is built once and cached in localDataPath.
            if (string.IsNullOrEmpty(localDataPath))
            {
              // Folder chain: ApplicationData, then companyName, Const.STUDIO_NAME and
              // Const.PRODUCT_NAME.
              var  AppDataPath= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),Application.companyName);

              var StudioDataPath  = Path.Combine(AppDataPath, Const.STUDIO_NAME);

                localDataPath = Path.Combine(StudioDataPath, Const.PRODUCT_NAME);
            }
            return localDataPath;
        }
        

        // Every other platform uses Unity's persistentDataPath.
        return Application.persistentDataPath;
    }
    //Check whether I/O is supported
    public bool IOSupported()
    {

        // False on Windows Store (Metro) players for x64, x86 and ARM, and on WebGL, tvOS and PS4;
        // these platforms store data in PlayerPrefs.
        return Application.platform != RuntimePlatform.MetroPlayerX64 
            && Application.platform != RuntimePlatform.WebGLPlayer 
            && Application.platform != RuntimePlatform.MetroPlayerX86 
            && Application.platform != RuntimePlatform.MetroPlayerARM
            && Application.platform != RuntimePlatform.tvOS 
            && Application.platform != RuntimePlatform.PS4;
    }
    //Check whether the identifier is a file path  
    public bool IsFilePath(string str)
    {

        bool result = false;
        // A rooted path counts only if GetFullPath accepts it without throwing.
        if (Path.IsPathRooted(str))
        {
            try
            {

                Path.GetFullPath(str);
                result = true;

            }
            catch (Exception)
            {
                result = false;
            }
        }

        return result;
    }





    public  void Delete(string identifier)
    {

        if (string.IsNullOrEmpty(identifier))
        {
            throw new ArgumentNullException("identifier");
        }

        string finalIdentifier = string.Empty;
        // Relative identifiers go under the start path, while rooted ones stay as given. Exists
        // combines the path too, but Path.Combine returns a rooted second argument unchanged, so
        // both calls refer to the same file.
        if (!IsFilePath(identifier))
            finalIdentifier = Path.Combine(getFileStartPath(), identifier);
        else
            finalIdentifier = identifier;

        // Without file IO, Exists cannot see the key, and the key is the identifier, as in Save.
        if (IOSupported() && !Exists(identifier))
        {
            return;
        }

        if (IOSupported())
            File.Delete(finalIdentifier);
        else
            PlayerPrefs.DeleteKey(identifier);
    }

    /// <summary>
    /// Returns the MD5 of the file text plus secretKey as 32 lowercase hex characters.
    /// </summary>
    public string GetHash(string name)
    {
        var encoding = Encoding.UTF8;
        MD5 md5Hasher = new MD5CryptoServiceProvider();
        var finalPath = Path.Combine(getFileStartPath(), name);
        // Reads through file IO, so the file must exist under the start path on an IO platform.
        var data = File.ReadAllText(finalPath, encoding);
        var plainTextBytes = Encoding.UTF8.GetBytes(data + secretKey);
        var hashedBytes = md5Hasher.ComputeHash(plainTextBytes);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hashedBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits; for example, 10 becomes "0a".
            sb.Append(hashedBytes[i].ToString("x2"));
        }
        return sb.ToString();

    }



}
