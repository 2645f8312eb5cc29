/*
 * Each test gets its own CBoard1121If whose constructor adds every message text to a list and
 * enables the callback, so a test can compare the exact texts the board reported, in order.
 * Dispose turns calls back on before disabling the callback, because while EnableCalls is false
 * EnableMsgCallback itself returns -1 and the callback would stay on for the next test. xUnit
 * builds a new instance for each test and runs the tests of one class one after another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Programmer_1121;
using Xunit;

namespace Programmer_1121.Tests
{
    /// <summary>
    /// Board jobs through CBoard1121If on the stand-in driver beside the tests. The stand-in keeps
    /// one state a process, so every board test stays in this class.
    /// </summary>
    public class CBoard1121IfTests : IDisposable
    {
        /// <summary>
        /// Trims any trailing separator and appends one, so the folder text ends in exactly one
        /// separator whether or not BaseDirectory already had it.
        /// </summary>
        private readonly CBoard1121If board = new CBoard1121If(
            AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
        private readonly List<string> messages = new List<string>();

        public CBoard1121IfTests()
        {
            board.Message += (id, iMsg, text) => messages.Add(text);
            // A nonzero result fails the test before its body runs.
            Assert.Equal(0, board.EnableMsgCallback(true));
        }

        public void Dispose()
        {
            board.EnableCalls = true;
            board.EnableMsgCallback(false);
        }

        [Fact]
        public void BoardIsOpenedAndIdentified()
        {
            string dll = "", driver = "", boardRev = "", fpga = "";
            Assert.Equal(0, board.GetDllVersion(ref dll));
            Assert.Equal(0, board.GetDriverVersion(ref driver));
            Assert.Equal(0, board.GetBoardVersion(ref boardRev));
            Assert.Equal(0, board.GetFpgaVersion(ref fpga));
            Assert.Equal(new[] { "Board1121 stand-in DLL 1.0", "Board1121 stand-in driver 1.0",
                "Board1121 stand-in board 1.0", "Board1121 stand-in FPGA 1.0" }, new[] { dll, driver, boardRev, fpga });
            Assert.Equal(1, board.EnumerateBoards(0));
            Assert.Equal(1, board.GetBoardCount());
            // The message carries the argument ("Initialize 3"). The version and enumerate calls
            // add no messages, as the two-entry list shows.
            Assert.Equal(0, board.Initialize(3));
            Assert.Equal(0, board.Uninitialize());
            Assert.Equal(new[] { "Initialize 3", "Uninitialize" }, messages);
        }

        [Fact]
        public void MessagesReachTheHandlerUntilTheCallbackIsDisabled()
        {
            Assert.Equal(0, board.SetFrequency(474000));
            Assert.Equal(new[] { "SetFrequency 474000" }, messages);
            Assert.Equal(0, board.EnableMsgCallback(false));
            // The call still reaches the board, but with the callback off its message is not
            // delivered, so the list keeps one entry.
            board.SetFrequency(1);
            Assert.Single(messages);
        }

        [Fact]
        public void BroadcastSettingsAndFilePlayAreReported()
        {
            string file = Path.GetTempFileName();
            Assert.Equal(0, board.SetBroadcastChannel(5));
            Assert.Equal(0, board.SelectStreamDevice(2));
            Assert.Equal(0, board.SetFile(file, 10, 20));
            Assert.Equal(0, board.Play());
            Assert.Equal(0, board.Stop());
            // A missing file gives a negative result and a "cannot open" message rather than an
            // exception. Play repeats the file and the two numbers given to SetFile.
            Assert.True(board.SetFile(file + ".missing", 0, 0) < 0);
            File.Delete(file);
            Assert.Equal(new[] { "SetBroadcastChannel 5", "SelectStreamDevice 2", "SetFile " + file + " 10 20",
                "Play " + file + " 10 20", "Stop", "SetFile cannot open " + file + ".missing" }, messages);
        }

        [Fact]
        public void SpiFlashIsProgrammedFromAFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            Assert.Equal(0, board.ProgramSpi(file));
            // Status 100 right after ProgramSpi shows the three-byte file is done at once. After
            // cancelling, the status reads 0.
            Assert.Equal(100, board.RequestSpiProgrammingStatus());
            Assert.Equal("ProgramSpi " + file + " 3 bytes", messages[0]);
            Assert.Equal(0, board.CancelSpiProgramming());
            Assert.Equal(0, board.RequestSpiProgrammingStatus());
            Assert.True(board.ProgramSpi(file + ".missing") < 0);
            File.Delete(file);
        }

        [Fact]
        public void RegistersReadBackWhatWasWritten()
        {
            // Both writes come before both reads, so this shows that a write to one address leaves
            // the other address's value in place.
            Assert.Equal(0, board.WriteRegister(0x10, 0x55));
            Assert.Equal(0, board.WriteRegister(0x20, 7));
            Assert.Equal(0x55, board.ReadRegister(0x10));
            Assert.Equal(7, board.ReadRegister(0x20));
        }

        [Fact]
        public void DisabledCallsReturnMinusOneAndLeaveTheText()
        {
            // With calls disabled, every listed method returns -1 and the ref text is not touched.
            board.EnableCalls = false;
            string rev = "unchanged";
            Assert.Equal(-1, board.EnableMsgCallback(true));
            Assert.Equal(-1, board.Initialize(1));
            Assert.Equal(-1, board.Uninitialize());
            Assert.Equal(-1, board.EnumerateBoards(0));
            Assert.Equal(-1, board.GetDllVersion(ref rev));
            Assert.Equal(-1, board.GetDriverVersion(ref rev));
            Assert.Equal(-1, board.GetBoardVersion(ref rev));
            Assert.Equal(-1, board.GetFpgaVersion(ref rev));
            Assert.Equal("unchanged", rev);
        }
    }
}
