using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Converts objects to and from BinaryFormatter bytes, optionally as Base64 text for PlayerPrefs.
/// </summary>
public class Serializer
{
    /// <summary>
    /// Object -> string Serialize함수
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static string ObjectToStringSerialize(object obj)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            new BinaryFormatter().Serialize(ms, obj);
            ms.Flush();
            // ToArray returns the whole buffer no matter where Position is.
            ms.Position = 0;
            return Convert.ToBase64String(ms.ToArray());
        }
    }

    /// <summary>
    /// Object -> array형 byte[] Serialize함수
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static byte[] ObjectToByteArraySerialize(object obj)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            new BinaryFormatter().Serialize(ms, obj);
            ms.Flush();
            ms.Position = 0;
            return ms.ToArray();
        }
    }

    /// <summary>
    /// string -> Object Deserialize 함수
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="base64Text"></param>
    /// <returns></returns>
    public static T Deserialize<T>(string base64Text)
    {
        // Null or empty text returns default(T), which is null for arrays.
        if (base64Text == null || base64Text == string.Empty)
        {
            return default(T);
        }
        // Text that is not valid Base64 makes FromBase64String throw.
        using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(base64Text)))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            ms.Seek(0, SeekOrigin.Begin);
            return (T)formatter.Deserialize(ms);
        }
    }

    /// <summary>
    /// Byte Data -> Object Deserialize 함수
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="byteData"></param>
    /// <returns></returns>
    public static T Deserialize<T>(byte[] byteData)
    {
        using (MemoryStream ms = new MemoryStream(byteData))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            ms.Seek(0, SeekOrigin.Begin);
            return (T)formatter.Deserialize(ms);
        }
    }
}
