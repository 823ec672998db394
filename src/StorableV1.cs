using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

[System.Serializable]
public class StorableV1 : ISerializable
{
	public int best_easy;
	public int best_normal;
	public int best_normal2;

	/// <summary>
	/// Empty constructor.
	/// </summary>
	public StorableV1()
	{
	}
	
	//Deserialization constructor
	public StorableV1(SerializationInfo info, StreamingContext ctxt)
	{
		//Get values from info.
		this.best_easy = (int)info.GetValue("best_easy", typeof(int));
		// These keys must match GetObjectData. Renaming one makes existing saves fail to load, and
		// Load then reports an error.
		this.best_normal = (int)info.GetValue("best_normal", typeof(int));
		this.best_normal2 = (int)info.GetValue("best_normal2", typeof(int));
	}
		
	//Serializer
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		//Set values.
		info.AddValue("best_easy", this.best_easy);
		info.AddValue("best_normal", this.best_normal);
		info.AddValue("best_normal2", this.best_normal2);
	}
	
	public byte[] ToBytes ()
	{
		IFormatter formatter = new BinaryFormatter();
		using (MemoryStream ms = new MemoryStream())
		{
			formatter.Serialize (ms, this);
			return ms.ToArray();
		}
	}
	
	public static StorableV1 FromBytes (byte[] src)
	{
		try {
			using (MemoryStream ms = new MemoryStream(src))
			{
				IFormatter formatter = new BinaryFormatter();
				// Only the StorableV1 type name is accepted. Anything else throws, and the catch
				// below turns that into null.
				formatter.Binder = new StorableBinder();
				return (StorableV1) formatter.Deserialize (ms);
			}
		} catch (System.Exception) { //Only if corrupted save file
			return null;
		}
	}

	//Only allows the save data type to be read back
	private sealed class StorableBinder : SerializationBinder
	{
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			// The check compares the type name only; the assembly name is ignored.
			if (typeName == typeof(StorableV1).FullName)
			{
				return typeof(StorableV1);
			}
			throw new SerializationException("Unexpected type in save data: " + typeName);
		}
	}
	
}
