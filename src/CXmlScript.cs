/*
 * Keeps an ordered list of script lines and saves or loads it as XML. While in use, the lines live
 * in a private ArrayList. Just before saving they are copied into the public scriptString array,
 * which XmlSerializer writes as "SS" elements under a "Script" root; after loading they are copied
 * back and the array is cleared.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Programmer_1121
{
    /// <summary>
    /// Summary description for CXmlScript.
    /// </summary>
    [XmlRoot("Script")]
    [Serializable()]
    public class CXmlScript
    {
        private ArrayList scriptList;

        /// <summary>
        /// Filled only during save and load; between those calls the list holds the live data.
        /// </summary>
        [XmlElement("SS")] public string[] scriptString;
        [XmlIgnore]
        public int Count
        {
            get
            {
                return scriptList.Count;
            }
        }

        public CXmlScript()
        {
            scriptList = new ArrayList();
        }

        public void Clear()
        {
            scriptList.Clear();
        }

        public void Add(string strName)
        {
            scriptList.Add(strName);
        }

        public void Remove(int index)
        {
            // The index methods ignore out-of-range indexes rather than throwing, and Get returns
            // null in that case.
            if (index >= 0 && index < Count)
                scriptList.RemoveAt(index);
        }

        public string Get(int index)
        {
            if (index >= 0 && index < Count)
            {
                return (string)scriptList[index];
            }
            else
            {
                return null;
            }
        }

        public void Insert(int index, object value)
        {
            // Insert accepts only indexes of existing items, so it cannot append at Count; Add
            // does that.
            if (index >= 0 && index < Count)
                scriptList.Insert(index, value);
        }

        public void Update(int index, object value)
        {
            if (index >= 0 && index < Count)
                scriptList[index] = value;
        }

        public void Swap(int dest, int src)
        {
            if (dest >= 0 && dest < Count && src >= 0 && src < Count)
            {
                String tempValue = Get(dest);
                scriptList[dest] = scriptList[src];
                scriptList[src] = tempValue;
            }
        }

        public void SerializeCollection(string filename)
        {

            FileInfo info = new FileInfo(filename);
            // The read-only flag is cleared first so the delete and rewrite can proceed; a failed
            // delete is ignored.
            if (info.Exists && (info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                info.Attributes = info.Attributes & ~FileAttributes.ReadOnly;
            try
            {
                File.Delete(filename);
            }
            catch
            {
            }

            // An empty script writes nothing, so the old file is gone and a later load returns null.
            if (scriptList.Count > 0)
            {
                // convert our arraylist to an array of strings
                scriptString = new string[scriptList.Count];
                for (int i = 0; i < scriptList.Count; i++)
                {
                    scriptString[i] = (string)scriptList[i];
                }

                // Serializes the whole object, but only public members reach the XML, so the
                // contents of scriptList are written solely through scriptString.
                XmlSerializer serializer = new XmlSerializer(typeof(CXmlScript));

                TextWriter writer = new StreamWriter(filename);
                try
                {
                    serializer.Serialize(writer, this);
                }
                finally
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Builds and returns a new object and leaves this one untouched. Any failure gives null.
        /// That includes a missing file: the new object's scriptString is still null, and reading
        /// its Length throws into the outer catch.
        /// </summary>
        public CXmlScript DeSerializeCollection(string filename)
        {
            try
            {
                FileInfo info = new FileInfo(filename);
                CXmlScript Script = new CXmlScript();
                if (info.Exists)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(CXmlScript));
                    TextReader reader = new StreamReader(info.FullName);

                    XmlReaderSettings settings = new XmlReaderSettings();
                    // DTDs in the file are skipped and no external resources are resolved while
                    // reading.
                    settings.DtdProcessing = DtdProcessing.Ignore;
                    settings.XmlResolver = null;

                    bool bError = false;
                    try
                    {
                        Script = (CXmlScript)serializer.Deserialize(XmlReader.Create(reader, settings));
                    }
                    catch
                    {
                        bError = true;
                    }
                    reader.Close();
                    if (bError)
                        return null;
                }
                Script.scriptList.Clear();

                // convert our arraystring to an arraylist of strings
                for (int i = 0; i < Script.scriptString.Length; i++)
                {
                    Script.scriptList.Add(Script.scriptString[i]);
                }
                // Cleared so the array carries data only while saving or loading.
                Script.scriptString = null;
                return Script;
            }
            catch
            {
                return null;
            } 
        }
    }
}
