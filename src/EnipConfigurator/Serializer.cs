using System;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
namespace EnipConfigurator
{
	/// <summary>
	/// Реализует сериализацию и десериализацию в XML
	/// </summary>
	public class Serializer
	{
		//Корень файла дерева ВУ до версии 1.1.0_b20
		private const string ObsoleteComTreeRoot = "ArrayOfECObject";
		/// <summary>
		/// Сериализует данный экземпляр объекта в XML
		/// </summary>
		/// <typeparam name="T">Тип выходного объекта</typeparam>
		/// <param name="path">Полный путь к файлу сериализации</param>
		/// <param name="instance">Объект для сериализации</param>
		/// <returns>true в случае успеха, и false если что-то случилось</returns>
		public static bool Serialize<T>(string path, T instance) where T: class
		{
			if (string.IsNullOrEmpty(path))
			{
				return false;
			}
			// A bare file name has no directory part and is rejected here.
			if (!Directory.Exists(Path.GetDirectoryName(path)))
			{
				return false;
			}
			try
			{
				// An existing file is overwritten. If serializing fails midway, a partial file may
				// be left behind.
				using (TextWriter output = new StreamWriter(path))
				{
					XmlSerializer seri = new XmlSerializer(typeof(T));
					seri.Serialize(output, instance);
				}
			}
			catch
			{
				// Every exception becomes false, so the caller learns nothing of the cause.
				return false;
			}
			return true;
		}

		/// <summary>
		/// Десериализует объект из указанного XML-документа
		/// </summary>
		/// <typeparam name="T">Тип выходного объекта</typeparam>
		/// <param name="path">Полный путь к файлу десериализации</param>
		/// <returns>Десериализованный объект</returns>
		public static T Deserialize<T>(string path) where T: class
		{
			if (string.IsNullOrEmpty(path))
			{
				return default(T);
			}
			if (!File.Exists(path))
			{
				return default(T);
			}
			try
			{
				using (TextReader reader = new StreamReader(path))
				{
					XmlReaderSettings rs = new XmlReaderSettings();
					rs.IgnoreWhitespace = true;
					using (XmlReader xmlReader = XmlReader.Create(reader, rs))
					{
						var seri = new XmlSerializer(typeof(T));
						// CanDeserialize compares the root element name with the one expected for
						// T.
						if (seri.CanDeserialize(xmlReader))
						{
							// Ok! Нормальные старые файлы
							return seri.Deserialize(xmlReader) as T;
						}
						else if (typeof(T) == typeof(Ied.ComTree))
						{
							// А вот и ненормальные! (загружаем дерево ВУ)
							var seriOverride = GetOverrideSerializer(typeof(T));
							if (seriOverride.CanDeserialize(xmlReader))
							{
								return seriOverride.Deserialize(xmlReader) as T;
							}
						}
					}
				}
			}
			catch
			{
				// Missing, unreadable and malformed files all give null.
				return default(T);
			}

			// А вот мы снова свалились!!!
			return default(T);
		}

		/// <summary>
		/// Создаёт сериализатор типа type с поддержкой устаревшего имени корня дерева ВУ
		/// </summary>
		/// <param name="type">Тип сериализуемого объекта</param>
		private static XmlSerializer GetOverrideSerializer(Type type)
		{
			// Only these three types are accepted; any other throws ArgumentException.
			if (type != typeof(Ied.ComTree) &&
				type != typeof(Ied.ModbusAddressConfiguration) &&
				type != typeof(Ied.ExtraSettings.ExtraSettings))
			{
				throw new ArgumentException("Недопустимое значение", "type");
			}
			XmlAttributeOverrides overrides = new XmlAttributeOverrides();
			XmlAttributes xmlAttributes = new XmlAttributes();
			// Only ComTree gets a changed root. The other two types get an empty attribute set.
			if (type == typeof(Ied.ComTree))
			{
				xmlAttributes.XmlRoot = new XmlRootAttribute(ObsoleteComTreeRoot);
			}
			overrides.Add(type, xmlAttributes);
			return new XmlSerializer(type, overrides);
		}
	}
}
