/*
 * Turns a stream of raw bytes into lines of hex text shaped by a format string. The lines go to an
 * optional StreamWriter and are appended to an optional TextBox. The constructor splits the format
 * into digit runs, each a count of bytes to print as hex, and literal runs printed as given; the
 * counts add up to one unit. WriteBytes buffers incoming bytes across calls until a whole unit is
 * present, then hands each unit to WriteUnit. WriteUnit builds the line and, when a form is set,
 * moves the TextBox update onto the form's thread through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace SiTcpUtil
{
    class SimpleTextFormatter
    {
        /// <summary>
        /// Alternating pieces of the format: a piece that starts with a digit is a byte count, and
        /// any other piece is literal text.
        /// </summary>
        List<string> m_fmt;
        int m_nByteUnit;
        /// <summary>
        /// Holds one unit. m_nCurPos counts the bytes of an unfinished unit kept from earlier
        /// WriteBytes calls.
        /// </summary>
        byte[] m_buff;
        int m_nCurPos;
        StreamWriter m_textWriter;
        TextBox m_tb;
        Thread m_thread;
        string m_sTextBox;
        Form m_form;

        public List<string> GetFmt()
        {
            return m_fmt;
        }

        public void SetTextWriter(StreamWriter textWriter)
        {
            m_textWriter = textWriter;
        }

        public void SetTextBox(Form form, TextBox tb)
        {
            m_tb = tb;
            m_form = form;
        }

        public int GetByteUnit()
        {
            return m_nByteUnit;
        }

        public void SetThread(Thread t)
        {
            m_thread = t;
        }

        public SimpleTextFormatter(string fmt)
        {
            string numStr = "";

            string literalStr = "";
            m_nByteUnit = 0;
            m_fmt = new List<string>();
            // For example, "4 : 2" gives the pieces "4", " : " and "2" and a unit of 6 bytes. "12"
            // is read as one count of twelve, not as 1 and 2.
            for (int i = 0; i < fmt.Length; i++)
            {
                if (Char.IsDigit(fmt[i]))
                {
                    if (literalStr.Length > 0)
                    {
                        m_fmt.Add(literalStr);
                        literalStr = "";
                    }
                    numStr += fmt[i];
                }
                else
                {
                    if (numStr.Length > 0)
                    {
                        m_fmt.Add(numStr);
                        m_nByteUnit += int.Parse(numStr);
                        numStr = "";
                    }
                    literalStr += fmt[i];
                }
            }
            if (numStr.Length > 0)
            {
                m_fmt.Add(numStr);
                m_nByteUnit += int.Parse(numStr);
            }
            if (literalStr.Length > 0)
            {
                m_fmt.Add(literalStr);
            }
            m_buff = new byte[m_nByteUnit];
        }

        public void WriteUnit(byte[] bytes)
        {
            int nPos = 0;
            m_sTextBox = "";
            for (int i = 0; i < m_fmt.Count; i++)
            {
                if (Char.IsDigit(m_fmt[i][0]))
                {
                    int nByte = int.Parse(m_fmt[i]);
                    string str = "";
                    for (int j = 0; j < nByte; j++)
                    {
                        str += string.Format("{0:X2}", bytes[nPos++]);
                    }
                    if (m_textWriter != null)
                    {
                        m_textWriter.Write(str);
                    }
                    m_sTextBox += str;
                }
                else
                {
                    if (m_textWriter != null)
                    {
                        m_textWriter.Write(m_fmt[i]);
                    }
                    // Literals reach the text-box line only when a TextBox is set, while the hex
                    // digits are always collected.
                    if (m_tb != null)
                    {
                        m_sTextBox += m_fmt[i];
                    }
                }
            }
            m_sTextBox += "\r\n";
            if (m_textWriter != null)
            {
                m_textWriter.Write("\r\n");
            }
            if (m_form != null)
            {
                // Invoke blocks until SetTextBox has run on the form's thread, so the next unit
                // does not rebuild m_sTextBox before it is appended.
                m_form.Invoke(new DelegateSetTextBox(this.SetTextBox));
            }
        }

        void SetTextBox()
        {
            // Text is appended only while the box is below MaxLength, so once full it stops
            // growing.
            if (m_tb != null && m_tb.Text.Length < m_tb.MaxLength)
            {
                m_tb.AppendText(m_sTextBox);
            }
        }

        public int WriteBytes(byte[] bytes, int nSize)
        {
            int nPos = 0;
            int nWrite = 0;
            // A format with no byte count has no unit to fill, so nothing is written.
            if (m_nByteUnit == 0)
            {
                return 0;
            }
            // Too few bytes to finish a unit: they are kept in m_buff and 0 is returned.
            if (nSize + m_nCurPos < m_nByteUnit)
            {
                for (int i = 0; i < nSize; i++)
                {
                    m_buff[m_nCurPos + i] = bytes[i];
                }
                m_nCurPos += nSize;
                return 0;
            }
            // First completes the unit left over from earlier calls, then the loop takes whole
            // units from the rest. With a 6-byte unit, 4 bytes held and nSize 10: 2 bytes finish
            // that unit, the loop writes bytes 2 to 7 as a second unit, and the last 2 are kept
            // with m_nCurPos 2, returning 12.
            if (m_nCurPos > 0)
            {
                for (int i = 0; i < (m_nByteUnit - m_nCurPos); i++)
                {
                    m_buff[m_nCurPos + i] = bytes[i];
                }
                WriteUnit(m_buff);
                nWrite++;
                nPos = (m_nByteUnit - m_nCurPos);
                nSize -= nPos;
            }

            while (true)
            {
                int nUnit = nSize;

                if (nUnit > m_nByteUnit)
                {
                    nUnit = m_nByteUnit;
                }
                for (int i = 0; i < nUnit; i++)
                {
                    m_buff[i] = bytes[nPos++];
                }
                // A short tail, including zero bytes, becomes the new partial unit, which resets
                // m_nCurPos to 0 when everything fitted exactly.
                if (nUnit < m_nByteUnit)
                {
                    m_nCurPos = nUnit;
                    break;
                }
                WriteUnit(m_buff);
                nWrite++;
                if (nSize < m_nByteUnit)
                {
                    break;
                }
                else
                {
                    nSize -= m_nByteUnit;
                }
            }
            // Returns the number of bytes in units written during this call, not nSize.
            return nWrite * m_nByteUnit;
        }
        public delegate void DelegateSetTextBox();
    }
}
