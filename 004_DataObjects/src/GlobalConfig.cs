/*
 * Holds one configuration XML string with three integer ids, and copies it or writes and reads it
 * through a binary stream.
 */
using System.IO;

namespace DataObjects
{
	public class GlobalConfig:ISerialize
	{
		public int IdGlobalConfig=-1;
		public int IdConfigType=-1;
		public int IdOwner = -1;
		public string ConfigXml = "";

		public GlobalConfig()
		{ }

		public GlobalConfig Clone()
		{
			return new GlobalConfig()
			{
				IdGlobalConfig = IdGlobalConfig,
				IdConfigType = IdConfigType,
				IdOwner = IdOwner,
				ConfigXml = ConfigXml
			};
		}

		#region ISerialize Members

		public void Serialize(BinaryWriter bw)
		{
			bw.Write(IdGlobalConfig);
			bw.Write(IdConfigType);
			bw.Write(IdOwner);
			bw.Write(ConfigXml);
		}

		/// <summary>
		/// Reads fields in the exact order Serialize writes them, so changing either order breaks
		/// round-trips.
		/// </summary>
		public void Deserialize(BinaryReader br)
		{
			IdGlobalConfig = br.ReadInt32();
			IdConfigType = br.ReadInt32();
			IdOwner = br.ReadInt32();
			ConfigXml = br.ReadString();
		}

		#endregion
	}
}
