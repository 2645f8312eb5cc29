/*
 * GetParams appends each comma-separated field, with surrounding spaces removed, until the closing
 * bracket or the first empty field.
 */
using System.Collections;
using Programmer_1121;
using Xunit;

namespace Programmer_1121.Tests
{
    /// <summary>
    /// Script line parameters through CParser.
    /// </summary>
    public class CParserTests
    {
        [Fact]
        public void ParamsAreSplitAtCommasAndTheClosingBracket()
        {
            ArrayList paramsList = new ArrayList();
            CParser.GetParams("0x10, 0x20)", ref paramsList);
            Assert.Equal(new object[] { "0x10", "0x20" }, paramsList.ToArray());
        }

        [Fact]
        public void AnEmptyFieldEndsTheParams()
        {
            ArrayList paramsList = new ArrayList();
            // The empty field between the two commas stops parsing, so "b" is never added.
            CParser.GetParams("a,,b", ref paramsList);
            Assert.Equal(new object[] { "a" }, paramsList.ToArray());
        }
    }
}
