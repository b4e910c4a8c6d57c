using UnityEngine.Networking;
using CoverShooter;

namespace Unity
{
	/// <summary>
	/// Writes and reads a Hit for CharacterHealth's hit command and RPC, field by field.
	/// </summary>
	public class GeneratedNetworkCode
	{
		public static void _WriteHit_None(NetworkWriter writer, Hit value)
		{
			writer.Write(value.Position);
			writer.Write(value.Normal);
			writer.Write(value.Damage);
			writer.Write(value.Attacker);
		}

		public static Hit _ReadHit_None(NetworkReader reader)
		{
			return new Hit(reader.ReadVector3(), reader.ReadVector3(), reader.ReadSingle(), reader.ReadGameObject());
		}
	}
}
