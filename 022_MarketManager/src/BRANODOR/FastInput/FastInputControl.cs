/*
 * A user control that holds one text editor and a translated label. Pressing Enter in the
 * non-empty editor copies its text into Input and writes a status line. The editor text is saved
 * as a FastInputElement to a file or an XML string and restored from one. Read failures are logged
 * or swallowed, and the editor text is then left unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.IO;
using System.Xml.Serialization;

using MarketManager.Ui;

using BRANODOR.FastInput.Serialize;
using MarketManager.Core;
using MarketManager.Core.Util.Status;

namespace BRANODOR.FastInput
{
    public partial class FastInputControl : UserControl, ISerializableControl, IOpenSizeControl
	{
        private string input = "";

		public FastInputControl()
		{
			InitializeComponent();
			// The label's resource text is used as a key into the translation table, so that text
			// must be a valid key.
			this.ultraLabel1.Text = AppUtils.Translations[this.ultraLabel1.Text];
		}

        /// <summary>
        /// Holds the text last confirmed with Enter, not the live editor text; setting it does not
        /// change the editor.
        /// </summary>
        public string Input
        {
            get { return input; }
            set { input = value; }
        }

		/// <summary>
		/// The editor's text, as the workspace keeps it.
		/// </summary>
		public ISerializableProperties SerializableProperties
		{
			// Each read builds a new element from the editor text at that moment.
			get { return new BRANODOR.FastInput.Serialize.FastInputElement(this.TE_INPUT.Text); }
		}

		public void SerializeWindowContent(string fileName)
		{
			XmlSerializer serializer = null;
			TextWriter textWriter = null;

            serializer = new XmlSerializer(typeof(BRANODOR.FastInput.Serialize.FastInputElement));
            // StreamWriter with a path creates the file or overwrites an existing one.
            textWriter = new StreamWriter(fileName);
            BRANODOR.FastInput.Serialize.FastInputElement tElement = new BRANODOR.FastInput.Serialize.FastInputElement(this.TE_INPUT.Text);

            serializer.Serialize(textWriter, tElement);
            textWriter.Close();
		}

		public string SerializeWindowStreamContent()
		{
			XmlSerializer serializer = null;
			MemoryStream memoryStreamWriter = null;

            serializer = new XmlSerializer(typeof(BRANODOR.FastInput.Serialize.FastInputElement));
			memoryStreamWriter = new MemoryStream();
            BRANODOR.FastInput.Serialize.FastInputElement tElement = new BRANODOR.FastInput.Serialize.FastInputElement(this.TE_INPUT.Text);

            serializer.Serialize(memoryStreamWriter, tElement);
            StreamReader s1 = new StreamReader(memoryStreamWriter);
            // Serialize leaves the stream at its end, so the position must go back to 0 or
            // ReadToEnd returns an empty string.
            memoryStreamWriter.Position=0;

			string s = s1.ReadToEnd();

            memoryStreamWriter.Flush();
            memoryStreamWriter.Close();
			
			return s;
		}

		public void DeserializeWindowContent(string fileName)
		{
			try
			{
				XmlSerializer serializer = null;
                FileStream myFileStream = null;

                // FileMode.Open throws if the file is missing; the outer catch swallows that, so
                // the editor keeps its current text.
                myFileStream = new FileStream(fileName, FileMode.Open);

				try
				{
                    serializer = new XmlSerializer(typeof(BRANODOR.FastInput.Serialize.FastInputElement));

                    BRANODOR.FastInput.Serialize.FastInputElement tElement = 
                            serializer.Deserialize(myFileStream) as BRANODOR.FastInput.Serialize.FastInputElement;

                    try
                    { 
                        // If the XML is not a FastInputElement, the `as` cast gives null and the
                        // resulting exception is swallowed here; a null Key also leaves the text
                        // unchanged.
                        if (tElement.Key != null)
                        {
                            this.TE_INPUT.Text = tElement.Key;
                        }
                    }
                    catch (Exception)
				    {
				    }
				}
                catch (Exception myException)
				{
					// Errors while reading the XML are logged at Info level, and the stream is
					// still closed below.
					AppUtils.Logger.Info(myException);
				}
				
                myFileStream.Close();
			}
            catch (Exception)
			{
			}
		}

		public void DeserializeWindowStreamContent(string str)
		{
			try
			{
				XmlSerializer serializer = null;
				System.IO.TextReader textReader = null;

                serializer = new XmlSerializer(typeof(BRANODOR.FastInput.Serialize.FastInputElement));

				textReader = new System.IO.StringReader(str);

                BRANODOR.FastInput.Serialize.FastInputElement tElement =
                        serializer.Deserialize(textReader) as BRANODOR.FastInput.Serialize.FastInputElement;

                // Invalid XML or a null element throws; the catch below logs it and the editor
                // keeps its text.
                if (tElement.Key != null)
                {
                    this.TE_INPUT.Text = tElement.Key;
                }
			}
            catch (Exception myException)
			{
				// Bei Fehler: Nichts anzeigen
				AppUtils.Logger.Info(myException);
			}
		}

		public void SerializeStyle(string fileName)
		{
		}

		public void DeserializeStyle(string fileName)
		{
		}

        private void TE_INPUT_KeyPress(object sender, KeyPressEventArgs e)
        {
                
        }

        private void TE_INPUT_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter with an empty editor does nothing. The text is already upper case, because the
            // designer sets CharacterCasing.Upper.
            if (e.KeyCode == Keys.Return && TE_INPUT.Text.Length > 0)
            {
                input = TE_INPUT.Text;
                Status.WriteLine(StatusType.Info, AppUtils.Translations["FRAME.FASTINPUTCONTROL_Es wird versucht eine Börsenplatzübersicht für"] + TE_INPUT.Text+ AppUtils.Translations["FRAME.FASTINPUTCONTROL_zu ermitteln"]);
            }
        }

        public Rectangle OpenBounds
        {
            get
            {
                // Always 352 by 60 at the origin, because the setter discards any value assigned.
                return new Rectangle(0, 0, 352, 60);
            }
            set { }
        }

        private void FastInputControl_Load(object sender, EventArgs e)
        {

        }
    }

}
