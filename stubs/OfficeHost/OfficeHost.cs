// STAND-IN for the Office host programs (Excel, Word, Access), which are not rebuilt here.
// OfficeHost.exe <add-in assembly> <Excel|Word|Access> [version]
// creates the add-in's Connect class as COM would (by its ProgId attribute), connects it
// (ext_cm_AfterStartup), shows the command bar buttons it makes as real buttons, and on closing
// calls OnBeginShutdown and OnDisconnection. The document is a multi-line text box: its selection
// is what the user selected (Excel and Access: tab-separated cells, CRLF rows).
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Office.Core;
using Access = Microsoft.Office.Interop.Access;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: OfficeHost.exe <add-in assembly> <Excel|Word|Access> [version]");
                return 2;
            }
            Application.Run(new HostForm(args[0], args[1], args.Length > 2 ? args[2] : "15.0"));
            return 0;
        }
    }

    public class HostForm : Form
    {
        public readonly TextBox Document = new TextBox();
        public readonly HostApplication OfficeApplication;
        public readonly IDTExtensibility2 AddIn;
        private readonly string kind;

        public HostForm(string addInPath, string kind, string version)
        {
            this.kind = kind;
            Text = kind + " " + version + " (Office stand-in)";
            Width = 640;
            Height = 400;
            ToolStrip standard = new ToolStrip { Dock = DockStyle.Top };
            Document.Multiline = true;
            Document.AcceptsTab = true;
            Document.AcceptsReturn = true;
            Document.HideSelection = false;
            Document.Dock = DockStyle.Fill;
            Document.KeyDown += (s, e) =>
            {
                if (e.Control && e.KeyCode == Keys.C)
                {
                    Copy();
                    e.Handled = e.SuppressKeyPress = true;
                }
            };
            Controls.Add(Document);
            Controls.Add(standard);
            OfficeApplication = new HostApplication(this, version, new HostCommandBars(new HostCommandBar("Standard", standard)));

            foreach (Type type in Assembly.LoadFrom(addInPath).GetTypes())
            {
                if (type.GetCustomAttributes(typeof(ProgIdAttribute), false).Length > 0)
                {
                    AddIn = (IDTExtensibility2)Activator.CreateInstance(type);
                }
            }
            Array custom = new object[0];
            Guard(() => AddIn.OnConnection(OfficeApplication, ext_ConnectMode.ext_cm_AfterStartup, new object(), ref custom));
            FormClosing += (s, e) =>
            {
                Guard(() => AddIn.OnBeginShutdown(ref custom));
                Guard(() => AddIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom));
            };
        }

        private static void Guard(Action call)
        {
            try
            {
                call();
            }
            catch (Exception ex)
            {
                Console.WriteLine("add-in threw: " + ex);
            }
        }

        // Ctrl+C: the selection to the clipboard; with nothing selected an empty data object, as Office does.
        public void Copy()
        {
            if (Document.SelectionLength == 0)
            {
                Clipboard.SetDataObject(new DataObject("OfficeHost.NoSelection", ""), true);
                return;
            }
            string text = Document.SelectedText.Replace("\r\n", "\n").Replace("\n", "\r\n");
            if (kind != "Word" && !text.EndsWith("\r\n"))
            {
                text += "\r\n";
            }
            Clipboard.SetDataObject(new DataObject(DataFormats.UnicodeText, text), true);
        }
    }

    // The application object: late-bound Version, Application and CommandBars, and the Word and Access models.
    public class HostApplication : Word.Application, Word.Template, Access.Application
    {
        private readonly HostForm host;
        private readonly CommandBars commandBars;
        public bool NormalTemplateSaved;

        public HostApplication(HostForm host, string version, CommandBars commandBars)
        {
            this.host = host;
            Version = version;
            this.commandBars = commandBars;
        }

        public string Version { get; private set; }

        public object Application
        {
            get { return this; }
        }

        Word.Application Word.Application.Application
        {
            get { return this; }
        }

        public CommandBars CommandBars
        {
            get { return commandBars; }
        }

        public Word.Template NormalTemplate
        {
            get { return this; }
        }

        public void Save()
        {
            // This only sets a flag and writes a line, whereas Word writes the Normal template to
            // disk.
            NormalTemplateSaved = true;
            Console.WriteLine("Normal template saved");
        }

        public void RunCommand(Access.AcCommand Command)
        {
            if (Command != Access.AcCommand.acCmdCopy)
            {
                // Any command other than acCmdCopy throws here, whereas Access would carry it out.
                throw new NotSupportedException("The Access stand-in runs acCmdCopy only");
            }
            host.Copy();
        }
    }
}
