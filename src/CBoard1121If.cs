/*
 * Wraps the native Board1121.dll so the rest of the program can drive a board through plain
 * methods that return the DLL's Int32 results. The constructor checks that the DLL file exists
 * and, if it does, sets EnableCalls and prepares the delegate that native code calls back through.
 * OnMessage then relays each native message to the Message event. The connection, callback and
 * version wrappers return -1 without touching the DLL while EnableCalls is false, and every
 * wrapper that takes a board id passes 0. Version queries fill a 51-byte buffer, which is turned
 * into a string up to its first NUL.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;


namespace Programmer_1121
{
    /// <summary>
    /// Summary description for CBoard1121If.
    /// </summary>
    public class CBoard1121If
    {
        #region Events and Delegates

		/// <summary>
		/// Signature shared by the native callback and the managed Message event: board id, message
		/// code and text.
		/// </summary>
		public delegate void MessageEventHandler(int id, int iMsg, String sText);
		public event MessageEventHandler Message;

		#endregion

		#region Fields

		/// <summary>
		/// Kept in a field so the delegate handed to Board1121_RegisterMsgCallback stays
		/// referenced, and is not collected, while native code may still call it.
		/// </summary>
		public	MessageEventHandler msgCallback;
		/// <summary>
		/// Defaults to false, so until the constructor finds the DLL the guarded wrappers return
		/// -1.
		/// </summary>
		private bool				m_EnableCalls;

		#endregion

		#region APIs

		#region CONNECTION APIS
		/// <summary>
		/// Every import uses Cdecl, so the caller pops the arguments; this must match how the DLL
		/// exports its functions.
		/// </summary>
		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_RegisterMsgCallback(MessageEventHandler registerHandle);
        

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_EnumerateBoards(Int32 streamDevice);

		/// <summary>
		/// SizeConst 51 gives the marshaller the buffer length, and the version wrappers allocate
		/// exactly 51 bytes to match.
		/// </summary>
		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 Board1121_GetVersion([Out, MarshalAs(UnmanagedType.LPArray, SizeConst = 51)] byte[] revDll);
        
		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_GetDriverVersion(Int32 id, [Out, MarshalAs(UnmanagedType.LPArray, SizeConst = 51)] byte[] rev);

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_GetBoardVersion(Int32 id, [Out, MarshalAs(UnmanagedType.LPArray, SizeConst = 51)] byte[] rev);

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_GetFpgaVersion(Int32 id, [Out, MarshalAs(UnmanagedType.LPArray, SizeConst = 51)] byte[] rev);
		#endregion

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_Initialize(Int32 id, Int32 channel);

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_Uninitialize();

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_SetFrequency(Int32 id, Int32 frequency);

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_SetBroadcastChannel(Int32 id, Int32 channel);
        [DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 Board1121_SelectStreamDevice(Int32 id, Int32 streamDevice);

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_GetBoardCount();

		#region SERIAL FLASH
		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_ProgramSpi(Int32 id, String fileName);
        
		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_SetFile(Int32 id, String fileName, Int64 start, Int64 end);

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_CancelSpiProgramming(Int32 id);

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_RequestSpiProgrammingStatus(Int32 id);

		#endregion

		#region REGISTER APIS

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_ReadRegister(Int32 id, Int32 address);

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_WriteRegister(Int32 id, Int32 address, Int32 myValue);

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_StreamStart(Int32 id);

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_StreamStop(Int32 id);

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_Play(Int32 id);

		[DllImport("Board1121.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 Board1121_Stop(Int32 id);

		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Checks that the board DLL is present in the given folder and enables calls to it
		/// </summary>
		/// <param name="path">Folder that holds Board1121.dll</param>
		public CBoard1121If(String path)
		{
            // The path is joined to the file name with no separator added, so it must end with
            // one: "C:\Tools\" gives "C:\Tools\Board1121.dll".
            if (File.Exists(path + "Board1121.dll"))
            {
                try
                {
                    msgCallback = new MessageEventHandler(OnMessage);
                    EnableCalls = true;
                }
                catch
                {
                    EnableCalls = false;
                    MessageBox.Show("Unable to load Board1121.dll");
                }
            }
            else
            {
                // EnableCalls stays false here, so the guarded wrappers later return -1.
                MessageBox.Show("Board1121.dll not present");    
            }
		}

		~CBoard1121If()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Allow the DLL to make API calls. Use for successfull exits after errors
		/// </summary>
		public bool EnableCalls
		{
			get
			{
				return m_EnableCalls;
			}
			set
			{
				m_EnableCalls = value;
			}
		}

		/// <summary>
		/// Called from native code through msgCallback; with no subscribers the message is dropped.
		/// </summary>
		public void OnMessage(Int32 id, Int32 iMsg, String sText)
		{
            if (Message != null)
            {
                Message(id, iMsg, sText);
            }
		}

		public Int32 EnableMsgCallback(bool bEnable)
		{
			if (EnableCalls)
			{
				// Passing null registers no handler, which is how the callback is switched off.
				if(bEnable == true)
                    return Board1121_RegisterMsgCallback(msgCallback);
				else
                    return Board1121_RegisterMsgCallback(null);
			}
			else
			{
				return -1;
			}
		}

		public Int32 Initialize(Int32 channel)
		{
			if (EnableCalls)
			{
				// Board id 0 selects the board; channel is passed through unchanged.
				return Board1121_Initialize(0, channel);
			}
			else
			{
				return -1;
			}
		}

		public Int32 Uninitialize()
		{
			if (EnableCalls)
			{
				return Board1121_Uninitialize();
			}
			else
			{
				return -1;
			}
		}

		public Int32 GetDllVersion(ref String revDll)
		{
			Int32 result = -1;
			if (EnableCalls)
			{
                byte[] b = new byte[51]; 
				// The buffer is converted even when the DLL returns an error code, so revDll
				// receives whatever text the buffer holds. When EnableCalls is false, revDll is
				// left as it was and -1 is returned.
				result = Board1121_GetVersion(b);
                revDll = CGeneral.ByteArrayToStr(b);
			}
			return result;
		}

		public Int32 GetBoardVersion(ref String rev)
		{
			Int32 result = -1;
			if (EnableCalls)
			{
				byte[] b = new byte[51]; 
				result = Board1121_GetBoardVersion(0, b);
				rev = CGeneral.ByteArrayToStr(b);
			}
			return result;
		}

		public Int32 GetDriverVersion(ref String rev)
		{
			Int32 result = -1;
			if (EnableCalls)
			{
				byte[] b = new byte[51]; 
				result = Board1121_GetDriverVersion(0, b);
				rev = CGeneral.ByteArrayToStr(b);
			}
			return result;
		}

		public Int32 GetFpgaVersion(ref String rev)
		{
			Int32 result = -1;
			if (EnableCalls)
			{
				byte[] b = new byte[51]; 
				result = Board1121_GetFpgaVersion(0, b);
				rev = CGeneral.ByteArrayToStr(b);
			}
			return result;
		}
		
        /// <summary>
        /// streamDevice is passed straight to the DLL, and the DLL's result is returned unchanged.
        /// </summary>
        public Int32 EnumerateBoards(Int32 streamDevice)
		{
			if (EnableCalls)
				return Board1121_EnumerateBoards(streamDevice);
			else
				return -1;
		}

		/// <summary>
		/// From here down, the wrappers call the DLL without checking EnableCalls, so they never
		/// return the -1 used above for a disabled interface.
		/// </summary>
		public Int32 SelectStreamDevice(Int32 streamDevice)
		{
			return Board1121_SelectStreamDevice(0, streamDevice);
		}

		public Int32 GetBoardCount()
		{
			return Board1121_GetBoardCount();
		}

		public Int32 SetFrequency(Int32 frequency)
		{
			return Board1121_SetFrequency(0, frequency);
		}

		public Int32 SetBroadcastChannel(Int32 channel)
		{
			return Board1121_SetBroadcastChannel(0, channel);
		}

		public Int32 ProgramSpi(String filename)
		{
			return Board1121_ProgramSpi(0, filename);
		}

		/// <summary>
		/// start and end are 64-bit values passed straight through with the file name to board 0.
		/// </summary>
		public Int32 SetFile(String filename, Int64 start, Int64 end)
		{
			return Board1121_SetFile(0, filename, start, end);
		}
		
		public Int32 Play()
		{
			return Board1121_Play(0);
		}

		public Int32 Stop()
		{
			return Board1121_Stop(0);
		}

		public Int32 CancelSpiProgramming()
		{
			return Board1121_CancelSpiProgramming(0);
		}

		/// <summary>
		/// The status comes back as the return value; its encoding is defined by the DLL.
		/// </summary>
		public Int32 RequestSpiProgrammingStatus()
		{
			return Board1121_RequestSpiProgrammingStatus(0);
		}

		public Int32 ReadRegister(Int32 address)
		{
			return Board1121_ReadRegister(0, address);
		}

		public Int32 WriteRegister(Int32 address, Int32 myValue)
		{
			return Board1121_WriteRegister(0, address, myValue);
		}

        #endregion
    }
}
