using System;
using System.Runtime.Serialization;

/// <summary>
/// Inventory's loads read their save files through this binder, so the BinaryFormatter makes only
/// the save classes; a file that names any other type is refused before anything is made from it.
/// </summary>
public class SaveBinder : SerializationBinder
{
	public override Type BindToType (string assemblyName, string typeName)
	{
		foreach (Type t in new Type[] { typeof (GunSave), typeof (Money), typeof (Property) }) {
			if (t.FullName == typeName)
				return t;
		}
		throw new SerializationException ("Not a save type: " + typeName);
	}
}
