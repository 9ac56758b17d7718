/*
 * Lets the user pick an executable through a shared file dialog and returns a three-element array:
 * the chosen full path, its file name without extension, and a command name. The command name is
 * filled in only when link dereferencing is requested. Files found under a directory path
 * containing both "Windows" and "Installer" are matched by base name against a fixed table of
 * command names, and any other file uses its own base name. Cancelling the dialog or a caught
 * system exception yields three empty strings.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace MainPage
{
    class WinFormControls
    {
        /// <summary>
        /// One dialog instance is shared by every call, so filter and dereference settings persist
        /// between calls and are reassigned each time.
        /// </summary>
        private static System.Windows.Forms.OpenFileDialog OpenFile = new System.Windows.Forms.OpenFileDialog();

        private static string selectedCommand;

        // SelectFile and return value
        internal static string[] SelectLinkFile(bool DereferenceLinks)
        {
            try
            {
                // When true, choosing a shortcut gives the shortcut's target path in FileName
                // rather than the link file's path.
                OpenFile.DereferenceLinks = DereferenceLinks;
                OpenFile.Filter = "EXE File (*.exe)|*.exe|COM File (*.com)|*.com";
                OpenFile.ValidateNames = true;
                // Clearing the name first means a cancelled dialog leaves FileName empty instead
                // of the previous selection, which the check below relies on.
                OpenFile.FileName = "";
                // The dialog's result is ignored; cancellation is detected only through the empty
                // FileName.
                OpenFile.ShowDialog();
                String Command = "";
                if (OpenFile.FileName != "")
                {
                    if (DereferenceLinks)
                    {
                        // Both substrings are matched case-sensitively anywhere in the directory
                        // path. A base name missing from the table below leaves Command empty.
                        if (Path.GetDirectoryName(OpenFile.FileName).Contains("Windows") && Path.GetDirectoryName(OpenFile.FileName).Contains("Installer"))
                        {
                            if (Path.GetFileNameWithoutExtension(OpenFile.FileName) == "_E0F0F46487D781D752E746")
                            {
                                Command = "bushound";
                            }
                            else if (Path.GetFileNameWithoutExtension(OpenFile.FileName) == "accicons")
                            {
                                Command = "MSACCESS";
                            }
                            else if (Path.GetFileNameWithoutExtension(OpenFile.FileName) == "xlicons")
                            {
                                Command = "EXCEL";
                            }
                            else if (Path.GetFileNameWithoutExtension(OpenFile.FileName) == "inficon")
                            {
                                Command = "INFOPATH";
                            }
                            else if (Path.GetFileNameWithoutExtension(OpenFile.FileName) == "joticon")
                            {
                                Command = "ONENOTE";
                            }
                            else if (Path.GetFileNameWithoutExtension(OpenFile.FileName) == "outicon")
                            {
                                Command = "OUTLOOK";
                            }
                            else if (Path.GetFileNameWithoutExtension(OpenFile.FileName) == "pptico")
                            {
                                Command = "POWERPNT";
                            }
                            else if (Path.GetFileNameWithoutExtension(OpenFile.FileName) == "pubs")
                            {
                                Command = "MSPUB";
                            }
                            else if (Path.GetFileNameWithoutExtension(OpenFile.FileName) == "grvicons")
                            {
                                Command = "GROOVE";
                            }
                            else if (Path.GetFileNameWithoutExtension(OpenFile.FileName) == "wordicon")
                            {
                                Command = "WINWORD";
                            }
                        }
                        else
                        {
                            // For example, "C:\Tools\app.exe" gives the command "app".
                            Command = Path.GetFileNameWithoutExtension(OpenFile.FileName);
                        }
                    }
                }
                else
                {
                    return new string[] { "", "", "" };
                }
                // For example, choosing "C:\Tools\app.exe" with dereferencing on returns
                // {"C:\Tools\app.exe", "app", "app"}. With dereferencing off, the third element is
                // "".
                return new string[] { OpenFile.FileName, Path.GetFileNameWithoutExtension(OpenFile.FileName), Command };
            }
            catch (SystemException)
            {
                // A caught failure returns the same empty triple as a cancel, so callers cannot
                // tell the two apart.
                return new string[] { "", "", "" };
            }
        }

    }

}
