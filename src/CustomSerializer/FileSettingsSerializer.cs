using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace CustomSerializer
{
    /// <summary>
    /// Keeps the public fields of the derived settings class in an XML file (one element per field)
    /// under the user's application data folder. Fields missing from the file keep their current value.
    /// </summary>
    public class FileSettingsSerializer
    {
        private static readonly ConcurrentDictionary<FieldInfo, XmlSerializer> serializers = new ConcurrentDictionary<FieldInfo, XmlSerializer>();
        private readonly string name;

        public FileSettingsSerializer()
        {
            name = GetType().Name;
        }

        public FileSettingsSerializer(string name)
        {
            this.name = name;
        }

        public string GetFilename()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                entry != null ? entry.GetName().Name : "ObleRo");
            return Path.Combine(folder, name + ".xml");
        }

        public bool LoadSettings()
        {
            string file = GetFilename();
            if (!File.Exists(file))
                return false;
            try
            {
                using (XmlReader reader = XmlReader.Create(file))
                {
                    reader.MoveToContent();
                    reader.ReadStartElement();
                    while (reader.MoveToContent() == XmlNodeType.Element)
                    {
                        FieldInfo f = GetType().GetField(reader.LocalName, BindingFlags.Instance | BindingFlags.Public);
                        if (f == null)
                            reader.Skip();
                        else
                            f.SetValue(this, FieldSerializer(f).Deserialize(reader));
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                FileLogLib.FileLog.Error("Settings file " + file + ": " + ex.Message);
                return false;
            }
        }

        public void SaveSettings()
        {
            string file = GetFilename();
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (XmlWriter writer = XmlWriter.Create(file, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement(name);
                foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    ns.Add("", "");
                    FieldSerializer(f).Serialize(writer, f.GetValue(this), ns);
                }
                writer.WriteEndElement();
            }
        }

        private static XmlSerializer FieldSerializer(FieldInfo f)
        {
            return serializers.GetOrAdd(f, x => new XmlSerializer(x.FieldType, new XmlRootAttribute(x.Name)));
        }
    }
}
