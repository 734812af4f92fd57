/*
 * Three-float position used by the movement and skill packets, encoded as x, y, z through a ref
 * cursor so it nests inside a packet's byte stream. The + operator builds a new Position3D and
 * leaves both operands untouched; Set changes the instance in place.
 */
namespace ServerCommon.RoomContents.BossRaid
{
	public class Position3D
	{
		public float x;
		public float y;
		public float z;

		public Position3D()
		{
		}

		public Position3D(float _x, float _y, float _z)
		{
			x = _x;
			y = _y;
			z = _z;
		}

		public void Set(float _x, float _y, float _z)
		{
			x = _x;
			y = _y;
			z = _z;
		}

		public static Position3D operator +(Position3D a, Position3D b)
		{
			// For example, (1,2,3) + (4,5,6) gives a new (5,7,9).
			return new Position3D(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Position3D DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
		{
			Position3D pos = new Position3D();
			pos.x = ProtocolHeader.ReadFloat(buffer, ref buffpos, len);
			pos.y = ProtocolHeader.ReadFloat(buffer, ref buffpos, len);
			pos.z = ProtocolHeader.ReadFloat(buffer, ref buffpos, len);
			return pos;
		}

		public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
		{
			ProtocolHeader.WriteFloat(buffer, ref buffpos, x);
			ProtocolHeader.WriteFloat(buffer, ref buffpos, y);
			ProtocolHeader.WriteFloat(buffer, ref buffpos, z);
		}
	}
}
