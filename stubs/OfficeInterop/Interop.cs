// STAND-IN for the Word and Access primary interop types that the add-ins call; only the called
// members. The Office stand-in host (stubs/OfficeHost) implements them.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public interface Application
    {
        Application Application { get; }
        CommandBars CommandBars { get; }
        Template NormalTemplate { get; }
    }

    public interface Template
    {
        void Save();
    }
}

namespace Microsoft.Office.Interop.Access
{
    public enum AcCommand
    {
        /// <summary>
        /// Access defines many more commands than this one.
        /// </summary>
        acCmdCopy = 190
    }

    public interface Application
    {
        void RunCommand(AcCommand Command);
    }
}
