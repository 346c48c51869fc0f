/*
 * Stores any object in PlayerPrefs as a BinaryFormatter payload encoded in Base64. Load reverses
 * Save using the same key, and it returns default(T) when the key is missing. The object graph
 * must be marked [Serializable], or BinaryFormatter throws.
 */
using System.Xml.Serialization;
using System.IO;
using System;
using System.Text;
using UnityEngine;

using System.Runtime.Serialization.Formatters.Binary;

public class Serialize
{
	public static void Save<T> (string prefKey, T serializableObject)
	{
		MemoryStream memoryStream = new MemoryStream ();
		BinaryFormatter binaryFormatter = new BinaryFormatter ();

		binaryFormatter.Serialize (memoryStream, serializableObject);

		string base64 = Convert.ToBase64String (memoryStream.ToArray ());
		
		PlayerPrefs.SetString (prefKey, base64);
	}

	public static T Load<T> (string prefKey)
	{
		if (!PlayerPrefs.HasKey (prefKey)) {
			return default(T);
		}
		
		BinaryFormatter binaryFormatter = new BinaryFormatter ();


		
		string base64 = PlayerPrefs.GetString(prefKey);
		
		MemoryStream memoryStream = new MemoryStream (System.Convert.FromBase64String (base64));
		
		return (T)binaryFormatter.Deserialize (memoryStream);
	}
}
