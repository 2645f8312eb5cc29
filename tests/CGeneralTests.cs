/*
 * Pins the static and instance helpers of CGeneral: number parsing that returns 0 instead of
 * throwing, hex formatting whose width follows the value or the requested size, conversions
 * between bytes and text, and splitting and creating folders.
 */
using System;
using System.Collections;
using System.IO;
using Programmer_1121;
using Xunit;

namespace Programmer_1121.Tests
{
    /// <summary>
    /// Number text, byte arrays and folders through CGeneral.
    /// </summary>
    public class CGeneralTests
    {
        [Fact]
        public void NumberTextIsReadAsHexOrDecimalAndRefusedTextGivesZero()
        {
            Assert.Equal(31, CGeneral.GetValueFromText("0x1F"));
            Assert.Equal(1234, CGeneral.GetValueFromText("1234"));
            Assert.Equal(0, CGeneral.GetValueFromText(""));
            // One character outside the hex or decimal form refuses the whole text, so "1x" gives
            // 0 rather than the partial value 1.
            Assert.Equal(0, CGeneral.GetValueFromText("1x"));
            Assert.Equal(0, CGeneral.GetValueFromText("12g"));
            Assert.Equal(0, CGeneral.GetValueFromText("0xx1"));
        }

        [Fact]
        public void FormatValueGivesEightOrSixteenHexDigitsOrDecimal()
        {
            CGeneral general = new CGeneral();
            Assert.Equal("0x000000FF", general.FormatValue(255));
            // 0x100000000 needs 33 bits, so it switches to sixteen digits.
            Assert.Equal("0x0000000100000000", general.FormatValue(0x100000000));
            general.displayHex = false;
            Assert.Equal("255", general.FormatValue(255));
        }

        [Fact]
        public void FormatHexTakesSixteenTwoOrElseEightDigits()
        {
            Assert.Equal("00000000000000AB", CGeneral.FormatHex(0xAB, 16, ""));
            Assert.Equal("AB", CGeneral.FormatHex(0xAB, 2, ""));
            // A size of 4 is neither 16 nor 2, so it falls back to eight digits.
            Assert.Equal("000000AB", CGeneral.FormatHex(0xAB, 4, ""));
        }

        [Fact]
        public void ByteArraysConvertToAndFromText()
        {
            // The text stops at the first zero byte, which drops the 67 after it. StrToByteArray
            // pads with zeros up to the given length.
            Assert.Equal("AB", CGeneral.ByteArrayToStr(new byte[] { 65, 66, 0, 67 }));
            Assert.Equal(new byte[] { 65, 66, 0, 0 }, CGeneral.StrToByteArray("AB", 4));
            Assert.Equal("1,2,3", CGeneral.ConvertByteArray(new byte[] { 1, 2, 3 }));
            ArrayList list = new ArrayList { "9", "1", "255" };
            // The start index 1 skips "9", and 255 still fits in a byte.
            Assert.Equal(new byte[] { 1, 255 }, CGeneral.ConvertStringArray(ref list, 1));
        }

        [Fact]
        public void FoldersAreSplitFromPathsAndCreated()
        {
            Assert.Equal(@"C:\dir", CGeneral.GetDir(@"C:\dir\file.txt"));
            // A path without a separator gives an empty folder.
            Assert.Equal("", CGeneral.GetDir("file.txt"));
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            CGeneral.CreateDirectory(dir);
            Assert.True(Directory.Exists(dir));
            Directory.Delete(dir);
        }
    }
}
