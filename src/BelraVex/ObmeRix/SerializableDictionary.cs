/*
 * Lets a dictionary go through XmlSerializer, which cannot handle dictionary types by itself. Each
 * entry is framed as item, key and value elements, and a per-type XmlSerializer writes the key and
 * value inside them. WriteXml writes only the entries, because XmlSerializer supplies the wrapper
 * element, while ReadXml consumes that wrapper as well as the entries.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelraVex.ObmeRix
{
	/// <summary>
	/// A dictionary that XmlSerializer can write and read: each entry is an item element holding
	/// a key and a value element, each written by XmlSerializer for its own type.
	/// </summary>
	public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
	{
		const string ITEM_NODE_NAME = "item";
		const string KEY_NODE_NAME = "key";
		const string VALUE_NODE_NAME = "value";

		public SerializableDictionary()
		{
		}

		public SerializableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
		{
		}

		XmlSchema IXmlSerializable.GetSchema() { return null; }

		void IXmlSerializable.ReadXml(XmlReader reader)
		{
			// Read before ReadStartElement, because an empty wrapper has no end element to
			// consume; continuing would fail on the missing end tag.
			bool isEmpty = reader.IsEmptyElement;
			reader.ReadStartElement();
			if (isEmpty)
			{
				return;
			}

			var keySerializer = new XmlSerializer(typeof(TKey));
			var valueSerializer = new XmlSerializer(typeof(TValue));
			// MoveToContent skips whitespace, so the loop stops at the wrapper's end tag. The
			// ReadEndElement after the loop then consumes that tag.
			while (reader.MoveToContent() == XmlNodeType.Element)
			{
				reader.ReadStartElement(ITEM_NODE_NAME);
				reader.ReadStartElement(KEY_NODE_NAME);
				var key = (TKey)keySerializer.Deserialize(reader);
				reader.ReadEndElement();
				reader.ReadStartElement(VALUE_NODE_NAME);
				var value = (TValue)valueSerializer.Deserialize(reader);
				reader.ReadEndElement();
				reader.ReadEndElement();
				// Add throws if the XML repeats a key.
				Add(key, value);
			}
			reader.ReadEndElement();
		}

		void IXmlSerializable.WriteXml(XmlWriter writer)
		{
			var keySerializer = new XmlSerializer(typeof(TKey));
			var valueSerializer = new XmlSerializer(typeof(TValue));
			foreach (var pair in this)
			{
				writer.WriteStartElement(ITEM_NODE_NAME);
				writer.WriteStartElement(KEY_NODE_NAME);
				keySerializer.Serialize(writer, pair.Key);
				writer.WriteEndElement();
				writer.WriteStartElement(VALUE_NODE_NAME);
				valueSerializer.Serialize(writer, pair.Value);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
	}
}
