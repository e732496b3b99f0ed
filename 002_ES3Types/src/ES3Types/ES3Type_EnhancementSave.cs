/*
 * Saves and loads EnhancementSave objects by name, writing EnhancementType and SavedParams as two
 * properties, with the parameterless read creating a new instance and filling it through the
 * in-place read.
 */
using UnityEngine;
using System;
using ES3Internal;

namespace ES3Types
{
	[ES3PropertiesAttribute("EnhancementType", "SavedParams")]
	public class ES3Type_EnhancementSave : ES3ObjectType
	{
		/// <summary>
		/// Assigned by the constructor, so it holds the most recently built instance.
		/// </summary>
		public static ES3Type Instance = null;

		public ES3Type_EnhancementSave() : base(typeof(global::EnhancementSave)){ Instance = this; }

		protected override void WriteObject(object obj, ES3Writer writer)
		{
	        var instance = (global::EnhancementSave)obj;
	        
	        writer.WriteProperty("EnhancementType", instance.EnhancementType, ES3Type_string.Instance);
	        		writer.WriteProperty("SavedParams", instance.SavedParams);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
	        var instance = (global::EnhancementSave)obj;
			// Fields whose property is absent from the data keep their current values.
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "EnhancementType":
						instance.EnhancementType = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "SavedParams":
						instance.SavedParams = reader.Read<System.Object[]>();
						break;
					default:
						// Skipping unknown names lets the remaining properties still be read.
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
	        var instance = new global::EnhancementSave();
	        ReadObject<T>(reader, instance);
	        return instance;
		}
	}
}
