using System.Security.Cryptography;
namespace EnipConfigurator
{
	/// <summary>
	/// Данный класс описывает операции с безопасностью программы
	/// </summary>
	public static class Security
	{
		/// <summary>
		/// Экземпляр вычислителя хэша
		/// </summary>
		private static SHA256 sha256 = SHA256.Create();
		/// <summary>
		/// Хэш пароля для локального доступа
		/// </summary>
		private static byte[] localHash = new byte[32];
		/// <summary>
		/// Хэш пароля для удалённого доступа (сетевого)
		/// </summary>
		private static byte[] remoteHash = new byte[32];
		/// <summary>
		/// true - текущий пользователь может менять конфигурацию локально
		/// </summary>
		private static bool canWriteLocal;
		/// <summary>
		/// true - текущий пользователь может менять конфигурацию по сети
		/// </summary>
		private static bool canWriteRemote;
		/// <summary>
		/// Логин текущего пользователя
		/// </summary>
		private static string user;

		/// <summary>
		/// Возвращает логин текущего пользователя
		/// </summary>
		public static string User
		{
			get
			{
				return "Неизвестен (незащищенная версия программы)";
			}
		}

		/// <summary>
		/// Возвращает true, если текущий пользователь может локально менять конфигурацию
		/// </summary>
		public static bool CanWriteLocal
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Возвращает true, если текущий пользователь может удалённо менять конфигурацию
		/// </summary>
		public static bool CanWriteRemote
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Данный метод получает текущего пользователя и выставляет битовые флаги доступа
		/// в зависимости от прав пользователя
		/// </summary>
		/// <param name="login">Логин пользователя</param>
		/// <param name="password">Пароль пользователя</param>
		public static void Authorize(string login, string password)
		{
			// The hash is taken over the Windows-1251 bytes of the password. Changing the code
			// page changes every hash.
			byte[] hashPass = sha256.ComputeHash(System.Text.Encoding.GetEncoding(1251).GetBytes(password));

			bool auth = true;
			bool authorizedLocally = true;
			bool authorizedRemotely = true;

			// The loop stops at the first byte where neither the local nor the remote hash still
			// matches. Only the shorter of the two lengths is compared.
			for (int i = 0; auth && i < hashPass.Length && i < localHash.Length; i++)
			{
				authorizedLocally &= (hashPass[i] == localHash[i]);
				authorizedRemotely &= (hashPass[i] == remoteHash[i]);
				auth &= authorizedLocally || authorizedRemotely;
			}
			// If neither hash matches, the previous user and flags are kept.
			if (auth)
			{
				password = null;
				user = login;
				// A match on either hash grants local writing. Remote writing needs a full match
				// on the remote hash.
				canWriteLocal = auth;
				canWriteRemote = authorizedRemotely;
			}
		}
	}
}
