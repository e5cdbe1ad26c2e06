using System;
using System.Reflection;
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace SlpImDB
{
    public partial class Connect
    {
        /// <summary>
        ///      Implements the OnStartupComplete method of the IDTExtensibility2 interface.
        ///      Puts the add-in's button on the "Standard" command bar and hooks its click.
        /// </summary>
        /// <param term='custom'>
        ///      Array of parameters that are host application specific.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnStartupComplete(ref System.Array custom)
        {
            object missing = System.Reflection.Missing.Value;

            // Gets the Word application object and its command bars.
            Word.Application WordApplication = (Word.Application)this.applicationObject.GetType().InvokeMember("Application", BindingFlags.GetProperty, null, this.applicationObject, null);
            // Reading the bars from the typed Word.Application avoids a second late-bound call.
            CommandBars commandBars = WordApplication.CommandBars;
            // The bar is looked up by its name "Standard".
            CommandBar standardCommandBar = commandBars["Standard"];

            // Reuses the button the add-in made before, else adds a temporary one.
            MyButton = standardCommandBar.FindControl(MsoControlType.msoControlButton, missing, "SlpImDB", missing, missing) as CommandBarButton;
            // The button is created only when no control with the tag "SlpImDB" exists yet.
            if (MyButton == null)
            {
                // The last argument makes the button temporary, so Word drops it when it closes
                // and the next startup adds it again.
                MyButton = (CommandBarButton)standardCommandBar.Controls.Add(MsoControlType.msoControlButton, missing, missing, missing, true);
            }

            MyButton.Caption = "Smart Label";
            MyButton.Style = MsoButtonStyle.msoButtonCaption;
            // FindControl here and in OnBeginShutdown finds the button by this tag, so all three
            // strings must stay equal.
            MyButton.Tag = "SlpImDB";
            // The "!<ProgId>" form sends the click to this add-in. It must equal the ProgId on the
            // Connect class, "SlpImDB_Word.Connect".
            MyButton.OnAction = "!<SlpImDB_Word.Connect>";
            MyButton.Visible = true;
            MyButton.Click += new _CommandBarButtonEvents_ClickEventHandler(this.MyButton_Click);
        }
    }
}
