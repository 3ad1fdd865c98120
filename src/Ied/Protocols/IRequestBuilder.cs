/// <summary>
/// Построитель запроса: кадр протокола в виде массива байтов. Объявлен в глобальном пространстве
/// имён, так как им пользуются Ied, Ied.Protocols.* и UsbHid.
/// </summary>
public interface IRequestBuilder {
	byte[] GetBytes();
}
