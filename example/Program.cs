/*
 * Runs one board session from the command line. It hooks the Message event before enabling the
 * callback so that board messages print, reads four version texts into one reused string, then
 * enumerates and initializes board 0. It then programs the SPI flash, writes one register and
 * reads it back, and round-trips the extra arguments through an XML script file, splitting each
 * line's parameters, before uninitializing.
 */
using System;
using System.Collections;
using Programmer_1121;

namespace Example
{
    /// <summary>
    /// Uses the library as its callers do: opens the board, programs the SPI flash with the file
    /// of args[0], writes the register args[1] with the value args[2], and keeps the script lines
    /// that follow in a saved and reloaded script.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // args[0] to args[2] are read below without further checks, so with fewer than three
            // arguments the program prints the usage and returns.
            if (args.Length < 3)
            {
                Console.WriteLine("Usage: Example.exe flashFile register value [scriptLine ...]");
                return;
            }
            CBoard1121If board = new CBoard1121If(CGeneral.GetCurDir());
            board.Message += (id, iMsg, text) => Console.WriteLine("Message {0} from board {1}: {2}", iMsg, id, text);
            Console.WriteLine("EnableMsgCallback: " + board.EnableMsgCallback(true));

            // rev is passed by ref and overwritten by each version call; a call returning -1
            // leaves the text unchanged, so a failed read prints the previous version again.
            String rev = "";
            board.GetDllVersion(ref rev);
            Console.WriteLine("DLL version: " + rev);
            board.GetDriverVersion(ref rev);
            Console.WriteLine("Driver version: " + rev);
            board.GetBoardVersion(ref rev);
            Console.WriteLine("Board version: " + rev);
            board.GetFpgaVersion(ref rev);
            Console.WriteLine("FPGA version: " + rev);
            Console.WriteLine("Boards: " + board.EnumerateBoards(0));
            Console.WriteLine("Initialize: " + board.Initialize(0));

            Console.WriteLine("ProgramSpi: " + board.ProgramSpi(args[0]));
            Console.WriteLine("SPI programming status: " + board.RequestSpiProgrammingStatus());

            CGeneral general = new CGeneral();
            // GetValueFromText reads "0x" hex or decimal and gives 0 for text it refuses, so a
            // malformed register argument addresses register 0.
            Int32 address = (Int32)CGeneral.GetValueFromText(args[1]);
            Console.WriteLine("WriteRegister: " + board.WriteRegister(address, (Int32)CGeneral.GetValueFromText(args[2])));
            // With the default hex display, 255 prints as "0x000000FF".
            Console.WriteLine("Register {0} = {1}", general.FormatValue(address), general.FormatValue(board.ReadRegister(address)));

            CXmlScript script = new CXmlScript();
            for (int i = 3; i < args.Length; i++)
                script.Add(args[i]);
            String fileName = CGeneral.GetCurDir() + "script.xml";
            // An empty script removes any existing file instead of writing one, and loading a
            // missing file gives null, so the file is only reloaded when there are lines.
            script.SerializeCollection(fileName);
            CXmlScript loaded = script.Count > 0 ? script.DeSerializeCollection(fileName) : new CXmlScript();
            for (int i = 0; i < loaded.Count; i++)
            {
                String line = loaded.Get(i);
                ArrayList paramsList = new ArrayList();
                // Only the text after the first '(' is passed, so GetParams splits it at commas up
                // to ')'. For example, "WriteRegister(0x20, 7)" gives "0x20" | "7". Without '(',
                // IndexOf returns -1 and the whole line is parsed.
                CParser.GetParams(line.Substring(line.IndexOf('(') + 1), ref paramsList);
                Console.WriteLine("Script line {0}: {1} -> params: {2}", i, line, String.Join(" | ", (String[])paramsList.ToArray(typeof(String))));
            }

            Console.WriteLine("Uninitialize: " + board.Uninitialize());
        }
    }
}
