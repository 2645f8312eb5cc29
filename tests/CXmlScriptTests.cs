/*
 * Checks CXmlScript both as an indexed list of script lines and through a save and load round
 * trip. Out-of-range indexes are ignored by Insert and Remove and give null from Get. Saving an
 * empty script deletes the file, and loading a missing or non-XML file yields null instead of
 * throwing.
 */
using System;
using System.IO;
using Programmer_1121;
using Xunit;

namespace Programmer_1121.Tests
{
    /// <summary>
    /// Script editing, saving and loading through CXmlScript.
    /// </summary>
    public class CXmlScriptTests
    {
        /// <summary>
        /// A fresh GUID name on each call keeps the tests from sharing a file.
        /// </summary>
        private static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        }

        [Fact]
        public void LinesAreEditedAndOutOfRangeIndexesIgnored()
        {
            CXmlScript script = new CXmlScript();
            script.Add("A");
            script.Add("C");
            script.Insert(1, "B");
            // Index 3 equals Count here and is refused, so Insert only takes existing positions
            // and appending goes through Add.
            script.Insert(3, "refused");
            Assert.Equal(3, script.Count);
            script.Update(2, "D");
            // A, B, C becomes A, B, D after Update, and the swap then gives D, B, A.
            script.Swap(0, 2);
            Assert.Equal(new[] { "D", "B", "A" }, new[] { script.Get(0), script.Get(1), script.Get(2) });
            script.Remove(5);
            script.Remove(1);
            Assert.Equal(2, script.Count);
            Assert.Null(script.Get(2));
            script.Clear();
            Assert.Equal(0, script.Count);
        }

        [Fact]
        public void SavedLinesLoadBackInOrder()
        {
            string file = TempFile();
            CXmlScript script = new CXmlScript();
            script.Add("SetFrequency(474000)");
            script.Add("WriteRegister(0x20, 7)");
            script.SerializeCollection(file);
            // DeSerializeCollection is called on an instance but returns a separate script, which
            // is the one checked.
            CXmlScript loaded = script.DeSerializeCollection(file);
            File.Delete(file);
            Assert.Equal(2, loaded.Count);
            Assert.Equal("SetFrequency(474000)", loaded.Get(0));
            Assert.Equal("WriteRegister(0x20, 7)", loaded.Get(1));
        }

        [Fact]
        public void EmptyScriptRemovesTheOldFileAndMissingOrBadFilesLoadAsNull()
        {
            string file = TempFile();
            CXmlScript script = new CXmlScript();
            script.Add("Stop()");
            script.SerializeCollection(file);
            script.Clear();
            script.SerializeCollection(file);
            // The second save with no lines deleted the file the first save had written.
            Assert.False(File.Exists(file));
            Assert.Null(script.DeSerializeCollection(file));
            File.WriteAllText(file, "not a script");
            Assert.Null(script.DeSerializeCollection(file));
            File.Delete(file);
        }
    }
}
