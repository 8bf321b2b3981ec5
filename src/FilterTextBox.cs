using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace VSAid
{
	/// <summary>
	/// Auto complete delimeted filter boxes
	/// </summary>
	class FilterTextBox : TextBox
	{
		#region ext_dll_Declares
		private delegate int WordBreakProc(char lpch, int ichCurrent, int cch, int code);
		private const int EM_SETWORDBREAKPROC = 0x00D0;
		private const int EM_GETWORDBREAKPROC = 0x00D1;

		[DllImport("User32.DLL", EntryPoint="SendMessage")]	
		public static extern IntPtr SendMessage(
			IntPtr hWnd,      // handle to destination window
			UInt32 Msg,       // message
			IntPtr wParam,    // first message parameter
			IntPtr lParam    // second message parameter
			);
		#endregion ext_dll_Declares
		#region fields
		/// <summary>
		/// Kept in a field so the delegate stays alive while the native control holds its function
		/// pointer; a collected delegate would crash the callback.
		/// </summary>
		private WordBreakProc m_breakWordProc;
		private bool m_delimeterTest;
		#endregion fields
		#region methods
		/// <summary>
		/// On handle created override to register word break callback
		/// </summary>
		/// <param name="e">Current event data</param>
		protected override void OnHandleCreated(EventArgs e) 
		{
			base.OnHandleCreated(e);
			// Set word break proc
			if(!DesignMode)
			{
				if(m_breakWordProc == null)
				{
					m_breakWordProc = new WordBreakProc(wordBreakProc);
				}
				// Registered on every handle creation because a recreated handle loses the
				// previous word break procedure.
				SendMessage(Handle, EM_SETWORDBREAKPROC, IntPtr.Zero, Marshal.GetFunctionPointerForDelegate(m_breakWordProc));
			}
		}
		/// <summary>
		/// Word break callback procedure
		/// </summary>
		/// <param name="lpch">The text being checked</param>
		/// <param name="ichCurrent">The current selector</param>
		/// <param name="cch">Not used</param>
		/// <param name="code">The type of test to perform</param>
		/// <returns>The result of the test</returns>
		private int wordBreakProc(char lpch, int ichCurrent, int cch, int code) 
		{
			// A left-break query straight after a delimiter test returns the index unchanged, so
			// the break lands exactly at the tested character.
			if(m_delimeterTest) 
			{
				m_delimeterTest = false;
				if(code == 0) 
				{
					return ichCurrent;
				}
			}
			int result = 0; //default behaviour
			switch (code) 
			{
				case 0: //WB_LEFT
					result = getLeftWordIndex(Text, ichCurrent);
					break;
				case 1: //WB_RIGHT
					result = getRightWordIndex(Text, ichCurrent);
					break;
				case 2: //WB_ISDELIMITER
					m_delimeterTest = true;
					// Text is indexed directly, so ichCurrent must be below Text.Length here.
					result = isDelimeter(Text[ichCurrent]) ? 1 : 0;
					break;
			}
			return result;
		}
		/// <summary>
		/// Determines if a character is a filter delimeter
		/// </summary>
		/// <param name="ch">The character to test</param>
		/// <returns>True if the character is a delimeter</returns>
		static bool isDelimeter(char ch)
		{
			return ch == '*';
		}
		/// <summary>
		/// Determines if a character is a break indicator
		/// </summary>
		/// <param name="ch">The character to test</param>
		/// <returns>True if the character is a break</returns>
		static bool isBreak(char ch)
		{
			return ch == ' ';
		}
		/// <summary>
		/// Calculates the autocomplete index for the left word break
		/// </summary>
		/// <param name="text">The control text</param>
		/// <param name="index">The reference index</param>
		/// <returns>The index of the next break</returns>
		static int getLeftWordIndex(string text, int index) 
		{
			// Steps back over spaces, then over a run of '*' or a run of other characters, and
			// returns the first index of that run. For "a*bc" at 4 the result is 2.
			int result = index;
			if(result > 0) 
			{
				// Check whether index falls on a break character
				for(--result; result > 0 && isBreak(text[result]);) 
				{
					--result;
				}
				if(result > 0) 
				{
					if(isDelimeter(text[result])) 
					{
						for(; result >= 0 && isDelimeter(text[result]); --result) 
						{
						}
					} 
					else 
					{
						while(result >= 0 && !(isDelimeter(text[result]) || isBreak(text[result]))) 
						{
							--result;
						}
					}
					++result;
				}
			}
			return result;
		}
		/// <summary>
		/// Calculates the autocomplete index for the right word break
		/// </summary>
		/// <param name="text">The control text</param>
		/// <param name="index">The reference index</param>
		/// <returns>The index of the next break</returns>
		static int getRightWordIndex(string text, int index) 
		{
			int result = text.Length;
			if(index < text.Length) 
			{
				// Starts one character before index, or at the first character for index 0.
				result = Math.Max(index-1, 0);
				// Always breaks before a delimiter
				if(isDelimeter(text[result]))
				{
					for(; result < text.Length; ++result) 
					{
						if(!isDelimeter(text[result]))
						{
							break;
						}
					}
				}
				else if(isBreak(text[result]))
				{
					// Always break at space
				}
				else 
				{
					for(; result < text.Length; ++result) 
					{
						if(isDelimeter(text[result]) || isBreak(text[result]))
						{
							break;
						}
					}
				}
				// Trailing spaces are skipped so the next word starts after them.
				while(result < text.Length && isBreak(text[result])) 
				{
					++result;
				}
			}
			return result;
		}
		#endregion methods
	}
}
