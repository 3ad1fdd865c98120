/*
 * Keeps an ordered list of ComObject instances whose Index matches their list position as Add and
 * Remove change the list. It serializes as a Version attribute followed by one ComObject element
 * per object. It reads that shape back and appends the objects to any already held.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using SolvoZa;

namespace Ied {
	public class ComTree : IDisposable, IXmlSerializable {
		public const int Version = 1;
		private List<ComObject> objects;
		private ReadOnlyList<ComObject> readOnlyObjects;

		public ReadOnlyList<ComObject> Objects {
			get { return readOnlyObjects; }
		}

		public ComTree() {
			objects = new List<ComObject>();
			readOnlyObjects = new ReadOnlyList<ComObject>(objects);
		}

		public int IndexOf(ComObject obj) {
			return objects.IndexOf(obj);
		}

		public void Add(ComObject obj) {
			// Index is the count before insertion, so it equals the new object's position.
			obj.Index = objects.Count;
			objects.Add(obj);
		}

		public bool Remove(ComObject obj) {
			int index = objects.IndexOf(obj);
			if (index != -1) {
				// Every object from the removed position on is shifted down by one, so removing
				// position 1 of three leaves the former position 2 at Index 1.
				for (int i = index; i < objects.Count; i++)
					objects[i].Index--;
			}
			return objects.Remove(obj);
		}

		public void Clear() {
			objects.Clear();
		}

		public void Dispose() {
			foreach (ComObject obj in objects)
				obj.Dispose();
		}

		public XmlSchema GetSchema() {
			return null;
		}

		public void ReadXml(XmlReader reader) {
			// A missing attribute yields 0, since Convert.ToInt32 returns 0 for a null string.
			int version = Convert.ToInt32(reader["Version"]);
			reader.Read();
			// Both ComObject and ECObject element names are accepted. Objects are added through
			// Add, which sets their Index.
			while (reader.MoveToContent() == XmlNodeType.Element && (reader.Name == "ComObject" || reader.Name == "ECObject")) {
				ComObject obj = new ComObject();
				obj.ReadXml(reader, version);
				Add(obj);
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer) {
			writer.WriteAttributeString("Version", Version.ToString(CultureInfo.InvariantCulture));
			foreach (ComObject obj in objects) {
				writer.WriteStartElement("ComObject");
				obj.WriteXml(writer);
				writer.WriteEndElement();
			}
		}
	}
}
