namespace SolvoZa
{
	/// <summary>
	/// Предоставляет методы для высчитывания контрольных сумм
	/// </summary>
	public static class ByteSum
	{
		/// <summary>
		/// Высчитывает контрольную сумму по формуле "а сколько отнять, чтобы получилось 0"
		/// </summary>
		/// <param name="data">Массив данных, из параметров должен браться диапазон</param>
		/// <param name="startIndex">Начало диапозона, с этого байта высчитывать сумму</param>
		/// <param name="length">Длина диапазона, до какого количества байт высчитывать сумму.</param>
		public static byte CalcSum(byte[] data, int startIndex, int length)
		{
			// Only the low byte is returned, so this is the sum modulo 256. Wrapping of the ushort
			// does not change it. For example, 0xF0 + 0x20 = 0x110 gives 0x10.
			ushort buffer = 0;
			for (int i = startIndex; i < startIndex + length; i++)
			{
				buffer += data[i];
			}
			return (byte)buffer;
		}
	}
}
